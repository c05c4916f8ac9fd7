/*
 * Tests that Command runs its action on Execute, asks its predicate on each CanExecute, and raises
 * CanExecuteChanged when RaiseCanExecuteChanged is called but not on Execute.
 */
namespace NExtensions.Tests
{
    using NExtensions.Input;
    using Xunit;

    public class CommandTests
    {
        [Fact]
        public void CommandExecutesAndTellsWhenItCan()
        {
            var runs = 0;
            var allowed = false;
            var raised = 0;
            var command = new Command(() => runs++, () => allowed);
            command.CanExecuteChanged += (s, e) => raised++;
            Assert.False(command.CanExecute(null));
            allowed = true;
            // The predicate reads allowed on each call, so the change shows without building a new
            // command; the event only tells listeners to ask again.
            command.RaiseCanExecuteChanged();
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(1, runs);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void TypedCommandHandsOnItsParameter()
        {
            string received = null;
            var command = new Command<string>(s => received = s, s => s == "go");
            Assert.False(command.CanExecute("stop"));
            Assert.True(command.CanExecute("go"));
            command.Execute("go");
            Assert.Equal("go", received);
        }
    }
}
