/*
 * Keeps the project cache, IDE client service, model support and licensing in step with solutions,
 * projects and files as the IDE opens, closes and saves them. One lazily created instance is used,
 * and Init must run once to attach it to the file notification event and the project file storage
 * service. Notifications are routed by module kind: project groups, projects, and other modules,
 * which are split into files of cached projects and external files. The project manager's
 * model-support callbacks capture licenses, save projects when needed and record which projects
 * require support. ProjectSaving turns that state into the support value written with the project.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Diagnostics;
using static Elrevia.Together.InternalAPI.License.LicenseManagerAccess;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.Together.Document;

using VFS;

namespace Elrevia.Studio.Together.Impl.Project {
	internal class QUAVABEXEventListener : IIdeSolutionSpecific, Elrevia.Studio.ToolsAPI.IOTAProjectFileStorageNotifier {
		#region FIELDS
		private static QUAVABEXEventListener instance = null;
		/// <summary>
		/// Created on first access; because the constructor is private, this is the only way to
		/// obtain the listener.
		/// </summary>
		public static QUAVABEXEventListener Instance {
			get {
				if (instance == null)
					instance = new QUAVABEXEventListener();
				return instance;
			}
		}
		/// <summary>
		/// Makes Register.DoDefferedRegistration run at most once, on the first OnAddSupport call.
		/// </summary>
		private bool myDefferedRegistrationDone = false;
		#endregion FIELDS
		#region CONSTRUCTORS
		/// <summary>
		/// Initializes a new instance of the <see cref="QUAVABEXEventListener"/> class.
		/// </summary>
		private QUAVABEXEventListener() {
		}
		#endregion CONSTRUCTORS
		#region METHODS
		/// <summary>
		/// Must run before any notification can reach this listener; it wires the same instance to
		/// both the file notification event and the storage notifier list.
		/// </summary>
		public void Init() {
			ElreviaIDE.OTAService.FileNotification +=
				new Elrevia.Studio.ToolsAPI.FileNotificationHandler(FileNotification);
			((Elrevia.Studio.ToolsAPI.IOTAProjectFileStorage)ElreviaIDE.GetService(typeof(Elrevia.Studio.ToolsAPI.IOTAProjectFileStorage))).AddNotifier(this);
		}
		#region EVENT_HANDLERS
		/// <summary>
		/// Only opening, opened and closing notifications are handled, and every other code returns
		/// at once. Groups and projects react only to opened and closing, while other modules also
		/// see opening, whose handler does nothing. Any exception thrown below is swallowed, so a
		/// failure in one notification never propagates back to the IDE event.
		/// </summary>
		private void FileNotification(object sender, FileNotificationEventArgs args) {
			if (args.NotifyCode != OTAFileNotification.ofnFileClosing && args.NotifyCode != OTAFileNotification.ofnFileOpened
				&& args.NotifyCode != OTAFileNotification.ofnFileOpening) {
				return;
			}
			IOTAModuleServices moduleServices = ElreviaIDE.ModuleServices;

			IOTAModule module = moduleServices.FindModule(args.FileName);//the module object is different at FileOpening and at FileOpened notifications
			// A file that the module services do not know yields null and is ignored.
			if (module == null || args.FileName == null)
				return;
			try {
				if (module is IOTAProjectGroup) {
					if (args.NotifyCode == OTAFileNotification.ofnFileOpened) {
						OnSolutionOpened((IOTAProjectGroup)module);
					} else if (args.NotifyCode == OTAFileNotification.ofnFileClosing) {
						OnSolutionClosing((IOTAProjectGroup)module);
					}
				} else if (module is IOTAProject) {
					if (args.NotifyCode == OTAFileNotification.ofnFileOpened) {
						OnProjectOpened(module as IOTAProject);
					} else if (args.NotifyCode == OTAFileNotification.ofnFileClosing) {
						OnProjectClosing(module as IOTAProject);
					}
				} else {//assume it's a ModuleFile
					if (args.NotifyCode == OTAFileNotification.ofnFileOpening) {
						OnProjectItemOpening(module);
					}else if (args.NotifyCode == OTAFileNotification.ofnFileOpened) {
						OnProjectItemOpened(module);
					} else if (args.NotifyCode == OTAFileNotification.ofnFileClosing) {
						OnProjectItemClosing(args.FileName);
					}
				}
			} catch {
			}
		}
    /// <summary>
    /// Hooks the group's Closed event so that SolutionClosed is reported once the group has
    /// actually closed; that handler detaches itself.
    /// </summary>
    private void OnSolutionOpened(IOTAProjectGroup solution) {
      IdeClientService.Instance.SolutionOpened();
      ((IOTAModule)solution).Closed += new EventHandler(OnSolutionClosed);
    }
    private void OnSolutionClosed(object sender, EventArgs e) {
      if (sender is IOTAModule) {
        ((IOTAModule)sender).Closed -= new EventHandler(OnSolutionClosed);
      }
      IdeClientService.Instance.SolutionClosed();
    }

    /// <summary>
    /// Clears the cache's solution state before informing the client service; errors are logged
    /// rather than rethrown.
    /// </summary>
    private void OnSolutionClosing(IOTAProjectGroup solution) {
      try {
				Cashe.SolutionClosing();
        IdeClientService.Instance.SolutionClosing();
      } catch (Exception E) {
        GlobalLog.Instance.TraceException("OnSolutionClosing", this, E);
      }
    }


		/// <summary>
		/// Projects whose language Util cannot determine are skipped entirely: they are not cached,
		/// not reported and not given model support. A supported project is fetched from the cache,
		/// notified, reported to the client service and, when a main project group exists,
		/// subscribed to that group's Modified event. Model support is added only when modeling is
		/// licensed and the helper accepts the project.
		/// </summary>
		private void OnProjectOpened(IOTAProject iotaProject) {
      try{
				PlatformProjectImpl project=null;
        if (CanBeSupported(iotaProject)) {
					project = Cashe.GetProject(iotaProject);
          project.OnProjectOpened();
          IdeClientService.Instance.ProjectAdded(project);
          IOTAProjectGroup prjGroup = ElreviaIDE.ModuleServices.MainProjectGroup;
          if (prjGroup != null) {
            project.ProjectGroupOpened = true;
            ((IOTAModule)prjGroup).Modified += new EventHandler(project.onSolutionModified);
          }

				if (LicenseManager.IsModelingEnabled() && project != null && ModelSupportHelper.Instance.CheckForSupport(project)) {
					ProjectManagerAccess.Instance.AddProjectSupport(project);
				}
        }
      } catch (Exception E) {
        GlobalLog.Instance.TraceException("QUAVABEXEventListener", this, E);
      }
		}
		/// <summary>
		/// Only cached projects are handled. The finally block makes cache removal, the SciGate and
		/// helper notifications, and the Modified unsubscription happen even if removing support or
		/// reporting the removal throws. Support is removed with markAsRemoved false. Afterwards
		/// the license is released once the supported group holds no projects.
		/// </summary>
		private void OnProjectClosing(IOTAProject iotaProject) {
			if (Cashe.HasProject(iotaProject)) {
				PlatformProjectImpl project = Cashe.GetProject(iotaProject);
				try {
					//remove project support
	 				if (LicenseManager.IsModelingEnabled()) {
						ProjectManagerAccess.Instance.RemoveProjectSupport(project, false);
					}
					IdeClientService.Instance.ProjectRemoved(project);
				} finally {
					if (LicenseManager.IsModelingEnabled()) {
						ModelSupportHelper.Instance.ProjectRemoved(project);
					}
					SciGate.Instance.ProjectRemoved(project);
					Cashe.ProjectRemoved(iotaProject);
					project.OnProjectClosing();
					IOTAProjectGroup prjGroup = ElreviaIDE.ModuleServices.MainProjectGroup;
					if (prjGroup != null) {
						((IOTAModule)prjGroup).Modified -= new EventHandler(project.onSolutionModified);
					}
				}
				if (!ProjectManagerAccess.Instance.SupportedGroup.ProjectCount.Equals(0)) {
					// Do nohing. Some projects still have the support.
				} else {
					LicenseManager.ReleaseLicense();
				}
			}
		}
		
		#endregion EVENT_HANDLERS
		#region MODEL SUPPORT HANDLING METHODS
		public void OnAddSupport() {
			if (!myDefferedRegistrationDone) {
        myDefferedRegistrationDone = true;
        Register.DoDefferedRegistration();
			}
		}

		/// <summary>
		/// Captures the "designer" license for projects whose language is "design" and the
		/// "developer" license otherwise. An unsaved project is saved first, and if it is still
		/// unsaved, support is refused. After a successful save its full name is recorded as
		/// requiring support, which ProjectSaving reads.
		/// </summary>
		public bool CanBeSupportAdded(IIdeProject project) {
			if (((VFS.PlatformProject)project).Language.Equals("design")) {
				LicenseManager.CaptureLicense("designer");
			} else {
				LicenseManager.CaptureLicense("developer");
			}
			// Because projects listed in mySavingProjects are skipped, a project already inside
			// ProjectSaving is not saved again from here.
			if (!project.IsSaved && !mySavingProjects.ContainsKey(((VFS.PlatformEntity)(VFS.PlatformProject)project).FullName)) {
				project.Save(false, true);
				if (!project.IsSaved) {
					return false;
				}
				ModelSupportHelper.Instance.MarkModelSupportChanged(project);
				myRequiredSupportProjects[((VFS.PlatformEntity)(VFS.PlatformProject)project).FullName] = null;
			}
			return true;
		}

		public void OnAddProjectSupport(IIdeProject project) {
      PlatformProjectImpl prImpl = project as PlatformProjectImpl;
			SciGate.Instance.ProjectAdded(prImpl);
      prImpl.OnProjectAddedSupport();
			ModelSupportHelper.Instance.MarkModelSupportAdded(prImpl);
    }


		/// <summary>
		/// Only when markAsRemoved is true is a support change recorded with the helper;
		/// OnProjectClosing passes false, so closing a project leaves that record alone.
		/// </summary>
		public void OnRemoveProjectSupport(IIdeProject project, bool markAsRemoved) {
			PlatformProjectImpl prImpl = project as PlatformProjectImpl;
      prImpl.OnProjectRemovedSupport();
			SciGate.Instance.ProjectRemoved(prImpl);
			if (markAsRemoved) {
				ModelSupportHelper.Instance.MarkModelSupportChanged(prImpl);
			}
		}

		public void OnRemoveSupport() {
		}

		#endregion MODEL SUPPORT HANDLING METHODS
		private void OnProjectItemOpening(IOTAModule module) {
		}

    /// <summary>
    /// A file of a cached project gets its wrapper from that project; any other module is treated
    /// as an external file held by the cache.
    /// </summary>
    private void OnProjectItemOpened(IOTAModule module) {
      IOTAProject project = Util.GetProjectByModule(module);
      if (project != null && Cashe.HasProject(project)) {
					PlatformProjectImpl pproject = Cashe.GetProject(project);
          subscribeFile(module, module.FileName, pproject);
      } else {
        this.OnExternalItemOpened(module);
      }
    }

		/// <summary>
		/// Uses the project's cached wrapper when there is one and falls back to GetFile otherwise;
		/// the wrapper then attaches to the opened module.
		/// </summary>
		private static void subscribeFile(IOTAModule module, string fileName, PlatformProjectImpl pproject) {
			PlatformFileImpl file;
			file = pproject.GetCashedFile(fileName);
			if (file == null) {
				file = pproject.GetFile(fileName);
			}
			file.OnModuleOpened(module);
		}

		/// <summary>
		/// Any open diagram document for the file is closed without saving first; its errors are
		/// logged and the rest still runs. A file of a cached, supported project closes its cached
		/// wrapper, if there is one, while files of unsupported or unknown projects take the
		/// external path.
		/// </summary>
		private void OnProjectItemClosing(string fileName) {
			try {
				Elrevia.Together.InternalAPI.Diagram.IDiagramDocument diaDoc = (QUAVABEXDiagramDocument.GetDiagramDocument(fileName, false));
				if(diaDoc != null) {
          diaDoc.Close(false);
				}
      }catch (Exception E) {
				GlobalLog.Instance.TraceException("QUAVABEXEventListener", this, E);
			}

      IOTAProject project = Util.GetProjectByFilePath(fileName);
				if (project != null && Cashe.HasProject(project)) {
				PlatformProjectImpl orgPr = Cashe.GetProject(project);
				if (ProjectManagerAccess.Instance.IsSupported(orgPr.Name)) {
				PlatformFileImpl pFile = orgPr.GetCashedFile(fileName);
				if (pFile != null) {
					pFile.OnModuleClosing();
				}
				} else {///external file
					OnExternalItemClosing(fileName);
				}
      } else {///external file
        OnExternalItemClosing(fileName);
      }
    }

		private void OnExternalItemOpened(IOTAModule module) {
			PlatformFileImpl file = Cashe.GetExternalFile(module.FileName);
			file.OnModuleOpened(module);
		}

		/// <summary>
		/// External files that are not cached are ignored; a cached one is closed and then dropped
		/// from the cache.
		/// </summary>
		private void OnExternalItemClosing(string fileName) {
			PlatformFileImpl file = Cashe.GetCashedExternalFile(fileName);
			if (file != null) {
				file.OnModuleClosing();
				Cashe.RemoveExternalFile(fileName);
			}
		}
#endregion METHODS
		#region FUNCTIONS
		/// <summary>
		/// A project counts as supportable when Util can name its language. A null project gives
		/// false, and so does a lookup error, which is also logged.
		/// </summary>
		private bool CanBeSupported(IOTAProject project) {
			bool result = false;
			try {
				if (project != null) {
					result = (Util.GetLanguage(project) != null);
				}
      } catch (Exception exc) {
        GlobalLog.Instance.TraceException("QUAVABEXEventListener", this, exc);
			}
			return result;
		}
#endregion FUNCTIONS


		#region IOTAProjectFileStorageNotifier Members

		public string GetName() {
			return "ModelSupport";
		}

		public void CreatingProject(IOTAModule ProjectOrGroup) {
		}

		public void ProjectClosing(IOTAModule ProjectOrGroup) {
		}

		/// <summary>
		/// Both tables are keyed by project full name: the first lists projects currently inside
		/// ProjectSaving, and the second lists those that CanBeSupportAdded recorded as requiring
		/// support.
		/// </summary>
		System.Collections.Hashtable mySavingProjects = new System.Collections.Hashtable();
		System.Collections.Hashtable myRequiredSupportProjects = new System.Collections.Hashtable();

		public void ProjectLoaded(IOTAModule ProjectOrGroup, String Data) {
			// no mapping to this call
		}
		/// <summary>
		/// Rewrites the project's support value. If data holds REQUIRED on entry, support is added
		/// when missing and SUPPORTED is written. Otherwise a supported project gets SUPPORTED, a
		/// project recorded by CanBeSupportAdded gets REQUIRED, and any other gets NOT_SUPPORTED.
		/// Non-project modules and uncached projects leave data unchanged.
		/// </summary>
		public void ProjectSaving(Elrevia.Studio.ToolsAPI.IOTAModule project, ref string data) {
			string projectName = null;
			try {
				if (project is IOTAProject)
					if (Cashe.HasProject((IOTAProject) project)) {
						PlatformProjectImpl pproject = Cashe.GetProject((IOTAProject)project);
						projectName = pproject.FullName;
						mySavingProjects.Add(projectName, null);
						if (data == ModelSupportHelper.SUPPORT_VALUES.REQUIRED) {
							if (!ProjectManagerAccess.Instance.IsSupported(pproject.Name)) {
								// Project got support after support was required.
								ProjectManagerAccess.Instance.AddProjectSupport(pproject);
							}
							data = ModelSupportHelper.SUPPORT_VALUES.SUPPORTED;
						} else if (ProjectManagerAccess.Instance.IsSupported(pproject.Name)) {
							data = ModelSupportHelper.SUPPORT_VALUES.SUPPORTED;
						} else if (myRequiredSupportProjects.ContainsKey(projectName)) {
							data = ModelSupportHelper.SUPPORT_VALUES.REQUIRED;
						} else {
							data = ModelSupportHelper.SUPPORT_VALUES.NOT_SUPPORTED;
						}
					}
			} finally {
				// Runs even if support handling throws, so the project is never left marked as
				// saving. Any save of the project also consumes its required-support record.
				if (projectName != null) {
					mySavingProjects.Remove(projectName);
					myRequiredSupportProjects.Remove(projectName);
				}
			}
		}

		#endregion
	}
}
