/*
 * Registers the add-in's commands in the IDE main menu and provides helpers for choosing a target
 * project and reading resource strings. A single shared MenuHelper holds arrays of
 * QUAVABEXMenuItem entries. ImmediateInitialize and DelayedInitialize pass these arrays to
 * addMenuItems, which finds an action for each entry and inserts the item next to an existing menu
 * item. It then connects each item's Updated and Executed events to an adapter. The save-as-image
 * item is built separately and handled here: it is shown only while the current module opens as a
 * diagram document that can export to an image.
 */
using System;
using System.Collections;
using System.Drawing;


using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.Together.Document;


using Elrevia.Together.Core.Actions;
using Elrevia.Together.Core.Config;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Diagnostics;
using static Elrevia.Together.InternalAPI.License.LicenseManagerAccess;

using Elrevia.Together.OpenAPI3.Actions;
using static Elrevia.Together.OpenAPI3.Actions.ActionsAccess;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.OpenAPI3.Utils;

namespace Elrevia.Studio.Together.Menu {
    /// <summary>
    /// Created only through Instance, so menu registration uses one shared set of item arrays.
    /// </summary>
    public class MenuHelper {
        /// <summary>
        /// Names of existing IDE menu items used as anchors; only MENU_NAME_FILE_CLOSE_ALL is read
        /// by name, while the same strings appear as literals in the item arrays below.
        /// </summary>
        private const string MENU_NAME_FILE_CLOSE_ALL        = "FileCloseAllItem";
        private const string MENU_NAME_TOOLS_BUILD_TOOLS     = "ToolsGalleryItem";
        private const string MENU_NAME_PROJECT               = "ProjectCompileSeparator";
        private const string MENU_NAME_REFACTOR              = "mnuRefactoring";
        private const string MENU_NAME_VIEWPROJECTSOURCE     = "ViewPrjSourceItem";
        private const string MENU_NAME_VIEWRESOURCES         = "ProjectViewResourcesItem";
        //help ids
        private const int PATTERN_ORGANISER_HELP_ID          = 15001;
        /// <summary>
        /// Help contexts are copied onto inserted items only when greater than zero.
        /// </summary>
        private const int AUDITS_HELP_ID                     =	15002;
        private const int METRICS_HELP_ID                    =	15003;
        private const int MODEL_SUPPORT_HELP_ID              =	15004;
        private const int SEARCH_FOR_USAGES_HELP_ID          =	15005;
        private const int XMI_IMPORT_HELP_ID                 =	15006;
        private const int XMI_EXPORT_HELP_ID                 =	15007;
        private const int GENDOC_HELP_ID                     =	15008;
        private const int PATTERN_REGISTRY_HELP_ID           =	15009;
        private const int REFACTOR_MOVE_HELP_ID              =	15010;
        private const int REFACTOR_EXTACT_INTERFACE_HELP_ID  =	15011;
        private const int REFACTOR_EXTACT_SUPERCLASS_HELP_ID = 15012;
        private const int REFACTOR_PULL_UP_HELP_ID           = 15013;
        private const int REFACTOR_PUSH_DOWN_HELP_ID         = 15014;
        private const int REFACTOR_SAVE_DELETE_HELP_ID       = 15015;
        private const int REFACTOR_CHANGE_PARAMETERS_HELP_ID = 15016;
        private const int REFACTOR_EXTRACT_METHOD_HELP_ID    = 15017;
        private const int REFACTOR_INLINE_VARIABLE_HELP_ID   = 15018;
        private const int REFACTOR_INTRODUCE_ATTRIBUTE_HELP_ID=15019;
        private const int REFACTOR_INTRODUCE_VARIABLE_HELP_ID = 15020;
        private const int FORMAT_PROJECT_HELP_ID             = 13720;

        /// <summary>
        /// Set on the first read of Instance and reused by every later read.
        /// </summary>
        private static MenuHelper _instance;

