using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace NExtensionsPack.Interactivity
{
    /// <summary>
    /// Behavior which assists with initializing <see cref="VisualStateManager"/>.
    /// <para>This behavior is particularly useful when using the <see cref="Storyboard"/>
    /// construct.</para>
    /// </summary>
    public class PropertyStateBehavior : Behavior<Control>
    {
        /// <summary>
        /// Completed once by the first Loaded event and never reset, so every later GoToState call
        /// runs straight through after load.
        /// </summary>
        private readonly TaskCompletionSource<bool> loadedTask = new TaskCompletionSource<bool>();

        #region ctor

        /// <summary>Initializes a new instance of the PropertyStateBehavior class.</summary>
        public PropertyStateBehavior() : base()
        { }

        #endregion

        #region IsActive

        /// <summary>
        /// The underlying <see cref="System.Windows.DependencyProperty"/> for the
        /// <see cref="IsActive"/> property.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            "IsActive",
            typeof(bool),
            typeof(PropertyStateBehavior),
            new PropertyMetadata(
                false,
                OnIsActiveChanged));

        /// <summary>
        /// Gets or sets a value indicating whether the value of this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>Called when IsActive has changed.</summary>
        /// <param name="d">The dependency object that raised this event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as PropertyStateBehavior;
            if (source == null)
                return;
            if (!(bool)e.NewValue)
                return;

            // Only a change to true moves the control; setting IsActive back to false leaves the
            // control in whatever state it was last sent to.
            source.GoToState();
        }

        #endregion

        #region StateName

        /// <summary>Gets or sets the name of the state.</summary>
        /// <value>The name of the state.</value>
        public string StateName { get; set; }

        #endregion

        /// <summary>Called after the behavior is attached to the
        /// <see cref="System.Windows.Interactivity.Behavior{T}.AssociatedObject"/>.</summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObjectLoaded;
            // IsActive may already be true from markup before attach, when no change callback
            // fires against a control, so the state is requested here as well.
            if (IsActive)
                GoToState();
        }

        /// <summary>Signals that the <see cref="System.Windows.Interactivity.Behavior{T}.AssociatedObject"/>
        /// has loaded.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void AssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooked after the first load because SetResult throws if the task is completed a
            // second time.
            AssociatedObject.Loaded -= AssociatedObjectLoaded;
            loadedTask.SetResult(true);
        }

        /// <summary>Procedure to call <see cref="VisualStateManager.GoToState(Control, string, bool)"/>
        /// with the <see cref="StateName"/>.</summary>
        private async void GoToState()
        {
            // Waits for the first Loaded of the control, so a state requested earlier is applied
            // only once the control's template exists.
            await loadedTask.Task;
            // StateName is read at this point rather than when the request was made, so a change
            // in between takes effect.
            VisualStateManager.GoToState(AssociatedObject, StateName, true);
        }
    }
}
