// A stand-in for the Silverlight runtime's HTML bridge, not its code. The host fills the plug-in's
// <param> children and the page address's query string.
namespace System.Windows.Browser
{
    using System.Collections.Generic;

    public static class HtmlPage
    {
        private static readonly HtmlElement plugin = new HtmlElement();
        private static readonly HtmlDocument document = new HtmlDocument();

        public static HtmlElement Plugin
        {
            get { return plugin; }
        }

        public static HtmlDocument Document
        {
            get { return document; }
        }
    }

    public class HtmlElement
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        private readonly List<HtmlElement> children = new List<HtmlElement>();

        public List<HtmlElement> Children
        {
            get { return this.children; }
        }

        public object GetProperty(string name)
        {
            object value;
            return this.properties.TryGetValue(name, out value) ? value : null;
        }

        public void SetProperty(string name, object value)
        {
            this.properties[name] = value;
        }
    }

    public class HtmlDocument
    {
        private readonly Dictionary<string, string> queryString = new Dictionary<string, string>();

        /// <summary>
        /// Name to value of the page address's query.
        /// </summary>
        public IDictionary<string, string> QueryString
        {
            get { return this.queryString; }
        }
    }
}
