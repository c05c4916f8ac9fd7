// A stand-in for the Silverlight runtime's controls and keyboard focus, not its code.
namespace System.Windows.Controls
{
    using System.Windows.Input;

    public class Control : FrameworkElement
    {
        private bool isEnabled = true;

        /// <summary>
        /// Disabling the focused control takes its focus away.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                this.isEnabled = value;
                if (!value && FocusManager.GetFocusedElement() == this)
                {
                    FocusManager.SetFocus(null);
                }
            }
        }

        /// <summary>
        /// The host's part: the visual state that the control was last sent to.
        /// </summary>
        public string VisualState { get; internal set; }

        public bool Focus()
        {
            if (!this.isEnabled)
            {
                return false;
            }

            FocusManager.SetFocus(this);
            return true;
        }
    }
}

namespace System.Windows.Input
{
    using System.Windows.Controls;

    public static class FocusManager
    {
        private static Control focused;

        public static object GetFocusedElement()
        {
            return focused;
        }

        /// <summary>
        /// Moves the focus; the control that had it raises LostFocus.
        /// </summary>
        internal static void SetFocus(Control control)
        {
            var previous = focused;
            focused = control;
            if (previous != null && previous != control)
            {
                previous.RaiseLostFocus();
            }
        }
    }
}
