// A stand-in for the Silverlight runtime's navigation service, not its code.
namespace System.Windows.Navigation
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// No forward journal is kept in this stub, so Forward can never be passed here, unlike
    /// Silverlight, where going back keeps the page left for GoForward.
    /// </summary>
    public enum NavigationMode
    {
        New,
        Back,
        Forward,
    }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri, object content)
        {
            this.Uri = uri;
            this.Content = content;
        }

        public Uri Uri { get; private set; }

        public object Content { get; private set; }
    }

    public class NavigatingCancelEventArgs : EventArgs
    {
        internal NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            this.Uri = uri;
            this.NavigationMode = mode;
        }

        public Uri Uri { get; private set; }

        public NavigationMode NavigationMode { get; private set; }

        public bool Cancel { get; set; }
    }

    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public delegate void NavigationStoppedEventHandler(object sender, NavigationEventArgs e);

    /// <summary>
    /// Keeps the journal of visited addresses and makes the page for each one.
    /// </summary>
    public class NavigationService
    {
        private readonly Func<Uri, object> createContent;
        private readonly Stack<Uri> backStack = new Stack<Uri>();
        private Uri source;

        /// <summary>
        /// The host's part: createContent makes the page for an address.
        /// </summary>
        public NavigationService(Func<Uri, object> createContent)
        {
            this.createContent = createContent;
        }

        public event NavigatingCancelEventHandler Navigating;

        public event NavigatedEventHandler Navigated;

        public event NavigationStoppedEventHandler NavigationStopped;

        public bool CanGoBack
        {
            get { return this.backStack.Count > 0; }
        }

        public bool Navigate(Uri source)
        {
            return this.Navigate(source, NavigationMode.New);
        }

        /// <summary>
        /// Throws InvalidOperationException when there is no page to go back to.
        /// </summary>
        public void GoBack()
        {
            this.Navigate(this.backStack.Peek(), NavigationMode.Back);
        }

        /// <summary>
        /// Runs the whole navigation inside the call and raises Navigated before returning, whereas
        /// Silverlight's Navigate returns first and completes the navigation later.
        /// </summary>
        private bool Navigate(Uri target, NavigationMode mode)
        {
            var navigating = new NavigatingCancelEventArgs(target, mode);
            if (this.Navigating != null)
            {
                this.Navigating(this, navigating);
            }

            if (navigating.Cancel)
            {
                if (this.NavigationStopped != null)
                {
                    this.NavigationStopped(this, new NavigationEventArgs(target, null));
                }

                return false;
            }

            if (mode == NavigationMode.Back)
            {
                this.backStack.Pop();
            }
            else if (this.source != null)
            {
                this.backStack.Push(this.source);
            }

            this.source = target;
            var content = this.createContent(target);
            if (this.Navigated != null)
            {
                this.Navigated(this, new NavigationEventArgs(target, content));
            }

            return true;
        }
    }
}
