/*
 * Works out the folders the QA tooling uses: the configured QA root, a per-user QA folder, and a
 * "QA" subfolder under the IDE project that owns a model element. Paths from the plugin
 * configuration and from project folders go through trimLastSlash first, so appending "\QA" does
 * not double a separator. One lazily created instance serves all callers.
 */
using System;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.SCI;

namespace Elrevia.Together.QAui.Gate {
    internal class FolderGate {
        private static FolderGate ourInstance;

        private FolderGate() {
        }

        /// <summary>
        /// Builds the shared instance on the first call and returns that same instance afterwards.
        /// </summary>
        public static FolderGate GetInstance() {
            if (ourInstance == null) {
                ourInstance = new FolderGate();
            }

            return ourInstance;
        }

        public string GetQAApplicationHome() {
            return trimLastSlash(PluginConfigAccess.getInstance().getDirectory(PluginConfigDirectory.QA_ROOT));
        }

        /// <summary>
        /// Normalizes a configured path: trims whitespace, turns '/' into '\', collapses one level
        /// of doubled '\', then drops one trailing '\'. Example: " C:/qa/ " becomes "C:\qa"; a
        /// rooted path keeps its leading separator.
        /// </summary>
        public static string trimLastSlash(string s) {
            s = s.Trim().Replace("/", "\\");

            s = s.Replace("\\\\", "\\");

            if (s.EndsWith("\\")) {
                s = s.Substring(0, s.Length - 1);
            }

            return s;
        }

        public string GetQAUserApplicationHome() {
            string userQAHome = trimLastSlash(PluginConfigAccess.getInstance().getDirectory(PluginConfigDirectory.QA_USER_HOME)) + "\\QA";
            // The per-user folder is created on demand, so callers receive a path that exists.
            if (!System.IO.Directory.Exists(userQAHome)) {
                System.IO.Directory.CreateDirectory(userQAHome);
            }

            return userQAHome;
        }

        public string getProjectRootFolder(SciProject project) {
            string projectFolderPath = null;

            // A project that is not in the supported group falls back to the libraries model
            // support folder.
            IIdeProject ideProject = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project.Name);
            if (ideProject != null) {
                projectFolderPath = ideProject.Folder;
            }
            else {
                projectFolderPath = IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath();
            }

            return trimLastSlash(projectFolderPath);
        }

        private static Entity getModelProjectEntity(Element element) {
            // Walks up from the element's entity to an enclosing "Project" metaclass entity, which
            // identifies the owning project.
            return ModelSearchHelper.FindParentByMetaclass(ModelSearchHelper.GetEntity(element), "Project", true);
        }

        internal string getQAFolder(object reference) {
            string qaFolder = null;

            // An Element reaches its project through the model's Project entity, while a
            // SciElement supplies its project directly. Any other reference, including null,
            // yields null.
            if (reference is Element) {
                qaFolder = getProjectRootFolder(SciHelperAccess.SciHelper.FindSciProject(getModelProjectEntity((Element)reference))) + "\\QA";
            }
            else if (reference is SciElement) {
                return getProjectRootFolder(((SciObject)reference).Project) + "\\QA";
            }

            return qaFolder;
        }
    }
}
