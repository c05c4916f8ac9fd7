/*
 * Holds a FrameworkElement reference and an element name as two settable properties.
 */
namespace NExtensions.Interactivity
{
    using System.Windows;

    public class MouseActivityForceActiveElement
    {
        public FrameworkElement Element { get; set; }
        public string ElementName { get; set; }
    }
}
