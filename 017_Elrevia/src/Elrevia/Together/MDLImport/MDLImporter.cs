/*
 * Imports a model by running the external mdlimport.exe, then brings the produced files into the
 * IDE project. RunMDLImport and RunMDXImport store the destination as the project folder and show
 * a wizard that is given this importer. On OK they include every file under the project's model
 * support folder and return the project file path; on cancel they return null. ExecuteImport and
 * ExecuteImportMDX run the tool hidden from plugins/mdlimport under the installation folder,
 * report a nonzero exit code, and then echo the log named by SetLogFileName to the IDE output.
 * ExecuteImport reruns the tool while it leaves an aliases.tmp file, adding the folders the user
 * picks in the Aliases dialog as -A options.
 */
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.InternalAPI.IDEInterop;
using VFS;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.OpenAPI3.Config;
using System;

namespace Elrevia.Together.MDLImport
{	  
    public class MDLImporter
    {   
        private const string MDLIMPORT_CONFIG_HELPSTRING = "Help.Topic.MdlImportConfig";
        /// <summary>
        /// Set by both Run methods before the wizard is shown; used to build the project file path
        /// and by GetRelativePath.
        /// </summary>
        private string myProjectFolder;
        /// <summary>
        /// Stays null until SetLogFileName is called; ShowLog then catches the resulting
        /// ArgumentNullException and shows nothing.
        /// </summary>
        private string myLogFileName;
        
        public MDLImporter()
        {
        }

        public string RunMDXImport(string projectFileName, string destinationFolder, string templateFilePath) 
        {
            string realModelSupportFolder = getRealModelSupportFolder(projectFileName, destinationFolder);
            myProjectFolder = destinationFolder;

            // The wizard gets this instance, so it sees the myProjectFolder value assigned just
            // above.
            MDXImportWizard wizard = new MDXImportWizard(projectFileName,this);
            if(wizard.ShowDialog(IdeService.Instance.MainIDEWindow)==DialogResult.OK)
            {
                return updateModelSupportFolderEx(projectFileName, realModelSupportFolder);
            }
            
            // A null result tells the caller the wizard was cancelled and the project was not
            // touched.
            return null;  
        }

        public string RunMDLImport(string projectFileName, string destinationFolder, string templateFilePath) 
        {
            string realModelSupportFolder = getRealModelSupportFolder(projectFileName, destinationFolder);
            myProjectFolder = destinationFolder;

            MDLImportWizard wizard = new MDLImportWizard(projectFileName,this);
            if(wizard.ShowDialog(IdeService.Instance.MainIDEWindow)==System.Windows.Forms.DialogResult.OK)
            {
                return updateModelSupportFolderEx(projectFileName, realModelSupportFolder);
            }
            
            return null;  
        }

        /// <summary>
        /// Finds the IDE project by the file name without extension, e.g. "C:\Work\Demo.csproj"
        /// gives "Demo", and joins that project's model support folder name onto the destination
        /// folder.
        /// </summary>
        private static string getRealModelSupportFolder(string projectFileName, string destinationFolder)
        {
            IIdeProject project = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.IdeGroup.GetProject(System.IO.Path.GetFileNameWithoutExtension(projectFileName));
            string folder = System.IO.Path.Combine(destinationFolder, project.ModelSupportFolderName);
            return folder;
        }

        /// <summary>
        /// If the tool left a "ModelSupport" folder in the project folder, it replaces the real
        /// model support folder with it, then includes every file found there. The real folder must
        /// already exist in that case, because Directory.Delete throws DirectoryNotFoundException
        /// otherwise.
        /// </summary>
        private string updateModelSupportFolder(string projectFileName, string folderRealModelSupport)
        {
            string projectFile = System.IO.Path.Combine(myProjectFolder, projectFileName);
            System.Collections.IList diagramFiles = new System.Collections.ArrayList();

            string importedFolder = System.IO.Path.Combine(myProjectFolder, "ModelSupport");
            if (System.IO.Directory.Exists(importedFolder))
            {
                System.IO.Directory.Delete(folderRealModelSupport, true);
                System.IO.Directory.Move(importedFolder, folderRealModelSupport);
            }

            diagramFiles = CollectFilesAfterImport(folderRealModelSupport, diagramFiles);
            updateProjectFile(projectFile, diagramFiles);
            return projectFile;
        }
                