        /// <summary>
        /// Added only by DelayedInitialize, and only when modeling is licensed; each entry is
        /// inserted next to the menu item named by its third string.
        /// </summary>
        private IList _myMenuItems1 = new QUAVABEXMenuItem[ ] {
            new QUAVABEXMenuItem("mnuSearchForUsages", "$search_for_usages.id", "SearchGotoAddressItem", (int)SEARCH_FOR_USAGES_HELP_ID),
            new QUAVABEXMenuItem("mnuTgXmiImoprt", "$xmi_import_from_xmi", "FileCloseAllItem", (int)XMI_IMPORT_HELP_ID),
			new QUAVABEXMenuItem("mnuTgXmiExport", "$xmi_export_to_xmi", "FileCloseAllItem", (int)XMI_EXPORT_HELP_ID),
			new QUAVABEXMenuItem("mnuGenDoc", "$generate_documentation", "ToolsGalleryItem", (int)GENDOC_HELP_ID),
            new QUAVABEXMenuItem("mnuPatternRegistry", "$pattern_registry", "ToolsGalleryItem", (int)PATTERN_REGISTRY_HELP_ID)
        };

        /// <summary>
        /// Pattern organizer and model support entries, added by ImmediateInitialize only when
        /// modeling is licensed.
        /// </summary>
        private IList _myMenuItems21 = new QUAVABEXMenuItem[ ] {
            new QUAVABEXMenuItem("mnuPatternOrganizer", "$pattern_organizer", "ToolsGalleryItem", (int)PATTERN_ORGANISER_HELP_ID),
            new QUAVABEXMenuItem("mnuSupportDialog", "$model_support_dialog", "ProjectViewResourcesItem", (int)MODEL_SUPPORT_HELP_ID)
        };

        /// <summary>
        /// Added by ImmediateInitialize whatever the licence; the format entry later gets the
        /// project category instead of the Together one.
        /// </summary>
        private IList _myMenuItems22 = new QUAVABEXMenuItem[ ] {
            new QUAVABEXMenuItem("mnuFormatProjectSources", "$format_project_dialog", "ViewPrjSourceItem", (int)FORMAT_PROJECT_HELP_ID),
            new QUAVABEXMenuItem("mnuQAaudits", "$qa_audit", "ProjectCompileSeparator", (int)AUDITS_HELP_ID),
            new QUAVABEXMenuItem("mnuQAmetrics", "$qa_metric", "ProjectCompileSeparator", (int)METRICS_HELP_ID)
		};

		/// <summary>
		/// The first entry is placed as a child of the refactoring menu, and each later entry is
		/// anchored on the one before it. Array order therefore sets menu order, and if an entry is
		/// not inserted, the next one has no anchor and is traced and skipped.
		/// </summary>
		private IList _myRefactoringMenuItems = new QUAVABEXMenuItem[] {
						new QUAVABEXMenuItem("mnuRefactorMove", "$refactoring.tools.Move", "mnuRefactoring", OTAMenuItemLocation.otamlChild, (int)REFACTOR_MOVE_HELP_ID),
						new QUAVABEXMenuItem("mnuRefactorExtractInterface", "$refactoring.tools.ExtractInterface", "mnuRefactorMove", (int)REFACTOR_EXTACT_INTERFACE_HELP_ID),
						new QUAVABEXMenuItem("mnuRefactorExtractSuperclass", "$refactoring.tools.ExtractSuperclass", "mnuRefactorExtractInterface", (int)REFACTOR_EXTACT_SUPERCLASS_HELP_ID),
                        new QUAVABEXMenuItem("mnuRefactorPullUp", "$refactoring.tools.PullUp", "mnuRefactorExtractSuperclass", (int)REFACTOR_PULL_UP_HELP_ID),
                        new QUAVABEXMenuItem("mnuRefactorPushDown", "$refactoring.tools.PushDown", "mnuRefactorPullUp", (int)REFACTOR_PUSH_DOWN_HELP_ID),
                        new QUAVABEXMenuItem("mnuRefactorSafeDelete", "$refactoring.tools.SafeDelete", "mnuRefactorPushDown", (int)REFACTOR_SAVE_DELETE_HELP_ID),
                        new QUAVABEXMenuItem("mnuRefactorChangeParameters", "$refactoring.tools.ChangeParameters", "mnuRefactorSafeDelete", (int)REFACTOR_CHANGE_PARAMETERS_HELP_ID),
                        new QUAVABEXMenuItem("mnuRefactorExtractMethod", "$refactoring.tools.ExtractMethod", "mnuRefactorChangeParameters", (int)REFACTOR_EXTRACT_METHOD_HELP_ID),
                        new QUAVABEXMenuItem("mnuRefactorInlineVariable", "$refactoring.tools.InlineVariable", "mnuRefactorExtractMethod", (int)REFACTOR_INLINE_VARIABLE_HELP_ID),
						new QUAVABEXMenuItem("mnuRefactorIntroduceAttribute", "$refactoring.tools.IntroduceAttribute",  "mnuRefactorInlineVariable", (int)REFACTOR_INTRODUCE_ATTRIBUTE_HELP_ID),
                        new QUAVABEXMenuItem("mnuRefactorIntroduceVariable", "$refactoring.tools.IntroduceVariable", "mnuRefactorIntroduceAttribute", (int)REFACTOR_INTRODUCE_VARIABLE_HELP_ID),
			};

