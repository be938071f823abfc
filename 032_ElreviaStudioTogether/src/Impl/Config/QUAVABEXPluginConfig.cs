/*
 * Resolves the plugin's working folders from the IDE's tool services. getDirectory maps each
 * PluginConfigDirectory kind to a path. Some paths are built by calling itself: the configuration
 * and module folders sit under the plugin folder, and the model folder sits under the common-files
 * folder. The GenDoc, Patterns and QA template subfolders go through GetLocaleDirectory, so a copy
 * for the IDE's UI language is used when one exists. A single trailing backslash is trimmed from
 * every result, and kinds the switch does not list give null.
 */
using System;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3.Config;
using System.IO;

namespace Elrevia.Studio.Together.Impl.Config
{
    public class QUAVABEXPluginConfig : IPluginConfig
    {
        /// <summary>
        /// Subfolder names appended with a backslash; Config and Modules go under the installation
        /// folder, TgModel under the common-files folder, and GenDoc, Patterns and QA under the IDE
        /// template folder before the language lookup.
        /// </summary>
        private const string CONFIG_FOLDER = "Config";
        private const string MODEL_FOLDER = "TgModel";
        private const string MODULES_FOLDER = "Modules";
        private const string PATTERNS_FOLDER = "Patterns";
        private const string QA_FOLDER = "QA";
        private const string GENDOC_FOLDER = "GenDoc";

        #region IPluginConfig Members
        /// <summary>
        /// Maps one directory kind to a path, or null for kinds not handled below; results never
        /// end in a backslash.
        /// </summary>
        public string getDirectory(PluginConfigDirectory enKind)
        {
            string szDirectory = null;
                        
            switch (enKind)
            {
                case PluginConfigDirectory.ConfigurationDir:
                    // Calls back into PluginDir, so the configuration folder follows the
                    // installation folder, e.g. C:\X\bin gives C:\X\bin\Config.
                    szDirectory = getDirectory(PluginConfigDirectory.PluginDir) + "\\" + CONFIG_FOLDER;
                    break;
                case PluginConfigDirectory.PluginDir:
                    szDirectory = GetInstallationDirectory();
                    break;
                case PluginConfigDirectory.TransformationModelDir:
                    {
                        // The null check matters because concatenating onto null would give a bare
                        // "\TgModel" instead of leaving the result null.
                        string szModLog = getDirectory(PluginConfigDirectory.CommonFilesDir);
                        if (szModLog != null)
                        {
                            szDirectory = szModLog + "\\" + MODEL_FOLDER;
                        }
                    }
                    break;
                case PluginConfigDirectory.ModuleDir:
                    szDirectory = getDirectory(PluginConfigDirectory.PluginDir) + "\\" + MODULES_FOLDER;
                    break;
                case PluginConfigDirectory.GenDocDir:
                    // The template path is built first and then handed to the language lookup,
                    // which returns it unchanged when no language folder exists.
                    szDirectory = GetLocaleDirectory(getTemplateDirectory() + @"\" + GENDOC_FOLDER);
                    break;
                case PluginConfigDirectory.PatternsDir:
                    szDirectory = GetLocaleDirectory(getTemplateDirectory() + @"\" + PATTERNS_FOLDER);
                    break;
                case PluginConfigDirectory.QADir:
                    szDirectory = GetLocaleDirectory(getTemplateDirectory() + @"\" + QA_FOLDER);
                    break;
                case PluginConfigDirectory.UserDataDirectory:
                    szDirectory = getUserDataDirectory();
                    break;
            }
            
            // GetLocaleDirectory can return a path ending in a backslash, e.g. C:\T\Patterns\de\,
            // which becomes C:\T\Patterns\de here; only one trailing backslash is removed.
            if ((szDirectory != null) && (szDirectory.EndsWith(@"\")))
                szDirectory = szDirectory.Substring(0, szDirectory.Length - 1);

            return szDirectory;
        }
        #endregion

        public string GetInstallationDirectory()
        {
            return ElreviaIDE.OTAService.BinDirectory;
        }

        public string GetApplicationUserDirectory()
        {
            return getUserDataDirectory();
        }

        private static string getTemplateDirectory()
        {
            return ElreviaIDE.OTAService.TemplateDirectory;
        }

        public static string getUserDataDirectory()
        {
            return ElreviaIDE.OTAService.ApplicationDataDirectory;
        }

        public static string getIDEPrefeedUILanguages()
        {
            return ElreviaIDE.OTAService.IDEPreferredUILanguages;
        }

        /// <summary>
        /// Looking for most specific existing directory from current IDE UI language to more common 
        /// ones, ending default one.
        /// </summary>
        /// <param name="Directory">Defult directory</param>
        /// <returns>Most specific existing directory, or the default one</returns>
        private string GetLocaleDirectory(string Directory)
        {
            // The IDE reports its preferred UI languages as one comma-separated string; each token
            // is tried as a folder name, in order.
            string[] languages = getIDEPrefeedUILanguages().Split(',');

            string currentDir = Directory;
            string postfix = "";

            // Each pass tries every language at the current level and then moves up one folder,
            // keeping the part it left in postfix. For C:\T\Patterns with languages "de,en" it
            // tries C:\T\Patterns\de\, then C:\T\Patterns\en\, then C:\T\de\Patterns\, then
            // C:\T\en\Patterns\, and so on upward.
            while (currentDir != "")
            {
                foreach (string lang in languages)
                {
                    string fullDir = currentDir + @"\" + lang + @"\" + postfix;
                    if (System.IO.Directory.Exists(fullDir))
                        return fullDir;
                }

                string oldDir = currentDir;
                currentDir = System.IO.Path.GetDirectoryName(oldDir);
                // Stops once moving up no longer changes the path, so the climb ends above the
                // root.
                if (currentDir == oldDir)
                    break;
                // Adds the folder just left in front of the remainder, e.g. leaving C:\T\Patterns
                // makes postfix "Patterns\".
                postfix = System.IO.Path.GetFileName(oldDir) + @"\" + postfix;
            }

            // No language-specific folder exists at any level, so the caller's default path is
            // used as given.
            return Directory;
        }
    }
}
