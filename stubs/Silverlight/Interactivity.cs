// A stand-in for the Silverlight runtime's System.Windows.Interactivity, not its code.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject
        where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            this.AssociatedObject = (T)dependencyObject;
            this.OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }
}
