// A stand-in for the Silverlight runtime's System.Windows types, not its code.
namespace System.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// The running application's deployment; its dispatcher owns the UI thread.
    /// </summary>
    public class Deployment
    {
        private static readonly Deployment current = new Deployment();
        private readonly Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return this.dispatcher; }
        }
    }

    public class Application
    {
    }

    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        internal DependencyPropertyChangedEventArgs(object newValue)
        {
            this.NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            this.DefaultValue = defaultValue;
            this.PropertyChangedCallback = propertyChangedCallback;
        }

        internal object DefaultValue { get; private set; }

        internal PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public class DependencyProperty
    {
        private DependencyProperty(PropertyMetadata metadata)
        {
            this.Metadata = metadata;
        }

        internal PropertyMetadata Metadata { get; private set; }

        /// <summary>
        /// This stub ignores the name and both types, while Silverlight registers the property
        /// under its name for the owner type.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(typeMetadata);
        }
    }

    /// <summary>
    /// Holds dependency property values; a set that changes the value calls the property's
    /// PropertyChangedCallback.
    /// </summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return this.values.TryGetValue(dp, out value) ? value : dp.Metadata.DefaultValue;
        }

        /// <summary>
        /// Any thread may call this stub, while Silverlight throws when SetValue is called from a
        /// thread other than the UI thread.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            var oldValue = this.GetValue(dp);
            this.values[dp] = value;
            if (!Equals(oldValue, value) && dp.Metadata.PropertyChangedCallback != null)
            {
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(value));
            }
        }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class UIElement : DependencyObject
    {
        public event RoutedEventHandler LostFocus;

        internal void RaiseLostFocus()
        {
            if (this.LostFocus != null)
            {
                this.LostFocus(this, new RoutedEventArgs());
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        public event RoutedEventHandler Loaded;

        /// <summary>
        /// The host's part: the element has entered the visual tree.
        /// </summary>
        public void RaiseLoaded()
        {
            if (this.Loaded != null)
            {
                this.Loaded(this, new RoutedEventArgs());
            }
        }
    }

    /// <summary>
    /// A control's states are the host's, so every state name is taken and recorded on the control.
    /// </summary>
    public static class VisualStateManager
    {
        /// <summary>
        /// Always true here, and no transition runs, while Silverlight returns false when the
        /// control defines no state of that name.
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            control.VisualState = stateName;
            return true;
        }
    }
}
