namespace Example
{
    using System;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Navigation;
    using NExtensions;
    using NExtensions.Navigation;

    /// <summary>
    /// An app's page that takes a greeting when it is navigated to.
    /// </summary>
    public class Page : IPageWithParameters<string>
    {
        public Page(Uri uri)
        {
            this.Uri = uri;
        }

        public Uri Uri { get; private set; }

        public void Load(string parameters)
        {
            Console.WriteLine("page " + this.Uri + " received: " + parameters);
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // The host's part: the plug-in's <param name="theme" value="dark" /> and a navigation
            // frame that makes a Page for each address.
            var param = new HtmlElement();
            param.SetProperty("name", "theme");
            param.SetProperty("value", "dark");
            HtmlPage.Plugin.Children.Add(param);
            var navigation = new CustomNavigationService(new NavigationService(uri => new Page(uri)));

            Console.WriteLine("theme: " + new Application().GetParam("theme"));
            navigation.Navigate("/Home.xaml", "hello");
            Print(navigation);
            navigation.Navigate("/Details.xaml", "details please");
            Print(navigation);
            navigation.Back.Execute(null);
            Print(navigation);
        }

        private static void Print(CustomNavigationService navigation)
        {
            Console.WriteLine("  history: " + string.Join(", ", navigation.History) + "; current: " + navigation.CurrentUri);
        }
    }
}
