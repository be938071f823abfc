/*
 * Resolves the folders and files the pattern module reads and writes, and keeps the list of extra
 * shared pattern roots in SharedPatterns.config under the user pattern folder. It is a lazily
 * created singleton. When reading, user paths take precedence over the plugin's internal folder,
 * and the user Patterns folder and a target file's folder are created on demand. Reading and
 * writing the config swallow every exception, so failures show only as a short list or a file that
 * was not written.
 */
#region System Usings

using System;
using System.Collections;
using System.IO;

#endregion

#region Elrevia Usings

using Elrevia.Together.OpenAPI3.Config;

#endregion

namespace Elrevia.Together.DesignPatterns.Gate
{
    internal class FolderGate
    {
        public static FolderGate GetInstance() 
        {
            // Created on the first call and returned on every later one.
            if(ourInstance == null) 
            {
                ourInstance = new FolderGate();
            }
            return ourInstance;
        }

        public String[] GetSharedPatternHome()
        {
            // Building the path also creates the user Patterns folder if it is missing.
            String filePath = GetPatternUserApplicationHome() + @"\SharedPatterns.config";
            if(!File.Exists(filePath))
            {
                return new String[0];
            }
            ArrayList paths = new ArrayList();
            StreamReader reader = null;
            try
            {
                reader = File.OpenText(filePath);
                while (true) {
                    String content = reader.ReadLine();
                    if(content == null) {
                        break;
                    }
                    // Lines are trimmed, and blank lines and lines starting with # are skipped;
                    // for example, "# note", "" and "  D:\Shared  " give just "D:\Shared".
                    content = content.Trim();
                    if(content.Length <= 0) {
                        continue;
                    }
                    if(content.StartsWith("#")) {
                        continue;
                    }
                    paths.Add(content);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                }
            }
            // An error while reading returns the paths collected so far.
            return (String[])paths.ToArray(typeof(String));
        }

        public void SetSharedPatternHome(String[] shared)
        {
            String filePath = GetPatternUserApplicationHome() + @"\SharedPatterns.config";
            ArrayList comments = new ArrayList();
            StreamReader reader = null;
            try
            {
                if(File.Exists(filePath))
                {
                    reader = File.OpenText(filePath);

                    ArrayList lines = new ArrayList();

                    while(true)
                    {
                        String line = reader.ReadLine();
                        if(line == null)
                        {
                            break;
                        }
                        line = line.Trim();

                        // Only the existing # lines are kept; path lines from the old file are
                        // dropped, so the file ends up holding exactly the given list.
                        if(line.Length > 0)
                        {
                            if(line.StartsWith("#"))
                            {
                                comments.Add(line);
                            }
                        }
                        else
                        {
                            lines.Add(line);
                        }
                    }
                }
                else
                {
                    // A new file starts with this explanatory header in place of existing
                    // comments.
                    comments.Add(@"#########################################");
                    comments.Add(@"#                                       #");
                    comments.Add(@"# Additional paths to patterns roots    #");
                    comments.Add(@"# Line separated list of folders        #");
                    comments.Add(@"# to patterns structure that contans    #");
                    comments.Add(@"# subfolders:                           #");
                    comments.Add(@"#   'templets' with design patterns     #");
                    comments.Add(@"#   'templates' with code patterns      #");
                    comments.Add(@"# and patterns tree:                    #");
                    comments.Add(@"#   ShortcutRegistry.xml                #");
                    comments.Add(@"#                                       #");
                    comments.Add(@"#                                       #");
                    comments.Add(@"#########################################");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                }
            }

            StreamWriter writer = null;
            try
            {
                // CreateText overwrites the file, writing the kept comments first and then one
                // path per line.
                writer = File.CreateText(filePath);
                for (int i = 0; i < comments.Count; i++)
                {
                    writer.WriteLine(comments[i] as String);
                }

                for (int i = 0; i < shared.Length; i++)
                {
                    writer.WriteLine(shared[i]);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if(writer != null)
                {
                    writer.Close();
                }
            }
        }

        public string GetPatternApplicationHome()
        {
            return PluginConfigAccess.getInstance().getDirectory(PluginConfigDirectory.PLUGIN_INTERNAL_DIR);
        }

        public string GetPatternUserApplicationHome ()
        {
            // Creates the folder as a side effect, so every method that builds a user path also
            // ensures that the folder exists.
            String res = PluginConfigAccess.getInstance().getDirectory(PluginConfigDirectory.PLUGIN_USER_DIR) + @"\Patterns";
            if(!Directory.Exists(res))
            {
                Directory.CreateDirectory(res);
            }
            return res;
        }

		public string GetUserFileToRead(string fileName)
        {
            // A user copy of the file overrides the default in the internal plugin folder;
            // otherwise the internal path is returned whether or not it exists.
            string userFile = GetPatternUserApplicationHome() + @"\" + fileName;
            if(File.Exists(userFile))
            {
                return userFile;
            }
            else
            {
                return GetPatternApplicationHome() + @"\" + fileName;
            }
        }

        public string GetDefaultFileToRead(string fileName)
        {
            // Always the internal plugin folder, ignoring any user copy.
            return GetPatternApplicationHome() + @"\" + fileName;
        }

        public string GetUserFileToWrite(string fileName)
        {
            string userFile = GetPatternUserApplicationHome() + @"\" + fileName;
            // The folder is the part before the last backslash, so a name with subfolders such as
            // "templets\a.xml" creates "...\Patterns\templets" before the path is returned.
            string dir = userFile.Substring(0, userFile.LastIndexOf("\\"));
            if(File.Exists(userFile) || Directory.Exists(dir))
            {
                return userFile;
            }
            else
            {
                Directory.CreateDirectory(dir);
                return userFile;
            }
        }

		public string GetVersion()
        {
            return "3.5";
        }

        private FolderGate()
        {
        }

        private static FolderGate ourInstance;
    }
}
