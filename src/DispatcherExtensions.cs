using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace NExtensions
{
    /// <summary>
    /// Dispatcher Extensions
    /// </summary>
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Ensures UI thread execution on the <see cref="Dispatcher"/> of specified <paramref name="action"/>.
        /// </summary>
        /// <param name="dispatcher">The <see cref="Dispatcher"/>.</param>
        /// <param name="action">The <see cref="Action"/> to execute on the thread</param>
        public static void EnsureUIThreadExecution(this Dispatcher dispatcher, Action action)
        {
            // Runs inline on the UI thread, otherwise queues it; the caller cannot tell when a
            // queued action has finished.
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Dispatchers the specified <paramref name="a" />
        /// asynchronously.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="a">The a.</param>
        /// <returns></returns>
        public async static Task Invoke(this Dispatcher dispatcher, Action a)
        {
            // Signalled in a finally block so the awaiting caller resumes even when the action
            // throws; the exception itself is raised on the dispatcher, not in the returned task.
            using var resetEvent = new ManualResetEvent(false);
            dispatcher.BeginInvoke(() =>
            {
                try
                {
                    a();
                }
                finally
                {
                    resetEvent.Set();
                }
            });
            // The wait blocks a thread pool thread rather than the caller, so awaiting this from
            // the UI thread does not deadlock against the queued action.
            await TaskEx.Run(() => resetEvent.WaitOne());
        }

        /// <summary>
        /// Dispatchers the specified <paramref name="a" />
        /// asynchronously and waits for the returned task to finish.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="a">The a.</param>
        /// <returns></returns>
        public async static Task Invoke(this Dispatcher dispatcher, Func<Task> a)
        {
            using var resetEvent = new ManualResetEvent(false);
            // The async lambda is an async void delegate, and the finally block runs only after
            // the awaited task completes, so the event marks the end of all of that work, not just
            // its first step.
            dispatcher.BeginInvoke(async () =>
            {                
                try
                {
                    await a();
                }
                finally
                {
                    resetEvent.Set();
                }
            });
            // Completes only after the returned task has finished, whether it ended normally or
            // faulted.
            await TaskEx.Run(() => resetEvent.WaitOne());
        }
    }
}