        /// <summary>
        /// Adds project support, includes every file under the model support folder, then ends with
        /// an add, remove and add sequence, so AddProjectSupport is the last call made on the
        /// project.
        /// </summary>
        private string updateModelSupportFolderEx(string projectFileName, string folderRealModelSupport)
        {
            string projectFile = System.IO.Path.Combine(myProjectFolder, projectFileName);

            string projectName = System.IO.Path.GetFileNameWithoutExtension(projectFile);
            IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);

            Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.AddProjectSupport(project);

            includeProjectFolder(project, folderRealModelSupport);
             
            Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.AddProjectSupport(project);
            ProjectManagerAccess.Instance.RemoveProjectSupport(project, true);
            Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.AddProjectSupport(project);

            return projectFile;
        }

        /// <summary>
        /// Walks the folder depth-first, files before subfolders, including each file and reporting
        /// it to the IDE client. A folder that does not exist adds nothing. Each recursive call
        /// catches its own exceptions, so a failure inside a subfolder stops only that subfolder,
        /// and the parent then moves on to its next sibling.
        /// </summary>
        private void includeProjectFolder(IIdeProject project, string folderPath)
        {
            try
            {
                System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(folderPath);
                if (info.Exists)
                {
                    System.IO.FileInfo[] files = info.GetFiles();
                    foreach (System.IO.FileInfo file in files)
                    {
                        string fileName = file.FullName;
                        // A view settings file (.tvsconfig) stays out of the project, as everywhere else.
                        if (fileName.EndsWith(".tvsconfig", StringComparison.OrdinalIgnoreCase))
                            continue;
                        project.IncludeFile(fileName);
                        // The item is reported under the file name without its extension.
                        IdeClientService.Instance.ProjectItemAdded(null, project.Name, System.IO.Path.GetFileNameWithoutExtension(fileName), fileName);
                    }

                    System.IO.DirectoryInfo[] infos = info.GetDirectories();
                    foreach (System.IO.DirectoryInfo dir in infos)
                    {
                        string subFolderPath = dir.FullName;
                        includeProjectFolder(project, subFolderPath);
                    }
                }
            }
            catch
            {
            }
            
        }

        /// <summary>
        /// Runs process mdlimport.exe with the given parameters
        /// </summary>
        /// <param name="parameters">An IList with the parameters</param>  
        /// <returns>true if the process was ended successfully</returns>     
        public bool ExecuteImportMDX(System.Collections.IList parameters)
        {
            // Unlike ExecuteImport, this runs the tool once, with no alias dialog and no "-f"
            // handling.
            bool result = true;
            
            // Each entry gets a leading space and no quoting, e.g. ["-i", "a.mdl"] gives " -i
            // a.mdl", so entries that contain spaces must already be quoted.
            string param = "";
            for (int i = 0; i < parameters.Count; i++)
            {
                string dir = parameters[i] as string;
                param = param + " " + dir;
            }

            Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = GetMdlImportExecutable();
            proc.StartInfo.Arguments = param;
            proc.StartInfo.WorkingDirectory = GetMdlImportFolder();
            proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden; 
            proc.Start();
            proc.WaitForExit();
            
            // A nonzero exit shows the error and returns false, but the log is still echoed below.
            if (proc.ExitCode != 0)
            {
                ShowJavaError();
                result = false;
            }

            ShowLog();

            return result;
        }

