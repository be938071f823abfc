namespace Elrevia.Together.OpenAPI3.Commands
{
    using System;

    /// <summary>
    /// A basic Command class for supporting of the CommandProcessor functionality.
    /// </summary>
    public class Command : ICommand
    {
        /// <summary>
        /// Creates the new command for a given code delegate.
        /// </summary>
        /// <param name="handler">a delegate which calls a code logic</param>
        /// <param name="data">parameters for the handler to work with. Could be null.</param>
        public Command(CommandHandler handler, params Object[] data)
        {
            myHandler = handler;
            // With the single-argument constructor, data is a null array, not an empty one.
            myData = data;
        }

        /// <summary>
        /// Creates the new command for a given code delegate.
        /// </summary>
        /// <param name="handler">a delegate which calls a code logic</param>
        public Command(CommandHandler handler)
            : this(handler, null) { }

        /// <summary>
        /// Executes the command by invoking the handler method.
        /// </summary>
        public void Execute()
        {
            // A null handler makes Execute a no-op.
            if (myHandler != null)
                myHandler(myData);
        }

        private CommandHandler myHandler;
        private Object[] myData;
    }//End public class Command
}
