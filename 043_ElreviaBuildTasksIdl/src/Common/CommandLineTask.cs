namespace Elrevia.Build.Tasks.Common
{
    using System.Collections.Generic;
    using Microsoft.Build.Framework;
    using Microsoft.Build.Utilities;

    /// <summary>
    /// Base of the build tasks that run a command-line tool over a list of input files. The
    /// derived task names the tool, where it lives and which items are its inputs; the inputs
    /// are passed to the tool in the order GetInputs returns them.
    /// </summary>
    public abstract class CommandLineTask : ToolTask
    {
        /// <summary>
        /// Inputs cached by the derived task's GetInputs.
        /// </summary>
        protected ITaskItem[] inputProperties;

        /// <summary>
        /// Per-platform labels for the tool, keyed by platform; a platform without one shows the
        /// plain tool name.
        /// </summary>
        protected Dictionary<string, string> platformDisplayMap = new Dictionary<string, string>();

        /// <summary>
        /// The platform this task runs for, as the key of platformDisplayMap.
        /// </summary>
        protected string platformEnum
        {
            get { return PlatformTarget ?? string.Empty; }
        }

        private string PlatformTarget_Field;

        /// <summary>
        /// The platform the tool is run for, e.g. "Win32".
        /// </summary>
        public string PlatformTarget
        {
            get { return PlatformTarget_Field; }
            set { PlatformTarget_Field = value; }
        }

        /// <summary>
        /// The name shown for the tool in the build log.
        /// </summary>
        protected virtual string DisplayName
        {
            get { return ToolName; }
        }

        /// <summary>
        /// The items the tool runs over.
        /// </summary>
        protected abstract ITaskItem[] GetInputs();

        /// <summary>
        /// Lets a derived task supply its inputs in place of its own item list; null means none.
        /// </summary>
        protected virtual ITaskItem[] GetInputsOverride()
        {
            return null;
        }

        protected override string GenerateCommandLineCommands()
        {
            CommandLineBuilder builder = new CommandLineBuilder();
            foreach (ITaskItem input in GetInputs())
                builder.AppendFileNameIfNotNull(input);
            return builder.ToString();
        }

        public override bool Execute()
        {
            Log.LogMessage(MessageImportance.Normal, DisplayName);
            return base.Execute();
        }
    }
}
