/*
 * Tests extension methods on the Dispatcher: EnsureUIThreadExecution runs inline on the UI thread
 * and queues otherwise, and Invoke returns a Task that completes only after the action, or the
 * Task it returns, has finished. The throwing cases await the returned task directly, so they
 * expect it to complete without rethrowing the action's exception.
 */
namespace NExtensions.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using Xunit;

    public class DispatcherExtensionsTests
    {
        [Fact]
        public async Task EnsureUIThreadExecutionRunsInlineOnTheUIThreadAndQueuesFromOthers()
        {
            var dispatcher = Deployment.Current.Dispatcher;
            var queued = new TaskCompletionSource<bool>();
            dispatcher.EnsureUIThreadExecution(() => queued.SetResult(dispatcher.CheckAccess()));
            Assert.True(await queued.Task.WaitAsync(Wait.Timeout));

            var order = new List<string>();
            await dispatcher.Invoke(() =>
            {
                dispatcher.EnsureUIThreadExecution(() => order.Add("inline"));
                order.Add("after");
            });
            // "inline" before "after" shows the action ran inside the call, not queued behind the
            // running one.
            Assert.Equal(new[] { "inline", "after" }, order);
        }

        [Fact]
        public async Task InvokeCompletesAfterTheActionHasRunAlsoWhenItThrows()
        {
            var ran = false;
            await Deployment.Current.Dispatcher.Invoke(() =>
            {
                // The sleep makes the check meaningful: a task that completed when the action was
                // queued would leave ran false.
                Thread.Sleep(100);
                ran = true;
            }).WaitAsync(Wait.Timeout);
            Assert.True(ran);
            await Deployment.Current.Dispatcher.Invoke(new Action(() => { throw new InvalidOperationException("expected by the test"); })).WaitAsync(Wait.Timeout);
        }

        [Fact]
        public async Task InvokeOfATaskCompletesAfterTheTaskHasFinished()
        {
            var finished = false;
            await Deployment.Current.Dispatcher.Invoke(async () =>
            {
                // The continuation after this delay is posted back to the UI queue, so Invoke's
                // task has to follow the returned Task rather than complete when the delegate
                // first returns.
                await Task.Delay(100);
                finished = true;
            }).WaitAsync(Wait.Timeout);
            Assert.True(finished);
            await Deployment.Current.Dispatcher.Invoke(async () =>
            {
                await Task.Delay(10);
                throw new InvalidOperationException("expected by the test");
            }).WaitAsync(Wait.Timeout);
        }
    }
}