        #region singleton

        /// <summary>
        /// Private so that Instance is the only way to get an object.
        /// </summary>
        private MenuHelper() {}

        public static MenuHelper Instance {
            get {
                if (_instance == null) {
                    _instance = new MenuHelper();
                }
                return _instance;
            }
        }

        #endregion

        #region immediate initialize
        /// <summary>
        /// Refactoring items go in first, then the licence-gated pair, then the unconditional
        /// group.
        /// </summary>
        public void ImmediateInitialize() {
            //add refactoring menu items
            addRefactoringMenuItems(_myRefactoringMenuItems);

            //add item for pattern organizer and model support
            if (LicenseManager.IsModelingEnabled()) {
                addMenuItems(_myMenuItems21);
            }

            //add the rest of the menu items
            addMenuItems(_myMenuItems22);
        }
        #endregion

        #region delayed initialize
        /// <summary>
        /// Adds the remaining licence-gated items, including the save-as-image item, which is
        /// anchored before the File Close All item.
        /// </summary>
        public void DelayedInitialize() {
            //add rest of the items
            if (LicenseManager.IsModelingEnabled()) {
                addMenuItems(_myMenuItems1);
                addExportToImageMenuItem();
            }
        }

        /// <summary>
        /// The true flag gives these items the refactoring category and a
        /// RefactoringMenuItemAdapter instead of the plain adapter.
        /// </summary>
        private void addRefactoringMenuItems(IList items) {
            //we need this, because refactorings are added into submenu
            addMenuItems(items, true);
        }
        #endregion

        private void addMenuItems(IList items) {
            // default to not refactoring
            addMenuItems(items, false);
        }

        /// <summary>
        /// Failure to get the menu service is rethrown with a message, so no items from the list
        /// are added. Individual items with no action or no anchor are skipped without stopping the
        /// loop.
        /// </summary>
        private void addMenuItems(IList items, bool areRefactoringItems) {
            IOTAMainMenuService otaMainMenuSvc = null;

            try {
                otaMainMenuSvc = (IOTAMainMenuService)ElreviaIDE.GetService(typeof(IOTAMainMenuService));
            } catch (Exception e) {
                throw new Exception("Could not get IOTAMainMenuService", e);
            }

            foreach (QUAVABEXMenuItem menuItem in items) {
                // A lookup by item name is tried first; the action registry lookup by ActionID is
                // used only when that returns null.
                IAction action = QUAVABEXMenuItem.GetActionByName(menuItem.Name);
                if (action == null) {
                    action = ActionRegistry.GetAction(menuItem.ActionID);
                }
                if (action != null) {
                    string text = menuItem.Text;
                    Bitmap bm = menuItem.Bitmap;

                    // A missing anchor menu is traced with its name and action id, and the item is
                    // skipped instead of inserted.
                    if (otaMainMenuSvc.GetMenuItem(menuItem.Reference) == null) {
                        DebugMonitor.Trace(null,
                                           string.Format("Could not find menu named: {0} for id {1}.", menuItem.Reference,
                                                         menuItem.ActionID));
                    }
                    else {
                        // A null bitmap becomes IntPtr.Zero. The last argument is the text with
                        // every '&' removed, so "&Move" becomes "Move".
                        IOTAMenuItem insertedMenu = otaMainMenuSvc.AddMenuItem(menuItem.Reference,
                                                                               menuItem.Location,
                                                                               menuItem.Name, text, (
                                                                                                        bm != null
                                                                                                            ? bm.
                                                                                                                  GetHbitmap
                                                                                                                  ()
                                                                                                            : IntPtr.
                                                                                                                  Zero),
                                                                               text.Replace(
                                                                                            "&", ""));

                        if (menuItem.HelpContext > 0) {
                            insertedMenu.HelpContext = menuItem.HelpContext;
                        }

                        // Checked before the refactoring flag, so this one item always gets the
                        // project category, whichever list it comes from.
                        if ("mnuFormatProjectSources".Equals(insertedMenu.Name)) {
                            insertedMenu.Category = ResManager.CallerResourceProvider().GetString("strProjectCategory");
                        }
                        else if (areRefactoringItems) {
                            insertedMenu.Category = ResManager.CallerResourceProvider().GetString("strRefactoringsCategory");
                        }
                        else {
                            insertedMenu.Category = ResManager.CallerResourceProvider().GetString("strTogetherCategory");
                        }

                        MenuItemAdapter tmpD;
                        if (areRefactoringItems) {
                            tmpD = new RefactoringMenuItemAdapter(insertedMenu);
                        }
                        else {
                            tmpD = new MenuItemAdapter(insertedMenu);
                        }
                        // Both events go to the same adapter, which wraps the inserted item.
                        insertedMenu.Updated += tmpD.Item_Updated;
                        insertedMenu.Executed += tmpD.Item_Executed;
                    }
                }
            }
        }

