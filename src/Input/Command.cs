namespace NExtensions.Input
{
    using System;
    using GalaSoft.MvvmLight.Command;

    /// <summary>
    /// Defines a command that does not take any input parameters. This is a simple shortened version of the MVVM Light RelayCommand class.
    /// </summary>
    public class Command : RelayCommand
    {
        /// <summary>
        /// Creates a command that does not take any input parameters.
        /// </summary>
        /// <param name="execute">An Action to call if the command is executed.</param>
        public Command(Action execute) : base(execute)
        {
        }

        /// <summary>
        /// Creates a command that does not take any input parameters. 
        /// Allows passing in a predicate that returns true if the command can execute, and false if it cannot.
        /// </summary>
        /// <param name="execute">An Action to call if the command is executed.</param>
        /// <param name="canExecute">A Func that when called returns a boolean determining whether the command can execute.</param>
        public Command(Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
        }
    }
}
