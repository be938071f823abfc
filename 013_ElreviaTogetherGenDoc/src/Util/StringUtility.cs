using System.IO;
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.GenDoc.Util
{
    public class StringUtility
    {
        private const String relPrefix = "../";

        /// <summary>
        /// Adds one "../" for each "/" in fromFileName after one leading slash is removed. For
        /// example "a/b/x.html" gives "../../". The target then gets forward slashes and the
        /// device-name and angle-bracket cleanup.
        /// </summary>
        public static String getRelativePath(String toFileName, String fromFileName)
        {
            if (toFileName == null) return null;

            if (toFileName.StartsWith("/"))
            {
                toFileName = toFileName.Substring(1);
            }

            if (fromFileName != null && fromFileName.StartsWith("/"))
            {
                fromFileName = fromFileName.Substring(1);
            }

            String prefix = "";

            if (fromFileName != null)
            {
                int lvl = -1;
                int isplash = 0;
                do
                {
                    // IndexOf returns -1 once no slash remains, so isplash becomes 0 and the loop
                    // ends. lvl therefore equals the number of slashes.
                    isplash = fromFileName.IndexOf("/", isplash) + 1;
                    lvl++;
                } while (isplash > 0);

                for (int i = 0; i < lvl; i++)
                {
                    prefix += relPrefix;
                }
            }

            prefix += processBackSlashes(toFileName);

            prefix = processExtraSymbols(prefix);

            return prefix;
        }

        /**
         * Method <code>getRelativeFilePrefix</code> is intended to return from specified url to url of the root of the model.
         * <P><b>Example:</b> if source is com/example/Checker.html then result will be ../../
         * @param fromFileName - source path;
         * @return path to model root.
         */
        public static String getRelativeFilePrefix(String fromFileName)
        {
            if (fromFileName == null) return null;

            String prefix = "";

            int lvl = -1;
            int isplash = 0;

            do
            {
                isplash = fromFileName.IndexOf("/", isplash) + 1;
                lvl++;
            } while (isplash > 0);

            for (int i = 0; i < lvl; i++)
            {
                prefix += relPrefix;
            }

            return prefix;
        }

        public static String processBackSlashes(String source)
        {
            if (source == null) return "";

            return source.Replace("\\", "/");
        }

        public static String processExtraSymbols(String source)
        {
            if (source == null) return "";

            String test = source.ToLower();

            // File names starting with Windows reserved device names such as "con1." or "prn."
            // cannot be created, so an underscore is prefixed. Only a single leading "../" is
            // checked for the second form.
            if (test.StartsWith("aux.") || test.StartsWith("com1.") || test.StartsWith("com2.")
                || test.StartsWith("com3.") || test.StartsWith("com4.") || test.StartsWith("com5.")
                || test.StartsWith("com6.") || test.StartsWith("com7.") || test.StartsWith("com8.")
                || test.StartsWith("com9.") || test.StartsWith("prn.") || test.StartsWith("lpt1.")
                || test.StartsWith("lpt2.") || test.StartsWith("lpt3.") || test.StartsWith("lpt4.")
                || test.StartsWith("lpt5.") || test.StartsWith("lpt6.") || test.StartsWith("lpt7.")
                || test.StartsWith("lpt8.") || test.StartsWith("lpt9."))
            {
                source = "_" + source;
            } else
            if (test.StartsWith("../aux.") || test.StartsWith("../com1.") || test.StartsWith("../com2.")
                || test.StartsWith("../com3.") || test.StartsWith("../com4.") || test.StartsWith("../com5.")
                || test.StartsWith("../com6.") || test.StartsWith("../com7.") || test.StartsWith("../com8.")
                || test.StartsWith("../com9.") || test.StartsWith("../prn.") || test.StartsWith("../lpt1.")
                || test.StartsWith("../lpt2.") || test.StartsWith("../lpt3.") || test.StartsWith("../lpt4.")
                || test.StartsWith("../lpt5.") || test.StartsWith("../lpt6.") || test.StartsWith("../lpt7.")
                || test.StartsWith("../lpt8.") || test.StartsWith("../lpt9."))
            {
                source = "../_" + source.Substring(3);
            }

            // Angle brackets from generic names are not allowed in Windows file names.
            String result = source.Replace("<", "_").Replace(">", "_");
            
            return result;
        }

        /// <summary>
        /// Converts a dotted package name to a folder path with one leading separator,
        /// for example "a.b" gives "\\a\\b" on Windows. Null gives the empty string, which is the root.
        /// </summary>
        public static String processPackageName(String packageName)
        {
            if (packageName == null) return "";

            string separator = Path.DirectorySeparatorChar.ToString();
            if (packageName.StartsWith(separator))
            {
                return packageName.Replace(".", separator);
            }

            return separator + packageName.Replace(".", separator);
        }

        /// <summary>
        /// Missing or empty resources come back as "!key!", so the gap shows up in the output
        /// instead of as an empty string.
        /// </summary>
        private static String getStringFromResource(String key)
        {
            String result = ResourcesAccess.ResManager.CallerResourceProvider().GetString(key);

            if ((result != null) && (result.Length > 0))
            {
                return result;
            }

            return "!" + key + "!";
        }

        /**
         * Method <code>getString</code> returns the resource string for the specified key.
         * @param key - resource key;
         * @return resource string by specified key.
         */
        public static String getString(String key)
        {
            return getStringFromResource(key);
        }

        /**
         * Method <code>getFormattedString</code> formats the resource string for the given key
         * using the given argument; a null argument is formatted as an empty string.
         * @param key - resource key;
         * @param arg - format argument;
         * @return formatted resource string by specified key and argument.
         */
        public static String getFormattedString(String key, Object arg)
        {
            String result = getStringFromResource(key);

            if (arg == null)
            {
                arg = "";
            }

            return string.Format(result, arg);
        }
    }
}
