/*
 * Wraps a NavigationService and keeps its own Uri history, the current Uri and transition settings
 * as change-notifying state, with Back and NavigateTo commands on top. Assigning
 * BaseNavigationService subscribes the private handlers: Navigating records the mode and pushes or
 * pops History, NavigationStopped undoes that change, and Navigated refreshes both commands and
 * CurrentUri. The Navigate overloads store transition values first. They then go through
 * NavigateAndExecute, which calls Load on the arriving page when it implements the matching
 * IPageWithParameters interface.
 */
namespace NExtensions.Navigation
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Windows.Navigation;

    using Input;
    using ViewModel;

    /// <summary>
    ///   Enables navigation for Silverlight Applications
    /// </summary>
    public class CustomNavigationService : NotifyingObject
    {
        /// <summary>
        /// Readonly and exposed through History, so bindings keep one collection; its last entry is
        /// the Uri most recently pushed by a New or Forward navigation.
        /// </summary>
        private readonly ObservableCollection<Uri> history = new ObservableCollection<Uri>();
        private Uri currentUri;
        private NavigationService baseNavigationService;
        private string transitionName;
        private object transitionParameter;
        /// <summary>
        /// Mode and prior last history entry are captured in Navigating so NavigationStopped can
        /// undo exactly the history change made for that navigation.
        /// </summary>
        private NavigationMode mode;
        private Uri newUri;
        private Uri oldUri;

        public CustomNavigationService(NavigationService navigationService)
        {
            // Both commands are created before BaseNavigationService is assigned, because its
            // setter calls RaiseCanExecuteChanged on them and would throw on null. Back is enabled
            // only while a base service exists and reports CanGoBack.
            this.Back = new Command(() => this.GoBack(), () => this.BaseNavigationService != null && this.BaseNavigationService.CanGoBack);
            // Strings are parsed as RelativeOrAbsolute; with two null arguments this resolves to
            // the non-generic Navigate overload, since T cannot be inferred from null.
            this.NavigateTo = new Command<string>(uri => this.Navigate(new Uri(uri, UriKind.RelativeOrAbsolute), null, null));
            this.BaseNavigationService = navigationService;
        }

        public CustomNavigationService(NavigationService navigationService, Uri currentUri)
            : this(navigationService)
        {
            this.CurrentUri = currentUri;
        }

        /// <summary>
        /// Gets the history of the Navigation Service. 
        /// As a user navigates to new pages the history is incremented. 
        /// If he goes back the last instance of the uri from history is removed.
        /// </summary>
        public ObservableCollection<Uri> History
        {
            get { return this.history; }
        }

        /// <summary>
        /// Gets an instance of the <see cref="Command" /> which calls GoBack.
        /// </summary>
        public Command Back { get; private set; }

        /// <summary>
        /// Gets or sets the current Uri
        /// </summary>
        public Uri CurrentUri
        {
            get
            {
                return this.currentUri;
            }

            private set
            {
                // Uri overloads !=, so assigning an equal Uri raises no notification.
                if (this.currentUri != value)
                {
                    this.currentUri = value;
                    this.RaisePropertyChanged(n => n.CurrentUri);
                }
            }
        }
        /// <summary>
        /// Gets or sets the transition name
        /// </summary>
        public string TransitionName
        {
            get
            {
                return this.transitionName;
            }

            set
            {
                if (this.transitionName != value)
                {
                    this.transitionName = value;
                    this.RaisePropertyChanged(n => n.TransitionName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the transition parameter
        /// </summary>
        public object TransitionParameter
        {
            get
            {
                return this.transitionParameter;
            }

            set
            {
                // This comparison is by reference, so an equal but separately boxed value, such as
                // a fresh boxed 5, still raises a change.
                if (this.transitionParameter != value)
                {
                    this.transitionParameter = value;
                    this.RaisePropertyChanged(n => n.TransitionParameter);
                }
            }
        }
        /// <summary>
        /// Reverts what Navigating did to History. Example: with [A, B], a Back navigation sets
        /// oldUri to B and leaves [A]; stopping re-adds B. A New navigation to C makes [A, B, C],
        /// and stopping removes C. Refresh changes nothing in either handler.
        /// </summary>
        private void BaseNavigationServiceNavigationStopped(object sender, NavigationEventArgs e)
        {
            if (this.mode == NavigationMode.Back)
            {
                this.history.Add(this.oldUri);
            }
            else if (this.mode == NavigationMode.New)
            {
                // Count guards keep an empty History from throwing on RemoveAt(-1).
                if (this.history.Count > 0)
                {
                    this.history.RemoveAt(this.history.Count - 1);
                }
            }
            else if (this.mode == NavigationMode.Forward)
            {
                if (this.history.Count > 0)
                {
                    this.history.RemoveAt(this.history.Count - 1);
                }
            }
        }

        private void BaseNavigationServiceNavigating(object sender, NavigatingCancelEventArgs e)
        {
            // Runs before the page changes; the state stored here is what NavigationStopped reads
            // if this navigation is stopped.
            this.mode = e.NavigationMode;

            // Store the current Uri as the old uri.
            this.oldUri = this.history.LastOrDefault();
            this.newUri = e.Uri;
            // Back pops the current entry; New and Forward push the target Uri.
            if (this.mode == NavigationMode.Back)
            {
                if (this.history.Count > 0)
                {
                    this.history.RemoveAt(this.history.Count - 1);
                }
            }
            else if (this.mode == NavigationMode.Forward || this.mode == NavigationMode.New)
            {
                this.history.Add(e.Uri);
            }
        }

        private void BaseNavigationServiceNavigated(object sender, NavigationEventArgs e)
        {
            // Commands are refreshed on every completed navigation because CanGoBack may have
            // changed; CurrentUri then takes the arrived Uri.
            this.Back.RaiseCanExecuteChanged();
            this.NavigateTo.RaiseCanExecuteChanged();
            this.CurrentUri = e.Uri;
        }


        /// <summary>
        /// Transition values are stored before GoBack so they are already set when the navigation
        /// events fire; calling with no arguments resets both to null. BaseNavigationService must
        /// be non-null.
        /// </summary>
        public void GoBack(string transitionName = null, object transitionParameter = null)
        {
            this.TransitionName = transitionName;
            this.TransitionParameter = transitionParameter;
            this.BaseNavigationService.GoBack();
        }

        /// <summary>
        /// The page receives parameters only if its content implements IPageWithParameters with the
        /// same T; otherwise nothing is loaded.
        /// </summary>
        public void Navigate<T>(Uri uri, T parameters, string transitionName = null, object transitionParameter = null)
        {
            this.TransitionParameter = transitionParameter;
            this.TransitionName = transitionName;
            this.NavigateAndExecute(uri, content =>
            {
                var loadableContent = content as IPageWithParameters<T>;
                if (loadableContent != null)
                {
                    loadableContent.Load(parameters);
                }
            });
        }

        public void Navigate(Uri uri, string transitionName = null, object transitionParameter = null)
        {
            this.TransitionParameter = transitionParameter;
            this.TransitionName = transitionName;
            this.NavigateAndExecute(uri, content =>
            {
                var loadableContent = content as IPageWithParameters;
                if (loadableContent != null)
                {
                    loadableContent.Load();
                }
            });
        }

        public void Navigate(string url, UriKind uriKind = UriKind.Relative)
        {
            // A string that is not a valid Uri of the given kind throws UriFormatException here,
            // before any navigation starts.
            this.Navigate(new Uri(url, uriKind), null, null);
        }

        public void NavigateIfOnline(string url, System.Action fallback)
        {
            // Availability is checked once at call time; when offline nothing navigates and
            // fallback, if given, runs instead. The Uri is always treated as relative.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                this.Navigate(new Uri(url, UriKind.Relative), null, null);
            }
            else
            {
                if (fallback != null)
                {
                    fallback();
                }
            }
        }

        public void Navigate<T>(string url, T parameters, UriKind uriKind = UriKind.Relative)
        {
            // With four arguments T is inferred from parameters, so this calls the generic
            // Navigate<T>.
            this.Navigate(new Uri(url, uriKind), parameters, null, null);
        }

        public void NavigateIfOnline<T>(string url, T parameters, System.Action fallback)
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                this.Navigate(new Uri(url, UriKind.Relative), parameters, null, null);
            }
            else
            {
                if (fallback != null)
                {
                    fallback();
                }
            }
        }


        /// <summary>
        /// Attaches a handler that runs once, on the next Navigated event, and hands the action the
        /// new content. A navigation that is stopped or throws detaches it unrun.
        /// </summary>
        private void NavigateAndExecute(Uri uri, Action<object> action)
        {
            // Both delegates are declared before assignment so each lambda can reference the other
            // and remove itself.
            NavigatedEventHandler handler = null;
            NavigationStoppedEventHandler detach = null;
            detach = (o, e) =>
            {
                this.BaseNavigationService.Navigated -= handler;
                this.BaseNavigationService.NavigationStopped -= detach;
            };
            handler = (o, e) =>
            {
                // Detaching before running action keeps it to one run, even if action itself
                // triggers another Navigated event.
                detach(o, e);
                action(e.Content);
            };
            this.BaseNavigationService.Navigated += handler;
            this.BaseNavigationService.NavigationStopped += detach;

            try
            {
                this.BaseNavigationService.Navigate(uri);
            }
            catch
            {
                // A synchronous failure removes both handlers before rethrowing, so a later
                // navigation cannot run this action; detach ignores its arguments, so null is
                // fine.
                detach(this, null);
                throw;
            }
        }


        ///<summary>
        ///Gets an instance of the <see cref="Command" />  which calls Navigate
        ///</summary>
        public Command<string> NavigateTo { get; private set; }

        /// <summary>
        ///   Gets or sets the base navigation service.
        /// </summary>
        /// <value> The base navigation service. </value>
        public NavigationService BaseNavigationService
        {
            get
            {
                return this.baseNavigationService;
            }

            private set
            {
                if (this.baseNavigationService != null)
                {
                    this.baseNavigationService.Navigated -= this.BaseNavigationServiceNavigated;
                }

                this.baseNavigationService = value;

                // Subscribes the three handlers that keep History, mode and CurrentUri in step
                // with the new service.
                if (this.baseNavigationService != null)
                {
                    this.baseNavigationService.Navigated += this.BaseNavigationServiceNavigated;
                    this.baseNavigationService.Navigating += this.BaseNavigationServiceNavigating;
                    this.baseNavigationService.NavigationStopped += this.BaseNavigationServiceNavigationStopped;
                }

                // Commands re-query CanExecute because Back's predicate depends on this service.
                this.NavigateTo.RaiseCanExecuteChanged();
                this.Back.RaiseCanExecuteChanged();
            }
        }

    }
}
