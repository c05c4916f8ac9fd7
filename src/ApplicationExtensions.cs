using System;
using System.Linq;
using System.Windows;
using System.Windows.Browser;

namespace NExtensions
{
    /// <summary>
    /// Various extensions methods specific for all the platforms
    /// </summary>
    public static class ApplicationExtensions
    {
        static ApplicationExtensions()
        {
            // Set in the static constructor so GetParam works without any setup; assigning Getter
            // replaces it for every caller, and setting it to null makes GetParam throw.
            Getter = new HtmlApplicationParametersGetter();
        }

        /// <summary>
        /// Gets or sets the getter parameters.
        /// <para>Defaults to <see cref="HtmlApplicationParametersGetter"/>. Swap out with <see cref="QueryStringApplicationParametersGetter"/>
        /// if desired.</para>
        /// </summary>
        /// <value>
        /// The getter parameter.
        /// </value>
        public static IApplicationParametersGetter Getter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the naed value of the specified <paramref name="application"/>..
        /// <para>This method does a culture-sensitive string comparison. .</para>
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetParam(this System.Windows.Application application, string name)
        {
            // A null comparer lets the getter choose its own default.
            return GetParam(application, name, null);
        }

        /// <summary>
        /// Gets the naed value of the specified <paramref name="application" />..
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="name">The name.</param>
        /// <param name="stringComparer">The string comparison rule used to compare <see cref="T:System.String" /> values..</param>
        /// <returns>
        /// The value.
        /// </returns>
        public static string GetParam(this System.Windows.Application application, string name, StringComparer stringComparer)
        {
            // Every lookup is forwarded to whichever getter is current at call time.
            return Getter.GetParam(application, name, stringComparer);
        }
    }
    /// <summary>
    /// Gets the named value of the specified application..
    /// <para>This method uses <see cref="HtmlPage.Plugin" />.</para>
    /// <para>Users need to include the following code in he Application tag:<br />
    /// &lt;param name=&quot;qscmd&quot;
    /// value=&quot;width=100px&quot; /&gt;</para>
    /// </summary>
    public class HtmlApplicationParametersGetter : IApplicationParametersGetter
    {
        /// <summary>
        /// Gets the named value of the specified <paramref name="application" />..
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="key">The name.</param>
        /// <param name="stringComparer">The string comparison rule used to compare <see cref="T:System.String" /> values.</param>
        /// <returns>
        /// The value.
        /// </returns>
        public string GetParam(System.Windows.Application application, string key, StringComparer stringComparer)
        {
            // Culture-sensitive comparison is the default when no comparer is given; pass
            // StringComparer.Ordinal for exact matching.
            stringComparer = stringComparer ?? StringComparer.CurrentCulture;
            // Scans the plugin's child elements in document order and returns the value of the
            // first one whose name matches, or null when none matches; the application argument is
            // never used.
            return (from child in HtmlPage.Plugin.Children
                                  let nameAttribute = child.GetProperty("name") as string
                                  let valueAttribute = child.GetProperty("value") as string
                                  where stringComparer.Compare(key, nameAttribute) == 0
                                  select valueAttribute).FirstOrDefault();
        }
    }

    /// <summary>
    /// Gets the named value of the specified application from the query string of the page address.
    /// <para>This method uses <see cref="HtmlDocument.QueryString" /> of <see cref="HtmlPage.Document" />.</para>
    /// </summary>
    public class QueryStringApplicationParametersGetter : IApplicationParametersGetter
    {
        /// <summary>
        /// Gets the named value of the specified <paramref name="application" />.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="key">The name.</param>
        /// <param name="stringComparer">The string comparison rule used to compare <see cref="T:System.String" /> values.</param>
        /// <returns>
        /// The value.
        /// </returns>
        public string GetParam(System.Windows.Application application, string key, StringComparer stringComparer)
        {
            // Same rule as HtmlApplicationParametersGetter: culture-sensitive unless a comparer is given.
            stringComparer = stringComparer ?? StringComparer.CurrentCulture;
            return (from entry in HtmlPage.Document.QueryString
                    where stringComparer.Compare(key, entry.Key) == 0
                    select entry.Value).FirstOrDefault();
        }
    }
}
