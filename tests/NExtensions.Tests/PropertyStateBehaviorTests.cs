/*
 * Tests that PropertyStateBehavior sends its control to StateName only after the control has
 * loaded. This holds whether IsActive was set after Attach or before it. Setting IsActive back to
 * false moves nothing. Every step that touches the controls runs through the dispatcher.
 */
namespace NExtensions.Tests
{
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using NExtensionsPack.Interactivity;
    using Xunit;

    public class PropertyStateBehaviorTests
    {
        [Fact]
        public async Task IsActiveSendsTheControlToItsStateOnceItHasLoaded()
        {
            var dispatcher = Deployment.Current.Dispatcher;
            var control = new Control();
            var early = new Control();
            var behavior = new PropertyStateBehavior { StateName = "Active" };
            await dispatcher.Invoke(() =>
            {
                behavior.Attach(control);
                behavior.IsActive = true;
                new PropertyStateBehavior { StateName = "Early", IsActive = true }.Attach(early);
            });
            // IsActive is true, but the control has not loaded yet, so no state is applied.
            Assert.Null(control.VisualState);

            await dispatcher.Invoke(() =>
            {
                control.RaiseLoaded();
                early.RaiseLoaded();
            });
            // An empty dispatcher call is awaited so that work queued during loading gets a turn
            // before the asserts.
            await dispatcher.Invoke(() => { });
            Assert.Equal("Active", control.VisualState);
            Assert.Equal("Early", early.VisualState);

            // Setting IsActive to false moves nothing.
            await dispatcher.Invoke(() =>
            {
                // StateName is changed first, so any move on deactivation would show up as "Other"
                // instead of "Active".
                behavior.StateName = "Other";
                behavior.IsActive = false;
            });
            await dispatcher.Invoke(() => { });
            Assert.Equal("Active", control.VisualState);
        }
    }
}
