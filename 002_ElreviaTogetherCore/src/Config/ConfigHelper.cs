/*
 * Static helpers for the core module: formatter flags and confirmation dialogs read from the
 * "Formatter" named config, the calling assembly's file version, data and install directories,
 * reading and writing of quoted values in text, a number suffix formatter, resource string lookups
 * with fallbacks, message boxes, and fixed feature switches. Most lookups catch every exception
 * and return a default instead.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Together.Core.Config
{
    public class ConfigHelper
    {
        internal static string REG_KEY_NAME = "Software\\ZalveTor\\ModelingConfig";
        public const string FORMATTER_ENABLED = "Formatter.Enabled";
        public const string FORMAT_CONFIRMATION = "Formatter.Confirmation";

        /// <summary>
        /// Returns false if the config, its item, or a boolean value cannot be read, so the
        /// formatter counts as disabled on any failure. The initial true is always overwritten or
        /// abandoned.
        /// </summary>
        public static bool formatterEnabled()
        {
            try
            {
                bool value = true;
                IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
                value = (bool)config.Items[FORMATTER_ENABLED].Value;
                if (value)
                    return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Skips the dialog only when the confirmation item reads as false; if reading it fails,
        /// the dialog is shown.
        /// </summary>
        public static bool confirm(String fileName)
        {
            try
            {
                IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
                bool format_confirmation = (bool)config.Items[FORMAT_CONFIRMATION].Value;
                if (!format_confirmation)
                    return true;
            }
            catch { }
            UI.ConfirmDialog dialog = new UI.ConfirmDialog();
            return dialog.Confirm(fileName);
        }

        public static bool confirmSelection(String fileName)
        {
            try
            {
                IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetNamedConfig("Formatter");
                bool format_confirmation = (bool)config.Items[FORMAT_CONFIRMATION].Value;
                if (!format_confirmation)
                    return true;
            }
            catch { }
            UI.ConfirmDialog dialog = new UI.ConfirmDialog();
            return dialog.ConfirmSelection(fileName);
        }

        /// <summary>
        /// GetCallingAssembly reports the version of whichever assembly called this method; without
        /// the attribute the result is an empty string.
        /// </summary>
        internal static string GetFileVersion()
        {
            //get the "FileVersion" attibute from AssemblyInfo.cs (in release directory)
            object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            string version = "";
			if(attributes.Length > 0)
			{
				version = ( attributes[0] as AssemblyFileVersionAttribute ).Version; 
            }
            return version;
        }

        internal static string GetUserDataDir()
        {
            return ElreviaIDE.OTAService.ApplicationDataDirectory;
        }

        internal static string GetInstConfigDir()
        {
            return System.IO.Path.Combine(ElreviaIDE.OTAService.BinDirectory, "Config");
        }

        /// <summary>
        /// Reads the first quoted value after paramName. For example, text Name="abc" with
        /// paramName "Name" gives paramPosition 0, valueBegin 5 and valueEnd 9, so Substring(6, 3)
        /// returns "abc". A missing name makes IndexOf throw on start index -1, and the catch then
        /// returns defaultValue.
        /// </summary>
        internal static string getParam(String text, String paramName, String defaultValue)
        {
            String value = defaultValue;
            try
            {
                int paramPosition = text.IndexOf(paramName);
                int valueBegin = text.IndexOf("\"", paramPosition);
                int valueEnd = text.IndexOf("\"", valueBegin + 1);
                if ((paramPosition == -1) || (valueBegin == -1) || (valueEnd == -1))
                    return value;
                value = text.Substring(valueBegin + 1, valueEnd - valueBegin - 1);
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Replaces the quoted value that follows the word "Value" after paramName's first quote.
        /// For Name="x" Value="1" with value "2", the quotes at 15 and 17 give Name="x" Value="2".
        /// On any miss or exception, the text is returned unchanged.
        /// </summary>
        internal static String setParam(String text, String paramName, String value)
        {
            String result = text;
            try
            {
                int paramPosition = text.IndexOf(paramName);
                int valueBegin = text.IndexOf("\"", paramPosition);
                int valuePosition = text.IndexOf("Value", valueBegin);
                int valueBeginQuote = text.IndexOf("\"", valuePosition);
                int valueEndQuote = text.IndexOf("\"", valueBeginQuote + 1);

                if ((paramPosition != -1) &&
                   (valueBegin != -1) &&
                   (valuePosition != -1) &&
                   (valueBeginQuote != -1) &&
                   (valueEndQuote != -1))
                    result = text.Substring(0, valueBeginQuote + 1) + value + text.Substring(valueEndQuote);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Builds a three-digit suffix: 7 becomes "_007", 42 becomes "_042" and 123 becomes "_123",
        /// while 0 or a negative number gives "". Numbers under 10 get both zero prefixes.
        /// </summary>
        internal static String parse(int i)
        {
            if (i <= 0)
                return "";
            String s = "" + i;
            if (i < 10)
                s = "0" + s;
            if (i < 100)
                s = "0" + s;
            return "_" + s;
        }

        internal static void callMessageBox(String message, String caption)
        {
            MessageBox.Show(message, caption);
        }

        internal static System.Windows.Forms.DialogResult callMessageBox(String message, String caption, System.Windows.Forms.MessageBoxButtons buttons)
        {
            return MessageBox.Show(message, caption, buttons);
        }

        /// <summary>
        /// The key doubles as the fallback text when the resource lookup throws.
        /// </summary>
        internal static String getString(String key)
        {
            return getString(key, key);
        }

        internal static String getString(String key, String defaultValue)
        {
            String string_value = defaultValue;
            try
            {
                string_value = ResourcesAccess.ResManager.CallerResourceProvider().GetString(key);
            }
            catch
            {
            }
            return string_value;
        }

        /// <summary>
        /// If formatting throws, for example on a bad placeholder, the key and the parameter are
        /// joined with one space.
        /// </summary>
        internal static String getFormatString(String key, String param)
        {
            String s = null;
            try
            {
                s = string.Format(ConfigHelper.getString(key, key), param);
            }
            catch
            {
                s = key + " " + param;
            }
            return s;
        }

        internal static String getFormatString(String key, String param1, String param2)
        {
            String s = null;
            try
            {
                s = string.Format(ConfigHelper.getString(key, key), param1, param2);
            }
            catch
            {
                // In this fallback the two parameters are joined with no separator between them.
                s = key + " " + param1 + param2;
            }
            return s;
        }

        internal static void debugMessageBox(String message, String caption)
        {
        }

        /// <summary>
        /// These switches return fixed values and read no configuration.
        /// </summary>
        internal static bool disableMerge() { return false; }

        internal static bool alwaysMerge() { return false; }

        internal static bool removeProperties() { return true; }

        internal static bool handleEditorProperties() { return true; }

        internal static bool getPropertiesList() { return false; }

        internal static string usedVar() { return "0"; }
    }
}
