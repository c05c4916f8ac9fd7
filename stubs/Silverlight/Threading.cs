// A stand-in for the Silverlight runtime's dispatcher and timer, not its code.
namespace System.Windows.Threading
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;

    /// <summary>
    /// Runs queued work in order on a UI thread of its own. An action that throws is reported on
    /// standard error and the thread goes on with the next one.
    /// </summary>
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;

        public Dispatcher()
        {
            this.thread = new Thread(this.Run) { IsBackground = true, Name = "UI" };
            this.thread.Start();
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == this.thread;
        }

        public void BeginInvoke(Action action)
        {
            this.queue.Add(action);
        }

        public void BeginInvoke(Delegate method, params object[] args)
        {
            this.queue.Add(() => method.DynamicInvoke(args));
        }

        private void Run()
        {
            // Await continuations and async void failures on this thread come back to the queue.
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));
            foreach (var action in this.queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Unhandled exception on the UI thread: " + e);
                }
            }
        }

        private class DispatcherSynchronizationContext : SynchronizationContext
        {
            private readonly Dispatcher dispatcher;

            public DispatcherSynchronizationContext(Dispatcher dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                this.dispatcher.BeginInvoke(() => d(state));
            }
        }
    }

    /// <summary>
    /// Raises Tick on the UI thread every Interval from Start until Stop.
    /// </summary>
    public class DispatcherTimer
    {
        private Timer timer;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            this.Stop();
            this.timer = new Timer(_ => Deployment.Current.Dispatcher.BeginInvoke(this.OnTick), null, this.Interval, this.Interval);
        }

        public void Stop()
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
        }

        private void OnTick()
        {
            // A tick already queued when the timer was stopped is dropped.
            if (this.timer != null && this.Tick != null)
            {
                this.Tick(this, EventArgs.Empty);
            }
        }
    }
}
