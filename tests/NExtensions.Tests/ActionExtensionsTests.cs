/*
 * Tests extension methods on delegates that decide where and when an action runs: queued to the UI
 * dispatcher, run inline when already on the UI thread, delayed by a timer, held until the focused
 * control loses focus, or queued to the thread pool. Each asynchronous test completes a
 * TaskCompletionSource inside the action and awaits it with Wait.Timeout, so an action that never
 * runs fails the test instead of hanging it. The focus tests share FocusManager's static focused
 * control, so the test that focuses a control clears the focus before it ends.
 */
namespace NExtensions.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Xunit;

    public class ActionExtensionsTests
    {
        [Fact]
        public async Task BeginInvokeOnUIDispatcherRunsOnTheUIThread()
        {
            var plain = new TaskCompletionSource<bool>();
            var withArgument = new TaskCompletionSource<string>();
            ((Action)(() => plain.SetResult(Deployment.Current.Dispatcher.CheckAccess()))).BeginInvokeOnUIDispatcher();
            ((Action<string>)(s => withArgument.SetResult(Deployment.Current.Dispatcher.CheckAccess() + s))).BeginInvokeOnUIDispatcher("x");
            // CheckAccess is true only on the dispatcher's own thread, so true proves the action
            // was queued there rather than run on the caller.
            Assert.True(await plain.Task.WaitAsync(Wait.Timeout));
            // "True" from CheckAccess joined to "x" shows both the thread and that the argument
            // was handed on.
            Assert.Equal("Truex", await withArgument.Task.WaitAsync(Wait.Timeout));
        }

        [Fact]
        public async Task CheckUIDispatcherRunsInlineOnTheUIThreadAndQueuesFromOthers()
        {
            var queued = new TaskCompletionSource<bool>();
            ((Action)(() => queued.SetResult(Deployment.Current.Dispatcher.CheckAccess()))).CheckUIDispatcher();
            Assert.True(await queued.Task.WaitAsync(Wait.Timeout));

            var order = new List<string>();
            // Inside Invoke the code is on the UI thread; "inline" before "after" shows the action
            // ran within the call instead of queuing behind the current one.
            await Deployment.Current.Dispatcher.Invoke(() =>
            {
                ((Action)(() => order.Add("inline"))).CheckUIDispatcher();
                order.Add("after");
            });
            Assert.Equal(new[] { "inline", "after" }, order);
        }

        [Fact]
        public async Task DelayRunsTheActionOnceOnTheUIThreadAfterTheDelay()
        {
            var runs = 0;
            var ran = new TaskCompletionSource<bool>();
            var watch = Stopwatch.StartNew();
            ((Action)(() =>
            {
                runs++;
                ran.TrySetResult(Deployment.Current.Dispatcher.CheckAccess());
            })).Delay(100);
            Assert.True(await ran.Task.WaitAsync(Wait.Timeout));
            // The timer's clock is coarser than the stopwatch's, so it may tick a few ms early.
            Assert.True(watch.ElapsedMilliseconds >= 90);
            // Waiting well past a second interval and still counting one run shows the timer stops
            // after firing once.
            await Task.Delay(300);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void ExecuteOnLostFocusRunsOnceTheFocusedControlLosesFocus()
        {
            var control = new Control();
            // Focus succeeds because a new control starts enabled.
            control.Focus();
            var runs = 0;
            object focusedWhenRun = control;
            var enabledWhenRun = false;
            ((Action)(() =>
            {
                runs++;
                focusedWhenRun = FocusManager.GetFocusedElement();
                enabledWhenRun = control.IsEnabled;
            })).ExecuteOnLostFocus();
            // Both asserts come before anything else touches the focus, so they expect the action
            // to have run by the time ExecuteOnLostFocus returns, with the control no longer
            // focused yet still enabled.
            Assert.NotSame(control, focusedWhenRun);
            Assert.True(enabledWhenRun);

            // Takes the focus away again, for the next test, and shows the action ran only once.
            control.IsEnabled = false;
            control.IsEnabled = true;
            // A handler left on the control would have counted a second run when disabling it
            // cleared the focus.
            Assert.Equal(1, runs);
        }

        [Fact]
        public void ExecuteOnLostFocusWithNothingFocusedRunsAtOnce()
        {
            // Relies on no control holding the static focus when this test starts.
            Assert.Null(FocusManager.GetFocusedElement());
            var ran = false;
            ((Action)(() => ran = true)).ExecuteOnLostFocus();
            Assert.True(ran);
        }

        [Fact]
        public async Task QueueUserWorkItemRunsOnThePoolWithItsArguments()
        {
            var none = new TaskCompletionSource<bool>();
            var one = new TaskCompletionSource<string>();
            var two = new TaskCompletionSource<string>();
            Assert.True(((Action)(() => none.SetResult(Thread.CurrentThread.IsThreadPoolThread))).QueueUserWorkItem());
            ((Action<int>)(a => one.SetResult(Thread.CurrentThread.IsThreadPoolThread + " " + a))).QueueUserWorkItem(1);
            ((Action<int, string>)((a, b) => two.SetResult(Thread.CurrentThread.IsThreadPoolThread + " " + a + b))).QueueUserWorkItem(2, "x");
            Assert.True(await none.Task.WaitAsync(Wait.Timeout));
            Assert.Equal("True 1", await one.Task.WaitAsync(Wait.Timeout));
            Assert.Equal("True 2x", await two.Task.WaitAsync(Wait.Timeout));
        }
    }
}
