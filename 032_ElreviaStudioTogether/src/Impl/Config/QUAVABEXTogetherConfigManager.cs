/*
 * Finds, migrates and creates the layered designer configurations. The default config and named
 * configs live in the user data folder and are seeded from the installation's Config folder. The
 * solution config sits beside the solution file, project configs beside each project, and diagram
 * configs beside each diagram file. A missing layer is created over the next broader one: diagram
 * over project, project over solution, solution over default. Before creating it, the code first
 * tries to convert an older-format file. Solution migration fills m_ProjectFolderSupportMap, which
 * project migration later reads and clears one entry at a time.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using System.IO;
using Elrevia.Together.InternalAPI.Diagnostics;
using System.Xml;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.Together.Impl.Config
{
    public class QUAVABEXTogetherConfigManager : ITogetherConfigManager
    {
        /// <summary>
        /// .tvsconfig names every file this class builds; .prjconfig is looked for only when
        /// migrating, while .config names both the old solution and diagram files and the named
        /// configs in the user folder.
        /// </summary>
        private const string CONFIG_FILE_EXTENSION = ".tvsconfig";
        private const string OLD_CONFIG_FILE_EXTENSION = ".config";
        private const string OLD_PROJECT_CONFIG_FILE_EXTENSION = ".prjconfig";
        /// <summary>
        /// Root element an old solution .config must have before it is migrated; a file with that
        /// name but another root is left alone.
        /// </summary>
        private const string XmlRootNodeName = "TgConfig";

        /// <summary>
        /// Path of the user's default config, cached on the first GetDefaultConfig call.
        /// </summary>
        private string m_DefaultConfigFileName;
        /// <summary>
        /// Project name to support-folder value, taken from
        /// General.ModelSupportRootFolder.&lt;project&gt; items during solution migration;
        /// HandleOldProjectConfig removes each entry as it uses it.
        /// </summary>
        private Dictionary<string, string> m_ProjectFolderSupportMap = new Dictionary<string, string>();
        /// <summary>
        /// Base name of a named config to its full path in the user data folder; entries are added
        /// once and never removed.
        /// </summary>
        private Dictionary<string, string> m_namedConfigs = new Dictionary<string, string>();

        /// <summary>
        /// Returns the default config, or null after logging if any step throws, such as copying a
        /// missing seed file.
        /// </summary>
        public IDesignerConfig GetDefaultConfig()
        {
            try
            {
                // The path is cached before the copy, so a copy that throws is not tried again on
                // later calls; those calls go straight to the lookup.
                if (m_DefaultConfigFileName == null)
                {
                    string movableDir = PluginConfigAccess.getInstance().GetApplicationUserDirectory();
                    m_DefaultConfigFileName = Path.Combine(movableDir, "TgNet.config");

                    // First use per user: the installation's Config\TgNet.config is copied into
                    // the user data folder, and that copy is what gets edited from then on.
                    if (!File.Exists(m_DefaultConfigFileName))
                    {
                        string installDir = ElreviaIDE.OTAService.BinDirectory;
                        string initConfigFile = Path.Combine(Path.Combine(installDir, "Config"), "TgNet.config");
                        File.Copy(initConfigFile, m_DefaultConfigFileName);
                    }
                }

                IDesignerConfig defaultConfig = DesignerConfigManagerAccess.Instance.GetConfig(m_DefaultConfigFileName);

                // The manager returns null when it has no config for the file yet, so one named
                // "default" is created with no base config beneath it.
                if (defaultConfig == null)
                {
                    defaultConfig = DesignerConfigManagerAccess.Instance.CreateConfig(m_DefaultConfigFileName,
                                                                                      null, "default");
                }

                return defaultConfig;
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e);
                return null;
            }
        }

        /// <summary>
        /// Works like GetDefaultConfig but for fileName plus ".config", e.g. "Sample" resolves to
        /// &lt;user data&gt;\Sample.config, seeded from &lt;bin&gt;\Config\Sample.config; a newly
        /// created config is named after fileName. The result is null after logging if a step
        /// throws.
        /// </summary>
        public IDesignerConfig GetNamedConfig(string fileName)
        {
            string name = fileName + OLD_CONFIG_FILE_EXTENSION;
            string configFileName = null;

            try
            {
                m_namedConfigs.TryGetValue(fileName, out configFileName);

                if (configFileName == null)
                {
                    string movableDir = PluginConfigAccess.getInstance().GetApplicationUserDirectory();
                    configFileName = Path.Combine(movableDir, name);
                    // The entry is added before the copy, so if the copy throws, later calls find
                    // the entry and skip straight to the lookup.
                    m_namedConfigs.Add(fileName, configFileName);

                    if (!File.Exists(configFileName))
                    {
                        string installDir = ElreviaIDE.OTAService.BinDirectory;
                        string initConfigFile = Path.Combine(Path.Combine(installDir, "Config"), name);
                        File.Copy(initConfigFile, configFileName);
                    }
                }

                IDesignerConfig namedConfig = DesignerConfigManagerAccess.Instance.GetConfig(configFileName);

                if (namedConfig == null)
                {
                    namedConfig = DesignerConfigManagerAccess.Instance.CreateConfig(configFileName,
                                                                                      null, fileName);
                }

                return namedConfig;
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e);
                return null;
            }
        }

        /// <summary>
        /// Returns null when the IDE reports no solution path or a step throws. Otherwise it tries
        /// the _prjgroup config, then migrates the old solution file and looks again. If there is
        /// still none, it creates a "solution" config over the default config.
        /// </summary>
        public IDesignerConfig GetConfigForSolution()
        {
            IDesignerConfig solutionConfig = null;

            try
            {
                string sPath = IdeService.Instance.GetSolutionPath();
                if (sPath != null)
                {
                    string solutionConfigFile = GetConfigFileForSolution();
                    solutionConfig = DesignerConfigManagerAccess.Instance.GetConfig(solutionConfigFile);

                    if (solutionConfig == null)
                    {
                        try
                        {
                            // Migration may rename the old file to the new name, so the lookup is
                            // repeated. Its own catch lets the creation below still run if
                            // migration fails.
                            HandleOldSolutionAndProjectConfigs();
                            solutionConfig = DesignerConfigManagerAccess.Instance.GetConfig(solutionConfigFile);
                        }
                        catch (Exception e)
                        {
                            GlobalLog.Instance.TraceException("Config", this, e, "OLD CONFIG CONVERSION for solution is INCORRECT");
                        }

                        if (solutionConfig == null)
                        {
                            solutionConfig = DesignerConfigManagerAccess.Instance.CreateConfig(solutionConfigFile,
                                                                                              GetDefaultConfig(), "solution");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e, "CONFIG for solution is INCORRECT");
            }
            return solutionConfig;
        }

        /// <summary>
        /// Builds &lt;solution folder&gt;\&lt;solution name&gt;_prjgroup.tvsconfig, e.g.
        /// C:\W\App.sln gives C:\W\App_prjgroup.tvsconfig; null for a null or empty solution path
        /// or on exception.
        /// </summary>
        public string GetConfigFileForSolution()
        {
            string solutionConfigFile = null;
            try
            {
                string sPath = IdeService.Instance.GetSolutionPath();
                if (sPath != null && sPath != string.Empty)
                {
                    string sDirectory = Path.GetDirectoryName(sPath);
                    string sName = Path.GetFileNameWithoutExtension(sPath);
                    solutionConfigFile = Path.Combine(sDirectory, sName) + "_prjgroup" + CONFIG_FILE_EXTENSION;
                }
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e, "CONFIG for solution is INCORRECT");
            }

            return solutionConfigFile;
        }

        public string GetConfigFileForDiagram(string diagramUin)
        {
            // Looks up the diagram's model element by its uin; null is returned when none is found
            // or it is not a ReferenceCollection.
            ReferenceCollection DiagramCollection = ModelAccess.getInstance().findElement(diagramUin) as ReferenceCollection;
            if (DiagramCollection != null)
            {
                string szDiagramFile = DiagramCollection.getPropertyValue("$file");
                return GetConfigFileForDiagramFile(szDiagramFile);
            }
            return null;
        }

        /// <summary>
        /// Derives the file name from the diagram file path alone, with no model lookup and no
        /// check that either file exists.
        /// </summary>
        public string GetConfigFileForDiagramFile(string diagramFileName)
        {
            string sDirDiag = Path.GetDirectoryName(diagramFileName);
            string sNameDiag = Path.GetFileNameWithoutExtension(diagramFileName);
            // For D:\M\Main.txvpck this gives D:\M\Main_diagram.tvsconfig. The extension is
            // appended, so dots in the base name are kept.
            string diagramConfigFile = Path.Combine(sDirDiag, sNameDiag) + "_diagram" + CONFIG_FILE_EXTENSION;
            return diagramConfigFile;
        }

        /// <summary>
        /// Falls back to the solution config when the name matches no project or gives no config
        /// path. Null is returned after logging if anything throws.
        /// </summary>
        public IDesignerConfig GetConfigForProject(string projectName)
        {
            IDesignerConfig projectConfig = null;

            try
            {
                IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);
                if (project == null)
                {
                    projectConfig = GetConfigForSolution();
                }
                else
                {
                    string projectConfigFile = GetConfigFileForProject(project);
                    if (projectConfigFile == null)
                    {
                        projectConfig = GetConfigForSolution();
                    }
                    else
                    {
                        // A missing project config is created only after HandleOldProjectConfig
                        // has had the chance to move an old .prjconfig to the same path.
                        projectConfig = DesignerConfigManagerAccess.Instance.GetConfig(projectConfigFile);

                        // HINT: EACH NEW PROJECT SHOULD OVERLOAD THE SOLUTION
                        if (projectConfig == null)
                        {
                            HandleOldProjectConfig(projectName);
                            projectConfig = DesignerConfigManagerAccess.Instance.CreateConfig(projectConfigFile,
                                                                                              GetConfigForSolution(),
                                                                                              "project");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e, "CONFIG for project is INCORRECT");
            }
            return projectConfig;
        }

        /// <summary>
        /// Returns the diagram's config or creates one, and returns null after logging if anything
        /// throws.
        /// </summary>
        public IDesignerConfig GetConfigForDiagram(string diagramUin)
        {
            IDesignerConfig diagConfig = null;

            try
            {
                string diagConfigFile = GetConfigFileForDiagram(diagramUin);
                diagConfig = DesignerConfigManagerAccess.Instance.GetConfig(diagConfigFile);

                // HINT: EACH NEW DIAGRAM SHOULD OVERLOAD THE CONFIGURATION OF THE PROJECT OWNER
                if (diagConfig == null)
                {
                    // Migration runs first, so an old Main.config can become
                    // Main_diagram.tvsconfig before the new config is created on that path.
                    HandleOldDiagramConfig(diagramUin);

                    ReferenceCollection DiagramCollection = ModelAccess.getInstance().findElement(diagramUin) as ReferenceCollection;
                    // Walks up the model from the diagram to its nearest Project element, whose
                    // "$name" selects the base config.
                    Entity parentProject = ModelSearchHelper.FindParentByMetaclass(DiagramCollection, new string[] { "Project" });
                    string projName = parentProject.getPropertyValue("$name");
                    IDesignerConfig projectConfig = GetConfigForProject(projName);

                    // GetConfigForProject returns null after an exception, so the solution config
                    // serves as the base in that case.
                    if (projectConfig == null)
                        projectConfig = GetConfigForSolution();

                    diagConfig = DesignerConfigManagerAccess.Instance.CreateConfig(diagConfigFile,
                                                                                   projectConfig,
                                                                                   "diagram");
                }
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e, "CONFIG for diagram is INCORRECT");
            }
            return diagConfig;
        }

        public void RemoveConfigForProject(string projectName)
        {
            // The project is looked up by name so the config file is resolved in its folder.
            IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);
            // Nothing is deleted for a name that matches no project.
            if (project != null)
                DesignerConfigManagerAccess.Instance.DeleteConfig(GetConfigFileForProject(project));
        }

        public void RemoveConfigForDiagram(string diagramUin)
        {
            DesignerConfigManagerAccess.Instance.DeleteConfig(GetConfigFileForDiagram(diagramUin));
        }

        /// <summary>
        /// Migrates &lt;solution&gt;.config, meaning the solution path with its extension swapped,
        /// only when its root is TgConfig. Every General.ModelSupportRootFolder item is removed and
        /// the per-project values are kept for HandleOldProjectConfig. The file is saved and
        /// unloaded, then renamed to the _prjgroup name, or deleted when that file already exists.
        /// Errors are logged and stop the migration.
        /// </summary>
        public void HandleOldSolutionAndProjectConfigs()
        {
            string configFileName = null;
            try
            {
                string sPath = IdeService.Instance.GetSolutionPath();
                if (sPath != null)
                {
                    configFileName = Path.ChangeExtension(sPath, OLD_CONFIG_FILE_EXTENSION);
                    if (File.Exists(configFileName))
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.Load(configFileName);

                        if (XmlRootNodeName.CompareTo(xmlDocument.DocumentElement.Name) == 0)
                        {
                            IDesignerConfig oldFileNameConfig = DesignerConfigManagerAccess.Instance.CreateConfig(configFileName, null, "solution");
                            // Matching items are collected first and deleted after the loop, so
                            // the config is not changed while it is being enumerated.
                            List<IDesignerConfigItem> deleteProjectClasses = new List<IDesignerConfigItem>();
                            foreach (IDesignerConfigItem item in oldFileNameConfig)
                            {
                                if (item.Name.StartsWith("General.ModelSupportRootFolder"))
                                {
                                    deleteProjectClasses.Add(item);
                                    // An item named exactly General.ModelSupportRootFolder is
                                    // removed without a map entry. Longer names carry a project
                                    // name after one separator character, e.g.
                                    // General.ModelSupportRootFolder.App maps App to the item's
                                    // value. A second entry for the same project makes Add throw,
                                    // which ends the migration in the outer catch.
                                    if (item.Name.Length > "General.ModelSupportRootFolder".Length)
                                    {
                                        string sProjectName = item.Name.Substring("General.ModelSupportRootFolder".Length + 1);
                                        m_ProjectFolderSupportMap.Add(sProjectName, (string)item.Value);
                                    }
                                }
                            }
                            foreach (IDesignerConfigItem deletedKeyItem in deleteProjectClasses)
                            {
                                oldFileNameConfig.DeleteItem(deletedKeyItem.Name);
                            }

                            oldFileNameConfig.Save();
                            // The config is unloaded from the manager before the file itself is
                            // moved or deleted.
                            DesignerConfigManagerAccess.Instance.DeleteConfig(configFileName);

                            string newFileName = GetConfigFileForSolution();
                            if (File.Exists(newFileName))
                            {
                                File.Delete(configFileName);
                            }
                            else
                            {
                                File.Move(configFileName, newFileName);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e, "CONFIG for solution is INCORRECT");
            }
        }

        /// <summary>
        /// Uses the project's Name, not its file name, e.g. FullName C:\W\App\App.proj with Name
        /// App gives C:\W\App\App_project.tvsconfig; null for a null project.
        /// </summary>
        public string GetConfigFileForProject(IIdeProject project)
        {
            string projectConfigFile = null;
            if (project != null)
            {
                string sDirectory = Path.GetDirectoryName(project.FullName);
                projectConfigFile = Path.Combine(sDirectory, project.Name) + "_project" + CONFIG_FILE_EXTENSION;
            }
            return projectConfigFile;
        }

        /// <summary>
        /// Takes the name from the file name without its extension, so it gives the same path as
        /// the other overload only when that name equals the project's Name.
        /// </summary>
        public string GetConfigFileForProject(string ProjectFullPath)
        {
            string projectConfigFile = null;
            string sDirectory = Path.GetDirectoryName(ProjectFullPath);
            string sName = Path.GetFileNameWithoutExtension(ProjectFullPath);
            projectConfigFile = Path.Combine(sDirectory, sName) + "_project" + CONFIG_FILE_EXTENSION;
            return projectConfigFile;
        }

        /// <summary>
        /// Moves a project's old .prjconfig to the new _project.tvsconfig path, or deletes it when
        /// the new file already exists, and logs any error.
        /// </summary>
        private void HandleOldProjectConfig(string ProjectName)
        {
            try
            {
                IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(ProjectName);
                if (project != null)
                {
                    string projectFolder = Path.GetDirectoryName(project.FullName);
                    string oldSupportFolder = null;
                    string supportRootFolder = null;
                    // Without a remembered folder, the old file is looked for in ModelSupport, or
                    // in ModelSupport_<project> when ModelSupport does not exist.
                    if (!m_ProjectFolderSupportMap.TryGetValue(ProjectName, out supportRootFolder))
                    {
                        oldSupportFolder = Path.Combine(projectFolder, "ModelSupport");
                        if (!Directory.Exists(oldSupportFolder))
                        {
                            oldSupportFolder = Path.Combine(projectFolder, "ModelSupport_" + ProjectName);
                        }
                    }
                    else
                    {
                        oldSupportFolder = Path.Combine(projectFolder, supportRootFolder);
                        // The entry is used once; a later call for the same project falls back to
                        // the default folder names.
                        m_ProjectFolderSupportMap.Remove(ProjectName);
                    }

                    string oldConfigFile = Path.Combine(oldSupportFolder, ProjectName + OLD_PROJECT_CONFIG_FILE_EXTENSION);
                    if (File.Exists(oldConfigFile))
                    {
                        string newFileName = GetConfigFileForProject(project);
                        if (File.Exists(newFileName))
                        {
                            File.Delete(oldConfigFile);
                        }
                        else
                        {
                            File.Move(oldConfigFile, newFileName);
                        }
                    }

                    // A remembered support folder is written into the new project config as
                    // General.ModelSupportRootFolder. The config is saved and unloaded from the
                    // manager before the caller creates its own instance on the same path.
                    if (!string.IsNullOrEmpty(supportRootFolder))
                    {
                        string newFileName = GetConfigFileForProject(project);
                        IDesignerConfig projectConfig = DesignerConfigManagerAccess.Instance.CreateConfig(newFileName,
                                                                                              GetConfigForSolution(),
                                                                                              "project");
                        projectConfig.Items["General.ModelSupportRootFolder"].Value = supportRootFolder;
                        projectConfig.Save();
                        DesignerConfigManagerAccess.Instance.DeleteConfig(newFileName);
                    }
                }
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e, "CONFIG for project is INCORRECT");
            }
        }

        private void HandleOldDiagramConfig(string DiagramUin)
        {
            try
            {
                ReferenceCollection DiagramCollection = ModelAccess.getInstance().findElement(DiagramUin) as ReferenceCollection;
                if (DiagramCollection != null)
                {
                    string szDiagramFile = DiagramCollection.getPropertyValue("$file");
                    // Old diagram configs sit beside the diagram file with the extension swapped,
                    // e.g. Main.txvpck becomes Main.config; the new name is
                    // Main_diagram.tvsconfig.
                    string oldConfigFile = Path.ChangeExtension(szDiagramFile, OLD_CONFIG_FILE_EXTENSION);

                    if (File.Exists(oldConfigFile))
                    {
                        string newFileName = GetConfigFileForDiagram(DiagramUin);
                        if (File.Exists(newFileName))
                        {
                            File.Delete(oldConfigFile);
                        }
                        else
                        {
                            File.Move(oldConfigFile, newFileName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalLog.Instance.TraceException("Config", this, e, "CONFIG for diagram is INCORRECT");
            }
        }

        public bool RenameConfig(string OldConfigFileName, string NewConfigFileName)
        {
            return DesignerConfigManagerAccess.Instance.RenameConfig(OldConfigFileName, NewConfigFileName);
        }
    }
}
