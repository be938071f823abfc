/*
 * A dynamic submenu that rebuilds its items each time the IDE asks for them. It creates one
 * DynamicRefactoringAction for each refactoring that supports the selection's language and reports
 * its action as enabled. The language comes from the selected SCI objects, which must all share
 * one project. Library elements, objects from several projects and an empty context give an empty
 * menu. The submenu itself does nothing in Apply; the items carry the work.
 */
using System;
using System.Collections;
using System.Reflection;
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.Diagnostics;
using IAction = Elrevia.Together.OpenAPI3.Actions.IAction;

namespace Elrevia.Together.Refactoring.Manager.Actions
{
	internal class RefactoringSubmenu : AbstractAction, IDynamicAction 
    {

		public RefactoringSubmenu():base()
		{
			Initialize(CreateInitializer());
        }
		/// <summary>
		/// Registers the submenu under REFACTORING_DSECT_ID for the popup, the active window and
		/// the main menu. Its subjects range from classes and members to namespaces and package
		/// diagrams.
		/// </summary>
		private ActionInitializer CreateInitializer()
		{
			ActionInitializer ret = new ActionInitializer();
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(
                RefactoringActionsIDs.REFACTORING_MENU_GROUP, 20);
            uiDescriptor.SetUIResourceText(ActionUIResource.Text,
                "dcm_text_refactoring", ResProvider);
            uiDescriptor.SetUIResourceImage(ActionUIResource.SmallImage,
                "refactoring", ResProvider);
			ret.Id = RefactoringActionsIDs.REFACTORING_DSECT_ID;
			ret.Kind = ActionKind.Secondary;
			ret.UIDescriptor = uiDescriptor;
			ret.UseAreas.Add(ActionUseArea.Popup);
			ret.UseAreas.Add(ActionUseArea.ActiveWindow);
			ret.UseAreas.Add(ActionUseArea.MainMenu);
			ret.Subjects.Add("rc:Class");
            ret.Subjects.Add("rc:AssociationClass");
            ret.Subjects.Add("rc:Delegate");
            ret.Subjects.Add("rc:Enum");
            ret.Subjects.Add("rc:EnumValue");
            ret.Subjects.Add("rc:Struct");
			ret.Subjects.Add("rc:Event");
			ret.Subjects.Add("rc:Indexer");
			ret.Subjects.Add("rc:Property");
			ret.Subjects.Add("rc:Interface");
			ret.Subjects.Add("rc:Operation");
			ret.Subjects.Add("rc:Attribute");
			ret.Subjects.Add("rc:Namespace");
			ret.Subjects.Add("Package Diagram");
			return ret;
		}

		/// <summary>
		/// Resources are looked up in the assembly of the code that calls this getter.
		/// </summary>
		protected IResProvider ResProvider
		{
            get{
                return ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetCallingAssembly());
            }
        }

		/// <summary>
		/// For an editor context, returns the file's language. For a selection, returns the
		/// language of the shared project. Returns null when the objects span projects or when the
		/// array is empty or null.
		/// </summary>
		private string getLanguage(RefactoringInvocationContext context){
			SciFile file = context.File;
			if (file != null) {
				return file.Language;
			}else{
				SciObject[] objects = context.SciObjects;
				if (objects != null) {
					SciProject proj = null;
					foreach (SciObject obj in objects) {
						if (proj == null) {
							proj = obj.Project;
						}else if (!proj.Equals(obj.Project)) {
							return null;
						}
					}
					if (proj != null) {
						return proj.Language;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// lazily constructs the actions
		/// </summary>
		/// <param name="objContext">The context of the Actions</param>
		/// <returns>The list of single actions in this menu</returns>
		public IAction[] Actions(IActionContext objContext)
		{
            try{
                // Uses the action context's subjects rather than the global selection, so the menu
                // reflects what the IDE passed in.
                RefactoringInvocationContext context = ActionUtils.getRefactoringInvocationContext(objContext);
                if (context == null) {
                    return new IAction[0];
                }
                String language = getLanguage(context);
                if (language == null) return new IAction[0];
                if (IsLibraryElement(objContext, null)) {
                    return new IAction[0];
                }

				// The priority grows only when an item is added, so the enabled entries get 0, 1,
				// 2 and so on in list order.
				IRefactoring[] refactorings = RefactoringManager.Instance.getRefactoringList();
                ArrayList actions = new ArrayList();
				int priority = 0;
                foreach (IRefactoring refactoring in refactorings) {
					String id = refactoring.Id;
					// ChangeParameters and ExtractMethod are left out for the "delphi" language
					// before the language check runs.
					if ((id.Equals("ChangeParameters") 
                    || id.Equals("ExtractMethod")) && language.Equals("delphi")) continue;
				if (refactoring.canProcessLanguage(language)) {
					com.elrevia.refactoring.api.IAction action = refactoring.getAction(context);
					if (action.Enabled) {
						ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(
							"$refactoring", priority++);
						uiDescriptor.SetUIResourceText(
							ActionUIResource.Text, action.Text, null);
						// The item id is the dynamic prefix plus the refactoring id, such as
						// "$refactoring.context.ExtractMethod".
						ActionInitializer initializer = new ActionInitializer(
							"$refactoring.context." + refactoring.Id,
							uiDescriptor);
						actions.Add(new DynamicRefactoringAction(
							initializer, action));
					}
				}
				}
				return (IAction[])actions.ToArray(typeof(IAction));
            }catch(Exception e){
                // Any failure is traced and yields an empty submenu instead of propagating.
                DebugMonitor.TraceException(this, e);
                return new IAction[]{};
            }
        }
		/// <summary>
		/// A library element hides the submenu; otherwise the base class decides.
		/// </summary>
		public override bool IsApplicable(IActionContext objContext) 
		{
        	if (IsLibraryElement(objContext, null)) {
				return false;
			}
			return base.IsApplicable(objContext);
		}
        
        /// <summary>
        /// Returns false because choosing the submenu itself performs nothing.
        /// </summary>
        public override bool Apply(IActionContext objContext){
            return false;
        }
    }
}
