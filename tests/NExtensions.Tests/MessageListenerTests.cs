/*
 * Tests MessageListenerBase. A listener registers for InternetConnectivityChanged and passes each
 * message to its target through HandleMessage. It stops after Dispose, and once its target has
 * been collected it disposes itself when the next message arrives. The constructor puts the shared
 * Messenger.Default in IoC under IMessenger before any listener is built.
 */
namespace NExtensions.Tests
{
    using System;
    using System.Runtime.CompilerServices;
    using GalaSoft.MvvmLight.Ioc;
    using GalaSoft.MvvmLight.Messaging;
    using NExtensions.InversionOfControl;
    using NExtensions.Messaging;
    using Xunit;

    public class MessageListenerTests : IDisposable
    {
        public MessageListenerTests()
        {
            SimpleIoc.Default.Reset();
            IoC.Register<IMessenger>(() => Messenger.Default);
        }

        public void Dispose()
        {
            SimpleIoc.Default.Reset();
            IoC.Clear();
        }

        [Fact]
        public void ListenerReactsUntilDisposed()
        {
            var target = new Target();
            var listener = new ConnectivityListener(target);
            Messenger.Default.Send(new InternetConnectivityChanged());
            listener.Dispose();
            Messenger.Default.Send(new InternetConnectivityChanged());
            // One message is sent before Dispose and one after, so a count of 1 shows that only
            // the first message reached the target.
            Assert.Equal(1, target.Changes);
        }

        [Fact]
        public void ListenerDisposesItselfOnceItsTargetIsCollected()
        {
            // The Target is created inside a separate method so that no local in this method keeps
            // it alive.
            var listener = ListenForACollectedTarget();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Collecting the target does not dispose the listener by itself. Disposal only happens
            // when the next message is handled.
            Assert.False(listener.Disposed);
            Messenger.Default.Send(new InternetConnectivityChanged());
            Assert.True(listener.Disposed);
        }

        /// <summary>
        /// NoInlining keeps the Target reference inside the helper's own frame, so nothing in the
        /// calling test roots it after the helper returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ConnectivityListener ListenForACollectedTarget()
        {
            return new ConnectivityListener(new Target());
        }

        public class Target
        {
            public int Changes { get; set; }
        }

        public class ConnectivityListener : MessageListenerBase<Target>
        {
            public ConnectivityListener(Target target)
                : base(target)
            {
                this.Register<InternetConnectivityChanged>(this.OnChanged);
            }

            public bool Disposed
            {
                // Disposal is detected by the inherited Messenger becoming null.
                get { return this.Messenger == null; }
            }

            private void OnChanged(InternetConnectivityChanged message)
            {
                this.HandleMessage(t => t.Changes++);
            }
        }
    }
}