        /// <summary>
        /// No null checks are made here on the service, the action or its descriptor. The item
        /// keeps the name MENU_SAVE_AS_IMAGE so the handlers can look it up again.
        /// </summary>
        private void addExportToImageMenuItem() {
			IOTAMainMenuService otaMainMenuSvc = ElreviaIDE.GetService(typeof(IOTAMainMenuService)) as IOTAMainMenuService;
			IActionContext tmpContext = ContextCreator.CreateContext(ActionUseArea.Menu, true);
			IAction tmpAction = ActionRegistry.GetAction("$save_as_image");
			string tmpText = tmpAction.GetUIDescriptor(tmpContext).GetUIResourceText(ActionUIResource.MenuText);
			Bitmap tmpIcon = tmpAction.GetUIDescriptor(tmpContext).GetUIResourceImage(ActionUIResource.Icon16x16) as Bitmap;

			IOTAMenuItem tmpItem = otaMainMenuSvc.AddMenuItem(MENU_NAME_FILE_CLOSE_ALL, OTAMenuItemLocation.otamlBefore,
							MENU_SAVE_AS_IMAGE, tmpText, tmpIcon == null ? IntPtr.Zero : tmpIcon.GetHbitmap());
			tmpItem.Category = ResManager.CallerResourceProvider().GetString("strTogetherCategory");
			tmpItem.Updated += exportToImageMenuItem_Updated;
			tmpItem.Executed += exportToImageMenuItem_Executed;
        }

        /// <summary>
        /// Shared by the insert call and exportToImageMenuItem_Updated, which finds the item again
        /// by this name.
        /// </summary>
        private const string MENU_SAVE_AS_IMAGE = "mnuTgSaveAsImage";

        /// <summary>
        /// The item is hidden and disabled first, so every early return or caught exception leaves
        /// it hidden. It becomes visible only when the current module has a file name, that file
        /// opens as a diagram document, and that document reports it can export.
        /// </summary>
        void exportToImageMenuItem_Updated(object sender, EventArgs e) {
			try {
				IOTAMainMenuService otaMainMenuSvc = ElreviaIDE.GetService(typeof(IOTAMainMenuService)) as IOTAMainMenuService;
				IOTAMenuItem item = otaMainMenuSvc.GetMenuItem(MENU_SAVE_AS_IMAGE);

				item.Visible = false;
				item.Enabled = false;


				if (ElreviaIDE.ModuleServices.CurrentModule == null) {
					return;
				}

				if (ElreviaIDE.ModuleServices.CurrentModule.FileName == null) {
					return;
				}

				// The false argument is passed unchanged to GetDiagramDocument; a null result
				// means the module is not a diagram and the item stays hidden.
				Elrevia.Together.InternalAPI.Diagram.IDiagramDocument doc =
						QUAVABEXDiagramDocument.GetDiagramDocument(
                            ElreviaIDE.ModuleServices.CurrentModule.FileName, false);

				if (doc == null) {
					return;
				}

				bool tmpEnabled = doc.CanExportToImage();

				item.Visible = tmpEnabled;
				item.Enabled = tmpEnabled;

			} catch (Exception x) {
				DebugMonitor.TraceException(this, x);
			}
		}

