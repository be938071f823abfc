// Stands in for CommandLineTask of the maker's build-task library (Elrevia.Build.Tasks.Common): a ToolTask that
// reads the derived task's switch map (the file its static MetadataLocation names, beside the task's assembly),
// builds the tool's switches from the task's parameters, and names the [Output] items from the inputs.
namespace Elrevia.Build.Tasks.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using Microsoft.Build.Framework;
    using Microsoft.Build.Utilities;

    /// <summary>
    /// Base of the build tasks that run a command-line tool over a list of input files. The
    /// derived task names the tool, where it lives and which items are its inputs; the inputs
    /// are passed to the tool in the order GetInputs returns them, after the switches its map
    /// gives for the task's parameters.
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

        private XElement map;

        /// <summary>
        /// The switch map named by the task's static MetadataLocation, relative to the folder of
        /// the assembly that declares it.
        /// </summary>
        protected XElement Map
        {
            get
            {
                if (map == null)
                {
                    FieldInfo field = GetType().GetField("MetadataLocation", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                    if (field == null)
                        throw new InvalidOperationException(GetType().Name + " names no switch map (MetadataLocation)");
                    string path = Path.Combine(Path.GetDirectoryName(field.DeclaringType.Assembly.Location), (string)field.GetValue(null));
                    if (!File.Exists(path))
                        throw new FileNotFoundException("Switch map not found: " + path, path);
                    map = XElement.Load(path);
                }
                return map;
            }
        }

        private object Parameter(string name)
        {
            PropertyInfo property = GetType().GetProperty(name);
            if (property == null)
                throw new InvalidOperationException("The switch map names a parameter " + GetType().Name + " does not have: " + name);
            return property.GetValue(this, null);
        }

        private bool IsSet(string names, bool any)
        {
            if (string.IsNullOrEmpty(names))
                return !any;
            foreach (string name in names.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                if (true.Equals(Parameter(name)) == any)
                    return any;
            return !any;
        }

        protected override bool ValidateParameters()
        {
            try
            {
                foreach (XElement sw in Map.Elements("Switch"))
                {
                    string value = Parameter((string)sw.Attribute("Parameter")) as string;
                    if (!string.IsNullOrEmpty(value) && sw.Element("Value") != null && Choice(sw, value) == null)
                    {
                        Log.LogError("{0}: {1} is no value of {2}", DisplayName, value, (string)sw.Attribute("Parameter"));
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Log.LogError("{0}: {1}", DisplayName, e.Message);
                return false;
            }
            return base.ValidateParameters();
        }

        private static XElement Choice(XElement sw, string value)
        {
            foreach (XElement choice in sw.Elements("Value"))
                if ((string)choice.Attribute("Name") == value)
                    return choice;
            return null;
        }

        protected override string GenerateCommandLineCommands()
        {
            CommandLineBuilder builder = new CommandLineBuilder();
            foreach (XElement sw in Map.Elements("Switch"))
            {
                object value = Parameter((string)sw.Attribute("Parameter"));
                string name = (string)sw.Attribute("Switch");
                string separator = (string)sw.Attribute("Separator");
                if (value is bool)
                {
                    if ((bool)value)
                        builder.AppendSwitch(name);
                }
                else if (string.IsNullOrEmpty(value as string))
                    continue;
                else if (sw.Element("Value") != null)
                {
                    XElement choice = Choice(sw, (string)value);
                    if (choice != null)
                        builder.AppendSwitch((string)choice.Attribute("Switch"));
                }
                else if (separator != null)
                {
                    foreach (string part in ((string)value).Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries))
                        if (part.Trim().Length > 0)
                            builder.AppendSwitchIfNotNull(name, part.Trim());
                }
                else
                    builder.AppendSwitchIfNotNull(name, (string)value);
            }
            foreach (ITaskItem input in GetInputs())
                builder.AppendFileNameIfNotNull(input);
            return builder.ToString();
        }

        /// <summary>
        /// Sets each [Output] parameter the map names to the files the tool writes for the inputs.
        /// </summary>
        protected void SetOutputs()
        {
            Dictionary<string, List<ITaskItem>> outputs = new Dictionary<string, List<ITaskItem>>();
            foreach (XElement output in Map.Elements("Output"))
                outputs[(string)output.Attribute("Parameter")] = new List<ITaskItem>();
            foreach (ITaskItem input in GetInputs())
                foreach (XElement output in Map.Elements("Output"))
                {
                    if (!IsSet((string)output.Attribute("If"), false) || IsSet((string)output.Attribute("Unless"), true))
                        continue;
                    string file = Regex.Replace((string)output.Attribute("File"), @"%\((\w+)\)", m => input.GetMetadata(m.Groups[1].Value));
                    outputs[(string)output.Attribute("Parameter")].Add(new TaskItem(file));
                }
            foreach (KeyValuePair<string, List<ITaskItem>> output in outputs)
            {
                PropertyInfo property = GetType().GetProperty(output.Key);
                if (property == null)
                    throw new InvalidOperationException("The switch map names a parameter " + GetType().Name + " does not have: " + output.Key);
                property.SetValue(this, output.Value.ToArray(), null);
            }
        }

        public override bool Execute()
        {
            Log.LogMessage(MessageImportance.Normal, DisplayName);
            if (!base.Execute())
                return false;
            SetOutputs();
            return true;
        }
    }
}
