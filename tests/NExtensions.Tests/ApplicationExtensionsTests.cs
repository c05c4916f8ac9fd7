/*
 * Tests Application.GetParam, which reads through the static ApplicationExtensions.Getter: by
 * default it uses the plug-in's param children, and with QueryStringApplicationParametersGetter it
 * uses the page's query string. xUnit makes a new instance for each test and disposes it, so each
 * test starts with one param, and Dispose clears the shared HtmlPage state and restores the
 * default getter.
 */
namespace NExtensions.Tests
{
    using System;
    using System.Windows;
    using System.Windows.Browser;
    using Xunit;

    public class ApplicationExtensionsTests : IDisposable
    {
        public ApplicationExtensionsTests()
        {
            // <param name="café" value="width=100px" />, the name in its composed form.
            var param = new HtmlElement();
            param.SetProperty("name", "caf\u00e9");
            param.SetProperty("value", "width=100px");
            HtmlPage.Plugin.Children.Add(param);
        }

        public void Dispose()
        {
            HtmlPage.Plugin.Children.Clear();
            HtmlPage.Document.QueryString.Clear();
            ApplicationExtensions.Getter = new HtmlApplicationParametersGetter();
        }

        [Fact]
        public void GetParamReadsThePluginsParams()
        {
            var application = new Application();
            Assert.Equal("width=100px", application.GetParam("caf\u00e9"));
            Assert.Null(application.GetParam("missing"));
        }

        [Fact]
        public void TheComparerDecidesAMatchAndTheDefaultIsCultureSensitive()
        {
            // An e followed by a combining acute accent matches the composed é under a
            // culture-sensitive comparison but not under Ordinal, which compares code units.
            var decomposed = "cafe\u0301";
            Assert.Equal("width=100px", new Application().GetParam(decomposed));
            Assert.Null(new Application().GetParam(decomposed, StringComparer.Ordinal));
        }

        [Fact]
        public void QueryStringGetterReadsThePageAddressesQuery()
        {
            HtmlPage.Document.QueryString["page"] = "2";
            ApplicationExtensions.Getter = new QueryStringApplicationParametersGetter();
            Assert.Equal("2", new Application().GetParam("page"));
            // The query-string getter does not see the plug-in's params, and Ordinal is
            // case-sensitive, so "PAGE" does not find "page".
            Assert.Null(new Application().GetParam("caf\u00e9"));
            Assert.Null(new Application().GetParam("PAGE", StringComparer.Ordinal));
        }
    }
}
