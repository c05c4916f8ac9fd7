namespace NExtensions.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;

    /// <summary>
    /// A base for objects that tell bindings when a property has changed.
    /// </summary>
    public abstract class NotifyingObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        internal void RaisePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public static class NotifyingObjectExtensions
    {
        /// <summary>
        /// Raises PropertyChanged with the name of the property that <paramref name="property"/> reads,
        /// as in this.RaisePropertyChanged(n => n.Name).
        /// </summary>
        public static void RaisePropertyChanged<T, TProperty>(this T source, Expression<Func<T, TProperty>> property)
            where T : NotifyingObject
        {
            source.RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