        /// <summary>
        /// Repeats the module, file name and document checks from the update handler, because the
        /// current module can change between the update and the click; any exception is traced and
        /// not rethrown.
        /// </summary>
        void exportToImageMenuItem_Executed(object sender, EventArgs e) {
			try {
				if (ElreviaIDE.ModuleServices.CurrentModule == null) {
					return;
				}

				if (ElreviaIDE.ModuleServices.CurrentModule.FileName == null) {
					return;
				}

				Elrevia.Together.InternalAPI.Diagram.IDiagramDocument doc =
						QUAVABEXDiagramDocument.GetDiagramDocument(
                            ElreviaIDE.ModuleServices.CurrentModule.FileName, false);

				if (doc == null) {
					return;
				}

				doc.ExportToImage();
			} catch (Exception x) {
				DebugMonitor.TraceException(this, x);
			}
		}

        /// <summary>
        /// Both overloads ignore their argument and return the same result as the parameterless
        /// version.
        /// </summary>
        public static IOTAProject getProjectFromContext( IActionContext context ) {
             return getProjectFromContext();
        }

        public static IOTAProject getProjectFromContext( string ident ) {
             return getProjectFromContext();
        }

        /// <summary>
        /// When a selection project exists, it is returned only if valid; an invalid one gives null
        /// without falling back to the project group. The active project of the main group is tried
        /// only when nothing is selected. Any exception also yields null.
        /// </summary>
        public static IOTAProject getProjectFromContext() {
            try {
                IOTAProjectManager tmpProjMan = (IOTAProjectManager) ElreviaIDE.GetService(typeof(IOTAProjectManager));

                IOTAProject tmpProject = tmpProjMan.CurrentSelectionProject;
                if (tmpProject != null) {
                    if (isProjectValid(tmpProject))
                        return tmpProject;
                }
                else {
                    IOTAModuleServices tmpModuleServices = (IOTAModuleServices)ElreviaIDE.GetService(typeof(IOTAModuleServices));
                    IOTAProjectGroup tmpProjGroup = tmpModuleServices.MainProjectGroup;
                    if (tmpProjGroup == null) {
                        return null;
                    }
                    IOTAProject tmpCurrentProj = tmpProjGroup.ActiveProject;
                    if (isProjectValid(tmpCurrentProj))
                        return tmpCurrentProj;
                }
            }
            catch {
            }
            return null;
        }

        public static bool isProjectValid( IOTAProject project ) {
            // A disabled formatter makes every project invalid, whatever its personality.
            if( !ConfigHelper.formatterEnabled() )//is we do not need to format
                return false;

            if( project != null ) {
                string tmpType = project.Personality;
                // The match is a prefix test on the personality string, so any personality
                // beginning with "Delphi" or "CPlusPlus" is accepted and all others are rejected.
                if( tmpType.StartsWith( "Delphi" ) || tmpType.StartsWith( "CPlusPlus" ) ) {
                    return true;
                }
            }
            return false;
        }

        public static string getString( string key ) {
            // If the lookup throws, the key wrapped in exclamation marks is returned, so "strX"
            // becomes "!strX!". If the lookup returns null, null is returned.
            string tmpReturn = "!" + key + "!";
            try {
                tmpReturn = ResManager.CallerResourceProvider().GetString( key );
            }
            catch { }
            return tmpReturn;
        }

        /// <summary>
        /// getString never throws, so the catch only covers string.Format. For example, a format
        /// string with {1} but only one parameter falls back to the raw key, a space and the
        /// parameter, so "strMsg" and "A" give "strMsg A".
        /// </summary>
        public static string getFormatString( string format, string param ) {
            string tmpReturn = null;
            try {
                tmpReturn = string.Format( getString( format ), param );
            }
            catch {
                tmpReturn = format + " " + param;
            }
            return tmpReturn;
        }
    }
}
