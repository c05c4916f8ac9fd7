namespace NExtensions.Messaging
{
    using System;
    using GalaSoft.MvvmLight.Messaging;
    using InversionOfControl;

    /// <summary>
    /// Holds its target only through a WeakReference, so listening for messages does not keep the
    /// target alive.
    /// </summary>
    public abstract class MessageListenerBase<T> : IDisposable
        where T : class
    {
        protected WeakReference wr;

        protected IMessenger Messenger { get; private set; }

        /// <summary>
        /// Catch the target object so that we can register a callback.
        /// </summary>
        /// <param name="target"></param>
        public MessageListenerBase(T target)
        {
            wr = new WeakReference(target);
            // The messenger is resolved at construction, so IMessenger must be registered in IoC
            // before any listener is created.
            Messenger = IoC.Get<IMessenger>();
        }

        /// <summary>
        /// Unregisters this listener from the messenger and releases the target.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            // Calling this again does nothing, because Messenger is already null after the first
            // call.
            if (Messenger != null)
            {
                Messenger.Unregister(this);
                Messenger = null;
                wr = null;
            }
        }

        /// <summary>
        /// The finalizer unregisters the listener if Dispose was never called.
        /// </summary>
        ~MessageListenerBase()
        {
            Dispose();
        }

        /// <summary>
        /// Call the desired method for a message type on Gala's Messenger if the object hasn't been GC'd
        /// </summary>
        /// <param name="onMessage"></param>
        protected void HandleMessage(Action<T> onMessage)
        {
            var target = wr.Target as T;

            // Once the target has been collected, the listener unregisters itself and the callback
            // is skipped.
            if (target == null)
            {
                Dispose();
                return;
            }

            onMessage(target);
        }

        public void Register<TMessage>(Action<TMessage> callback)
        {
            Messenger.Register(this, callback);
        }

        public void Unregister<TMessage>()
        {
            Messenger.Unregister<TMessage>(this);
        }
    }
}
