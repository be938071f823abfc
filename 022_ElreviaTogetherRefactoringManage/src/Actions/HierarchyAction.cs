/*
 * A menu action that opens the hierarchy viewer for the element under the caret or the one
 * selected in a view. The IDE offers it whenever the supported project group has at least one
 * project. CanApply enables it from the license and context checks, and the viewer runs directly
 * inside Apply.
 */
using System;
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using Elrevia.Together.Refactoring.Manager.Hierarchy;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.Refactoring.Manager.Actions
{
	public class HierarchyAction : AbstractAction
	{
		public HierarchyAction(){
			Initialize(CreateInitializer());
		}

		/// <summary>
		/// Registers the action under the hierarchy group for the popup, the active window and the
		/// main menu. It applies to class, interface, struct, enum, operation, property and
		/// attribute subjects.
		/// </summary>
		private ActionInitializer CreateInitializer()
		{
			ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$hierarchy", 0);
			uiDescriptor.SetUIResourceText(ActionUIResource.Text,
				I18n.getInstance().loadString("dcm_text_hierarchy"), null);
			ActionInitializer initializer = new ActionInitializer(RefactoringActionsIDs.HIERARCHY_MENU_GROUP, uiDescriptor);
			initializer.Id = RefactoringActionsIDs.HIERARCHY_ID;
			initializer.Kind = ActionKind.Secondary;
			initializer.UIDescriptor = uiDescriptor;
			initializer.UseAreas.Add(ActionUseArea.Popup);
			initializer.UseAreas.Add(ActionUseArea.ActiveWindow);
			initializer.UseAreas.Add(ActionUseArea.MainMenu);
			initializer.Subjects.Add("rc:Class");
			initializer.Subjects.Add("rc:Interface");
			initializer.Subjects.Add("rc:Struct");
			initializer.Subjects.Add("rc:Enum");
			initializer.Subjects.Add("rc:Operation");
			initializer.Subjects.Add("rc:Property");
			initializer.Subjects.Add("rc:Operation");
			initializer.Subjects.Add("rc:Attribute");
			return initializer;
		}

		public override bool Apply(IActionContext objContext)
		{
            try {
                //no post, directly execute facility code 
                HierarchyViewer viewer = new HierarchyViewer(ActionUtils.getRefactoringInvocationContext());
                viewer.show();
                return true;
			}
			catch (RefactoringException re) {
				// On a refactoring failure the message is shown under the hierarchy title and
				// Apply returns false.
				UiUtils.messageBox(re.Message,
					I18n.getInstance().loadString("hierarchy.err.title"), MBType.ERROR);
                return false;
			}
		}

        public override bool IsApplicable(Elrevia.Together.OpenAPI3.Actions.IActionContext objContext)
        {
            return 0 < ProjectManagerAccess.Instance.SupportedGroup.ProjectCount;
        }

		/// <summary>
		/// Any editor context that has a file qualifies. A selection must hold exactly one
		/// SciClass. A class qualifies only when its implements list has an entry, while an
		/// interface or enum always qualifies. Other kinds, several objects or a null context fail.
		/// </summary>
		public override bool CanApply(IActionContext objContext)
		{
            if (!ActionUtils.checkLicence()) {
                return false;
            }
			RefactoringInvocationContext context = ActionUtils.getRefactoringInvocationContext();
			if (context != null) {
				if (context.File != null) {
					return true;
				}
				else {
					SciObject[] objs = context.SciObjects;
					if ((objs.Length == 1) && (objs[0] is SciClass)) {
						SciElementKind kind = ((SciClass)(objs[0])).Kind;
						if (kind == SciElementKind.CLASS) {
							// MoveNext on a fresh enumerator is true only when the inheritance
							// list is non-empty.
							return ((SciClass)(objs[0])).ImplementsList.Inheritences.GetEnumerator().MoveNext();
						}
						else if (kind == SciElementKind.INTERFACE || kind == SciElementKind.ENUM) {
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
