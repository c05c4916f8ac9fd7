/*
 * Tests CustomNavigationService on top of the stub NavigationService, whose factory records a Page
 * for each address and throws for /Broken.xaml. Each Page appends to Received which Load overload
 * ran, so the tests see whether a navigation's parameter reached its page. xUnit builds a new
 * instance per test, so the frame, service and pages list start empty each time.
 */
namespace NExtensions.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Windows.Navigation;
    using NExtensions.Navigation;
    using Xunit;

    public class CustomNavigationServiceTests
    {
        private readonly List<Page> pages = new List<Page>();
        private readonly NavigationService frame;
        private readonly CustomNavigationService service;

        public CustomNavigationServiceTests()
        {
            this.frame = new NavigationService(uri =>
            {
                if (uri.ToString() == "/Broken.xaml")
                {
                    throw new InvalidOperationException();
                }

                var page = new Page();
                this.pages.Add(page);
                return page;
            });
            this.service = new CustomNavigationService(this.frame);
        }

        private IEnumerable<string> History
        {
            get { return this.service.History.Select(u => u.ToString()); }
        }

        [Fact]
        public void NavigatePushesHistoryLoadsThePageAndBackPops()
        {
            var changed = new List<string>();
            this.service.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.False(this.service.Back.CanExecute(null));

            this.service.Navigate("/A.xaml");
            this.service.Navigate(new Uri("/B.xaml", UriKind.Relative), 7, "slide", "left");
            this.service.NavigateTo.Execute("/C.xaml");
            // B's 7 matches IPageWithParameters<int>, and A and C, navigated without a parameter,
            // get the parameterless Load.
            Assert.Equal(new[] { "plain", "7", "plain" }, this.pages.Select(p => p.Received));
            Assert.Equal(new[] { "/A.xaml", "/B.xaml", "/C.xaml" }, this.History);
            // Three navigations give seven notifications, and the transition properties are raised
            // only around B, the navigation that names a transition.
            Assert.Equal(new[] { "CurrentUri", "TransitionParameter", "TransitionName", "CurrentUri", "TransitionParameter", "TransitionName", "CurrentUri" }, changed);

            Assert.True(this.service.Back.CanExecute(null));
            this.service.Back.Execute(null);
            this.service.GoBack("fade");
            // History holds the current address too, so two steps back from A, B, C leave only A.
            Assert.Equal(new[] { "/A.xaml" }, this.History);
            Assert.Equal("/A.xaml", this.service.CurrentUri.ToString());
            Assert.Equal("fade", this.service.TransitionName);
            // With a single entry there is nothing to go back to, so Back is disabled.
            Assert.False(this.service.Back.CanExecute(null));
        }

        [Fact]
        public void ParametersReachOnlyAPageOfTheSameType()
        {
            this.service.Navigate("/A.xaml", "text");
            this.service.Navigate("/B.xaml", 8);
            // A string does not match IPageWithParameters<int>, and because a parameter was given
            // the parameterless Load is not called either, leaving Received null.
            Assert.Equal(new[] { null, "8" }, this.pages.Select(p => p.Received));
        }

        [Fact]
        public void AStoppedNavigationUndoesItsHistoryChangeAndLoadsNothingLater()
        {
            this.service.Navigate("/A.xaml");
            this.service.Navigate("/B.xaml");
            var stop = true;
            this.frame.Navigating += (s, e) => e.Cancel = stop;
            this.service.Navigate("/C.xaml", 5);
            this.service.GoBack();
            // The cancelled navigation to C did not stay in History, and the cancelled GoBack did
            // not pop B.
            Assert.Equal(new[] { "/A.xaml", "/B.xaml" }, this.History);
            Assert.Equal("/B.xaml", this.service.CurrentUri.ToString());

            stop = false;
            Assert.Throws<InvalidOperationException>(() => this.service.Navigate("/Broken.xaml", 6));
            this.service.Navigate("/D.xaml");
            // D's page got "plain" rather than 5 or 6, so neither the cancelled nor the failed
            // navigation's parameter was kept for a later page.
            Assert.Equal("plain", this.pages.Last().Received);
        }

        [Fact]
        public void NavigateIfOnlineNavigatesOnlineAndElseCallsTheFallback()
        {
            var fallbacks = 0;
            this.service.NavigateIfOnline("/A.xaml", () => fallbacks++);
            this.service.NavigateIfOnline("/B.xaml", 9, () => fallbacks++);
            this.service.NavigateIfOnline("/C.xaml", null);
            // The expected result depends on the machine's network; offline, the null fallback for
            // C is skipped without an error, so only two fallbacks count.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                Assert.Equal(new[] { "/A.xaml", "/B.xaml", "/C.xaml" }, this.History);
                Assert.Equal(new[] { "plain", "9", "plain" }, this.pages.Select(p => p.Received));
                Assert.Equal(0, fallbacks);
            }
            else
            {
                Assert.Empty(this.History);
                Assert.Equal(2, fallbacks);
            }
        }

        private class Page : IPageWithParameters, IPageWithParameters<int>
        {
            public string Received { get; private set; }

            public void Load()
            {
                // Appending rather than assigning shows a page that was loaded twice.
                this.Received += "plain";
            }

            public void Load(int parameters)
            {
                this.Received += parameters.ToString();
            }
        }
    }
}
