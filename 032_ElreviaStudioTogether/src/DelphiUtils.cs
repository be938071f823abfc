/*
 * Static helpers that connect the IDE's ToolsAPI module services to the Together project cache and
 * the Sci model. Each helper starts from an IDE project (the active one, one found by file name,
 * or one per open module) and resolves it through Cashe. It then acts on the resolved project,
 * either prompting for model support or handing it to SciGate. LoadSciPlugins2 relies on
 * QUAVABEXEventListener filling the cache before its loop, and skips projects whose name already
 * appears in the Sci model.
 */
using System;
using Elrevia.Studio.ToolsAPI;
using System.IO;
using System.Windows.Forms;
using Elrevia.Studio.Together.Impl.Project;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Studio.Together.Impl;

namespace Elrevia.Studio.Together
{	
	public sealed class DelphiUtils
	{
		/// <summary>
		/// Private constructor; the class is only used through its static members.
		/// </summary>
		private DelphiUtils()
		{
		}

        /// <summary>
        /// Throws instead of returning null, so callers can use the result without a null check.
        /// </summary>
        public static IOTAMessageService MessageService
        {
            get
            {
                IOTAMessageService messageService = (IOTAMessageService)Elrevia.Studio.ToolsAPI.ElreviaIDE.GetService(typeof(IOTAMessageService));
				if ( messageService == null )
					throw new System.Exception("No message service");
				return messageService;
            }
        }

        public static IOTAProject GetProjectForFileName(string fileName)
        {
			IOTAProject project;
			project = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.FindProjectFromFileNameEntry(fileName);
            if (project != null)
            {
                return project;
            }

            // Try to detect project by first item.
			if (Path.GetExtension(fileName).ToLower().Equals(".dpr")
				|| Path.GetExtension(fileName).ToLower().Equals(".dproj"))
			{
                string[] extensions = new string[] { ".bdsproj", ".dproj" };
                // FindIndex stops at the first extension whose lookup yields an IOTAProject; the
                // delegate assigns project as a side effect, so project holds that match when the
                // index is not -1.
                if (Array.FindIndex(extensions, delegate(string ext)
                {
					return ( null != (project =
						Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.FindModule(Path.ChangeExtension(fileName, ext)) as IOTAProject));
                }) != -1)
                {
                    return project;
                }
			}

            // Also reached for files with other extensions that the first lookup did not resolve.
            return null;
        }

        /// <summary>
        /// This check is required because Delphi is allowed to use some IDE methods and properties only if ProjectGroup is opened.
        /// Otherwise it will raise exception.
        /// </summary>
        /// <returns> 'True' if a project group (not only a project) is opened </returns>
		public static bool IsProjectGroupOpened
		{
			get
			{
				IOTAModuleServices ms = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices;
				// A group with zero projects counts as not opened; the && keeps ProjectCount from
				// being read on a null group.
				return ms.MainProjectGroup != null && ms.MainProjectGroup.ProjectCount != 0;
			}
		}		

		/// <summary>
		/// Returns true only when the active project is cached, has no model support value yet, and
		/// EnsureModelSupport reports success after prompting; every other path returns false
		/// without a prompt.
		/// </summary>
		public static bool CheckForModelSupport()
		{
			bool result = false;
            IOTAProject event_proj = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.ActiveProject;
			
            if (event_proj != null)
			{
				string prjFileName = event_proj.FileName;

				if (Cashe.HasProject(event_proj))
				{
					IIdeProject proj = Cashe.GetProject(event_proj);

					if (proj != null)
					{
						// A non-null value means model support was already decided for this
						// project, so no prompt is shown.
						if (ModelSupportHelper.Instance.GetProjectModelSupportValue(proj) == null)
						{
                            string caption = ResManager.CallerResourceProvider().GetString("strAddModelSupportPrompt");
                            // The project name is substituted into the format placeholders of the
                            // prompt resource string.
                            caption = string.Format(caption, proj.Name);
                            string title = ResManager.CallerResourceProvider().GetString("strAddModelSupportCaption");

							result = ModelSupportHelper.Instance.EnsureModelSupport(proj, caption, title, false);
						}
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Sci plugins are launched whenever there is an active project, even if Cashe yields no
		/// project for it; the result is true only when the Sci helper then finds a project with
		/// the same name.
		/// </summary>
		public static bool LoadSciPlugins()
		{
			bool result = false;

            IOTAProject event_proj = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.ActiveProject;
            
			if (event_proj != null)
			{
				Elrevia.Together.Core.Plugin.PluginManager.LaunchSciPlugins();

				PlatformProjectImpl proj = Cashe.GetProject(event_proj);

				if (proj != null)
				{
					SciGate.Instance.ProjectAdded(proj);

                    result = (Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciProject(proj.Name, false) != null);
				}        
			}

			return result;
		}
		
		
		public static void LoadSciPlugins2()
		{
            QUAVABEXEventListener.Instance.OnAddSupport();// Needed to fill cache

			// n is read once, so modules added while the loop runs are not visited.
			for (int i = 0, n = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.ModuleCount; i < n; ++i)
            {
                IOTAModule module = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.GetModule(i);

                IOTAProject event_proj = Util.GetProjectByModule(module);

                // Modules with no project, or whose project has no language, are skipped.
                if (event_proj != null && Util.GetLanguage(event_proj) != null)
                {
                    PlatformProjectImpl proj = Cashe.GetProject(event_proj);

                    if (proj != null)
                    {
                        bool alreadyLoaded = false;

                        foreach (Elrevia.SCI.SciProject sp in Elrevia.SCI.SciModelAccess.Model.Projects())
                        {
                            // Matching is by name with ordinal string equality, so a project
                            // sharing a name with one already in the Sci model is not added.
                            if (sp.Name == proj.Name)
                            {
                                alreadyLoaded = true;
                                break;
                            }
                        }

                        if (!alreadyLoaded)
                        {
                            SciGate.Instance.ProjectAdded(proj);
                        }
                    }
                }
            }
		}
	}
}
