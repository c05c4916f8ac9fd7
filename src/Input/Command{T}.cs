namespace NExtensions.Input
{
    using System;
    using GalaSoft.MvvmLight.Command;


    /// <summary>
    /// Defines a command that takes a typed parameter. This is a simple shortened version of the MVVM Light RelayCommand&lt;T&gt; class.
    /// </summary>
    public class Command<T> : RelayCommand<T>
    {
        /// <summary>
        /// Creates a command that takes a typed parameter.
        /// </summary>
        /// <param name="execute">An Action to call if the command is executed.</param>
        public Command(Action<T> execute) : base(execute)
        {
        }

        /// <summary>
        /// Creates a command that takes a typed parameter. 
        /// Allows passing in a predicate that given some input data of type T returns a boolean value that determines whether the command can be execute (true), or not (false).
        /// </summary>
        /// <param name="execute">The execute action.</param>
        /// <param name="canExecute">A Func that when called returns a boolean determining whether the command can execute.</param>
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(execute, canExecute)
        {
        }


    }
}
