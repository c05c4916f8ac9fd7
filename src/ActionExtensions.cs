using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace NExtensions
{
    /// <summary>
    /// Various extensions methods specific for all the platforms
    /// </summary>
    public static class ActionExtensions
    {
        /// <summary>
        /// Helper method to Invoke a <paramref name="action"/> on the UI thread using the <see cref="Dispatcher"/>.
        /// </summary>
        /// <param name="action">The <see cref="Action"/> to invoke.</param>
        public static void BeginInvokeOnUIDispatcher(this System.Action action) { Deployment.Current.Dispatcher.BeginInvoke(action); }

        /// <summary>
        /// Helper method to Invoke a <paramref name="action"/> on the UI thread using the <see cref="Dispatcher"/>.
        /// </summary>
        /// <typeparam name="T">Type of input parameter.</typeparam>
        /// <param name="action">The <see cref="Action"/> to invoke.</param>
        /// <param name="arg">Input parameter.</param>
        public static void BeginInvokeOnUIDispatcher<T>(this Action<T> action, T arg) { Deployment.Current.Dispatcher.BeginInvoke(action, arg); }

        /// <summary>
        /// Helper method to Invoke a <paramref name="action"/> on the UI thread using the <see cref="Dispatcher"/> if not yet on the UI thread.
        /// </summary>
        /// <remarks>If we're on the UI Thread the <paramref name="action"/> will be executed on the current thread.</remarks>
        /// <param name="action">The <see cref="Action"/> to invoke.</param>
        public static void CheckUIDispatcher(this System.Action action)
        {
            // On the UI thread the action runs synchronously before this method returns; from any
            // other thread it is queued and this method returns at once.
            if (Deployment.Current.Dispatcher.CheckAccess())
                action.Invoke();
            else
            {
                // BeginInvoke = Thread returns immediately and runs 'action()' in parrallel.
                // Invoke =  Thread WAITS exectues 'action()', and proceed as normal.
                BeginInvokeOnUIDispatcher(action);
            }
        }

        /// <summary>
        /// Holds a reference to each running timer until its single tick has run, and is only
        /// touched from the UI thread through the posts in Delay.
        /// </summary>
        private static readonly List<DispatcherTimer> timers = new List<DispatcherTimer>();

        /// <summary>
        /// Delays the <paramref name="action"/> by <paramref name="ms"/> millisecons.
        /// </summary>
        /// <param name="action">The <see cref="Action"/> to invoke.</param>
        /// <param name="ms">Time in milliseconds</param>
        public static void Delay(this System.Action action, double ms) { action.Delay(TimeSpan.FromMilliseconds(ms)); }

        /// <summary>
        /// Delays the <paramref name="action"/> by time <paramref name="ts"/>
        /// </summary>
        /// <param name="action">The <see cref="Action"/> to invoke.</param>
        /// <param name="ts">Total delay time.</param>
        public static void Delay(this System.Action action, TimeSpan ts)
        {
            // We post to the UI thread so UI elements are created on the UI thread not the calling thread.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // Interval is the whole delay; for example 250 ms from the double overload becomes
                // a TimeSpan of 0.25 s.
                var timer = new DispatcherTimer { Interval = ts };
                timers.Add(timer);
                timer.Tick += (sender, e) =>
                {
                    // Stopped before the action runs so it fires exactly once; if the action
                    // throws, the timer is never removed from the list.
                    timer.Stop();
                    action();
                    timers.Remove(timer);
                };
                timer.Start();
            });
        }

        /// <summary>
        /// Executes the <paramref name="action"/> when the <see cref="System.Windows.UIElement.LostFocus"/> is raised.
        /// </summary>
        /// <param name="action">The <see cref="Action"/> to invoke.</param>
        public static void ExecuteOnLostFocus(this System.Action action)
        {
            // take action on lost focus.
            var fe = (Control)FocusManager.GetFocusedElement();
            // With nothing focused there is no LostFocus to wait for, so the action runs
            // immediately.
            if (fe != null)
            {
                // Lost focus acts like a single call of Action must discard evetn handlers
                // after they are executed once.
                System.Windows.RoutedEventHandler rh = null;
                // Declared as null first so the lambda can refer to itself and unhook after one
                // call.
                rh = (sender, e) =>
                {
                    // remove as LostFocus is handled once.
                    fe.LostFocus -= rh;
                    // Re-enabled before the action so the action sees the control in its normal
                    // enabled state.
                    fe.IsEnabled = true;
                    action();
                };
                fe.LostFocus += rh;
                // Disabling the focused control makes it give up focus, which raises the LostFocus
                // handled above; the Focus call follows so the action still runs after that
                // pending input is committed.
                fe.IsEnabled = false;
                fe.Focus();
            }
            else
                action();
        }

        /// <summary>
        /// Queues the specified method to run on a thread pool thread.
        /// </summary>
        /// <param name="action">The <see cref="Action"/> to invoke.</param>
        /// <returns><c>true</c> if successful; otherwise, <c>false</c>.</returns>
        public static bool QueueUserWorkItem(this System.Action action)
        { return ThreadPool.QueueUserWorkItem(_ => action()); }

        /// <summary>
        /// Queues the specified method to run on a thread pool thread.
        /// </summary>
        /// <remarks>Method does not support specifying a state object when the method is queued.</remarks>
        /// <typeparam name="T">Input argument for <paramref name="action"/>.</typeparam>
        /// <param name="action">The <see cref="T:System.Threading.WaitCallback"/> representing the method to execute.</param>
        /// <param name="arg1">Input argument for <paramref name="action"/>.</param>
        /// <returns><c>true</c> if the method is successfully queued; <see cref="T:NotSupportedException"/> is thrown if the system is unable to queue the work item.</returns>
        public static bool QueueUserWorkItem<T>(this Action<T> action, T arg1)
        { return ThreadPool.QueueUserWorkItem(_ => action(arg1)); }

        /// <summary>
        /// Queues the specified method to run on a thread pool thread.
        /// </summary>
        /// <typeparam name="T">Input type for argument1.</typeparam>
        /// <typeparam name="T2">Input type for argument2.</typeparam>
        /// <param name="action">The <see cref="T:System.Threading.WaitCallback"/> representing the method to execute.</param>
        /// <param name="arg1">Input argument for <paramref name="action"/>.</param>
        /// <param name="arg2">Input argument for <paramref name="action"/>.</param>
        /// <returns><c>true</c> if successful; <see cref="T:NotSupportedException"/> is thrown if the system is unable to queue the work item.</returns>
        public static bool QueueUserWorkItem<T, T2>(this Action<T, T2> action, T arg1, T2 arg2)
        { return ThreadPool.QueueUserWorkItem(_ => action(arg1, arg2)); }
    }
}