        /// <summary>
        /// Runs process mdlimport.exe with the given parameters, asking for folder aliases when needed
        /// </summary>
        /// <param name="parameters">An IList with the parameters</param>  
        /// <returns>true if the process was ended successfully</returns>     
        public bool ExecuteImport(System.Collections.IList parameters)
        {
            bool result = true;
            string fileNameJavaArguments = null;
            // Arguments are built once here; each later pass of the loop below reruns the tool
            // with this string plus any -A options added so far.
            string param = "";
            for (int i = 0; i < parameters.Count; i++)
            {
                string dir = parameters[i] as string;
                param = param + " " + dir;

                // The entry after "-f" is a file name, so "-f" must not be the last entry. That
                // name is appended here and then blanked in the caller's list, so the next pass
                // appends only a space. E.g. ["-f", "\"C:\t\a.txt\"", "-o", "x"] gives " -f
                // \"C:\t\a.txt\"  -o x".
                if (dir.Equals("-f"))
                {
                    fileNameJavaArguments = parameters[i+1] as string;
                    param = param + " " + fileNameJavaArguments;
                    parameters[i + 1]="";

                    // Strips one character from each end when the name starts with a quote, e.g.
                    // "\"C:\t\a.txt\"" gives C:\t\a.txt, so File.Delete at the end gets a bare
                    // path. The name must not be empty, or indexing it throws.
                    if (fileNameJavaArguments[0].Equals('"') )
                    {
                        fileNameJavaArguments = fileNameJavaArguments.Substring(1,fileNameJavaArguments.Length - 2);
                    }
                }
            }
            
            bool shouldContinue = true;
                
            // Each pass starts a fresh process with the accumulated arguments. The loop ends on a
            // nonzero exit, on Cancel in the alias dialog, or when a run leaves no alias file.
            while (shouldContinue)
            {
                Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = GetMdlImportExecutable();
                proc.StartInfo.Arguments = param;
                proc.StartInfo.WorkingDirectory = GetMdlImportFolder();
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden; 
                proc.Start();
                proc.WaitForExit();

                if (proc.ExitCode != 0)
                {
                    ShowJavaError();
                    shouldContinue = false;
                    result = false;
                }
                else
                {
                    //if (folder alias dialog) show the dialog
                    if (File.Exists(GetAliasesFileName()))
                    {
                        // Each nonblank line becomes an alias with no path yet; the Aliases dialog
                        // reads only index 0.
                        ArrayList aliases = new System.Collections.ArrayList();
                        System.IO.StreamReader file = new System.IO.StreamReader(GetAliasesFileName());
                        string line = "";

                        do 
                        {
                            line = file.ReadLine();
                            if (line != null && line.Trim() != "")
                            {
                                aliases.Add(new object[] {line, null});
                            }
                        }
                        while (line != null);
                        Aliases alias = new Aliases(aliases);
                        {
                            // Cancel ends the loop without another run, and result stays true.
                            if (alias.ShowDialog() == DialogResult.Cancel)
                            {
                                shouldContinue = false;
                            }
                            else
                            {
                                // retriavie aliases
                                aliases = alias.GetAliases();
                                for (int i = 0; i < aliases.Count; i++)
                                {
                                    string key = (aliases[i] as object[])[0] as string;
                                    string path = (aliases[i] as object[])[1] as string;
                                    // Aliases left without a folder are skipped, so the next run
                                    // gets no option for them.
                                    if (path != null && path.Trim() != "")
                                    {
                                        // Drops a trailing backslash, e.g. "C:\Models\" gives
                                        // -A"Lib="C:\Models"", because under Windows argument
                                        // parsing a backslash right before a quote escapes that
                                        // quote. Options pile up over passes, so a key answered
                                        // twice is passed twice.
                                        if (path.EndsWith(@"\")) 
                                            path = path.Substring(0, (path.Length-1));
                                        param = param + " -A\"" + key + "=\"" + path + "\"\"";
                                    }
                                }
                            }
                        }
                        // The file is deleted after each read so the next pass's File.Exists check
                        // sees only what the new run wrote; without this the loop would never end.
                        file.Close();
                        File.Delete(GetAliasesFileName());
                    }
                    else
                    {
                        shouldContinue = false;
                    }
                }
            }
            
            // The "-f" file is deleted after the loop whatever the outcome; File.Delete does not
            // throw if it is already gone.
            if (fileNameJavaArguments != null)
            {
                File.Delete(fileNameJavaArguments);
            }
            ShowLog();
            return result;
        }

        /// <summary>
        /// Shows the message in a box and also writes the same text to the IDE output pane.
        /// </summary>
        private void ShowJavaError()
        {
            string text = ResManager.CallerResourceProvider().GetString("MDLImport.error.java.notrun.text");
            string caption = ResManager.CallerResourceProvider().GetString("MDLImport.error.java.notrun.caption");
            System.Windows.Forms.MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.IdeOutput.DefaultPane.OutputText(text);
        }

        /// <summary>
        /// Reads the whole log with the system default encoding, shows it in the output pane and
        /// makes the pane visible. The listed exceptions, including a null name, are swallowed so a
        /// missing log never fails the import; any other exception type still propagates.
        /// </summary>
        private void ShowLog()
        {
            try
            {
                System.IO.StreamReader file = new System.IO.StreamReader(myLogFileName, System.Text.Encoding.Default, false);
                string line = file.ReadToEnd();

                Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.IdeOutput.DefaultPane.OutputText(line, true);
                Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.IdeOutput.Visible = true;                         
            }
            catch (ArgumentNullException argnullex) { argnullex = argnullex; }
            catch (ArgumentException argex) { argex = argex; }
            catch (FileNotFoundException fnfex) { fnfex = fnfex; }
            catch (DirectoryNotFoundException direx) { direx = direx; }
            catch (IOException ioex) { ioex = ioex; }
            catch (OutOfMemoryException outmemex) { outmemex = outmemex; }
        }

        /// <summary>
        /// E.g. an installation folder of "C:\App" gives "C:\App\plugins\mdlimport", which is also
        /// the tool's working directory.
        /// </summary>
        public static string GetMdlImportFolder()
        {
            string installationFolder = PluginConfigAccess.getInstance().GetInstallationDirectory();

            string programFolder = System.IO.Path.Combine(System.IO.Path.Combine(installationFolder, "plugins"), "mdlimport");
            return programFolder;
        }
        
        public static string GetMdlImportExecutable()
        {
            string installationFolder = PluginConfigAccess.getInstance().GetInstallationDirectory();

            string mdlImportFileName = System.IO.Path.Combine(GetMdlImportFolder(), "mdlimport.exe");
            return mdlImportFileName;
        }

        /// <summary>
        /// The tool writes this file when it needs folder aliases; ExecuteImport reads it line by
        /// line, then deletes it.
        /// </summary>
        public static string GetAliasesFileName()
        {
            string installationFolder=PluginConfigAccess.getInstance().GetInstallationDirectory();

            string aliasesFileName=System.IO.Path.Combine(GetMdlImportFolder(), "aliases.tmp");        
            return aliasesFileName;
        }

        /// <summary>
        /// Sits beside the executable, like the aliases file.
        /// </summary>
        public static string GetProgressFileName()
        {
            string installationFolder=PluginConfigAccess.getInstance().GetInstallationDirectory();

            string progressFileName=System.IO.Path.Combine(GetMdlImportFolder(), "progress.tmp");        
            return progressFileName;
        }
        
        /// <summary>
        /// Appends full file paths depth-first, files before subfolders, to the given list and
        /// returns that same list; a folder that does not exist leaves it unchanged.
        /// </summary>
        private System.Collections.IList CollectFilesAfterImport(string folder, System.Collections.IList list)
        {
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(folder);
            if (dir.Exists == true)
            {
                System.IO.FileInfo[] files = dir.GetFiles();
                for (int i=0; i < files.Length; i++)
                {
                     list.Add(files[i].FullName);
                }

                System.IO.DirectoryInfo[] infos = dir.GetDirectories();
                for (int i=0; i < infos.Length; i++)
                {
                    list = CollectFilesAfterImport(infos[i].FullName, list);
                }
            }
            return list;
        }

        /// <summary>
        /// For each file, includes its parent folder and then the file, skipping anything the
        /// project already contains and reporting each new item. It then asks the model, when one
        /// is available, to pick up the external changes.
        /// </summary>
        private void updateProjectFile(string projectFile, System.Collections.IList diagramFiles)
        {
            //add diagram files to the project
            string projectName = System.IO.Path.GetFileNameWithoutExtension(projectFile);
            IIdeProject project = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.IdeGroup.GetProject(projectName);
            for (int i=0; i<diagramFiles.Count; i++)
            {
                string diagFile = diagramFiles[i] as string;

                string folderName = System.IO.Path.GetDirectoryName(diagFile);
                if (!project.Contains(folderName))
                {
                    project.IncludeFolder(folderName);
                    IdeClientService.Instance.ProjectItemAdded(null, projectName, System.IO.Path.GetFileNameWithoutExtension(folderName), folderName);
                }
                
                if (!project.Contains(diagFile))
                {
                    project.IncludeFile(diagFile);
                    IdeClientService.Instance.ProjectItemAdded(null, projectName, System.IO.Path.GetFileNameWithoutExtension(diagFile), diagFile);
                }
            }

            Elrevia.Together.OpenAPI3.Model.Elements.Model model = ModelAccess.getInstance();
            if (model != null)
            {
                model.synchronizeExternalChanges();
            }
        }

        /// <summary>
        /// Returns null for a null path or for a path outside myProjectFolder; otherwise it removes
        /// the folder prefix, counting a trailing separator.
        /// </summary>
        private string GetRelativePath(string fullPath)
        {
            if (fullPath == null)
            {
                return null;
            }

            //Ex
            //fullPath=C:\Temp\myProject\component.cs
            //myProjectFolder=C:\Temp\myProject\
            //relative path=component.cs
            
            if (!IsPathUnderOf(myProjectFolder, fullPath))
            {
                return null;
            }

            string destFolder = GetCanonicalDirectoryName(myProjectFolder);
            return fullPath.Remove(0, destFolder.Length);
        }

        /// <summary>
        /// A plain case-insensitive string-prefix test with no path normalization, e.g. root
        /// "C:\Temp" and "c:\temp\a.cs" gives true.
        /// </summary>
        private bool IsPathUnderOf(string rootPath, string verifingPath)
        {
            if (verifingPath.Length < rootPath.Length)
            {
                return false;
            }
            string verifingRoot = verifingPath.Substring(0, rootPath.Length);
            return rootPath.ToLower().Equals(verifingRoot.ToLower());
        }

        /// <summary>
        /// Adds one separator only when it is missing, e.g. "C:\Temp" gives "C:\Temp\" while
        /// "C:\Temp\" stays as is.
        /// </summary>
        private string GetCanonicalDirectoryName(string directoryName)
        {
            string separator = new string(Path.DirectorySeparatorChar, 1);
            if (directoryName.EndsWith(separator))
            {
                return directoryName;
            }
            return (directoryName + separator);
        }

        /// <summary>
        /// Must be called before ExecuteImport or ExecuteImportMDX for their log to reach the
        /// output pane.
        /// </summary>
        public void SetLogFileName(string name)
        {
            myLogFileName = name;
        }

        /// <summary>
        /// Get the log file name
        /// </summary>
        /// <returns>A string containing the log file name </returns>
        public string GetLogFileName()
        {
            return myLogFileName;
        }

        /// <summary>
        /// Returns the project folder
        /// </summary>
        /// <returns>A string with the full path name of the project folder</returns>
        public string GetProjectFolder()
        {
            return myProjectFolder;
        }
    }
}
