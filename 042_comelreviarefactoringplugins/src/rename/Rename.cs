/*
 * Builds the menu action for renaming whatever is selected when a refactoring is invoked.
 * getAction reads the selected objects from the context and picks a worker by element kind. Each
 * worker gets a parameters object built from that element. A dummy action comes back instead when
 * nothing usable is selected or when a read-only element is not a local or catch parameter.
 * Otherwise the action carries the worker's menu text and hands the worker to run when performed.
 */
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.bases;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.rename
{
	public class Rename : RefactoringBase
    {
		protected override string WrongSelectionMessage => I18n.getInstance().loadString("Rename.selectionShould");

		public override string Id => "Rename";

		private string DefaultMenuItemName => I18n.getInstance().loadString("Rename.menuitem.text");

		public override IAction getAction(RefactoringInvocationContext context)
        {
            var selectedElements = RefactoringUtils.getSciObjectsFromContext(context);
		
			// An empty selection yields a dummy action with the default menu text only.
			if (selectedElements.Length == 0)
            {
		    	return getDummyAction(DefaultMenuItemName);
            }

			RenameWorkerBase worker = null;
			var enabled = false;
			if (selectedElements.Length == 1)
			{
				var selectedSciObject = selectedElements[0];

				if (selectedSciObject is SciElement || selectedSciObject is SciNamespaceDeclaration)
				{
                    // A namespace declaration is resolved to the namespace it declares, so it
                    // reaches the enum_Namespace case below.
                    var selectedSciElement = (selectedSciObject is SciNamespaceDeclaration) ? ((SciNamespaceDeclaration)selectedSciObject).Namespace : (SciElement) selectedElements[0];

					// A deleted element still gets a real action, but one that is disabled.
					enabled = !selectedSciElement.Deleted;
					
					// Local variables and catch parameters skip the read-only check; any other
					// read-only element gets a dummy action carrying the read-only message.
					if (SciTools.isLocalVariable(selectedSciElement) == false
						&& SciTools.isCatchParameter(selectedSciElement) == false
						&& selectedSciElement.ReadOnly == true)
					{
						return getDummyAction(DefaultMenuItemName, I18n.getInstance().loadString("comonErrors.readonly"));
					}

					// Only the kinds listed get a worker; any other kind falls through to default
					// and leaves worker null.
					switch (selectedSciElement.Kind)
					{
						case SciElementKind.enum_Class:
						case SciElementKind.enum_Enum:
				        case SciElementKind.enum_EnumState:
						case SciElementKind.enum_GenericParameter:
						case SciElementKind.enum_Interface:
						case SciElementKind.enum_StateMachine:
						case SciElementKind.enum_State:
							worker = RenameClassWorker.Create(new RenameParameters(selectedSciElement));
							break;

                        case SciElementKind.enum_Namespace:
							worker = new RenameNamespaceWorker(new RenameParameters(selectedSciElement));
							break;

						case SciElementKind.enum_Event:
						case SciElementKind.enum_Function:
						case SciElementKind.enum_Procedure:
						case SciElementKind.enum_Method:
							// Member kinds use RenameMemberParameters, which adds the override and
							// ancestor flags.
							worker = new RenameMemberWorker(new RenameMemberParameters((SciMember) selectedSciElement));
							break;

                        //For parameters and local variables
                        case SciElementKind.enum_LocalVariable:
						case SciElementKind.enum_FormalParameter:
						case SciElementKind.enum_Exception:
							worker = new RenameVariableWorker(new RenameParameters(selectedSciElement));
							break;

						case SciElementKind.enum_Operation:
							worker = new RenameOperationWorker(new RenameOperationParameters((SciMethod) selectedSciElement));
							break;

						default:
							break;
					}
				}
			}

		    // Reached with a null worker for multi-selections, objects that are neither elements
		    // nor namespace declarations, and unhandled kinds.
		    if (worker == null)
		    {
		        return getDummyAction(DefaultMenuItemName);
		    }

			var finalWorker = worker;
			return new AnonymousClassActionBase(finalWorker, this, worker.MenuitemText, enabled);
		}

		/// <summary>
		/// Action returned to the caller; performing it calls run on the enclosing Rename with the
		/// worker chosen in getAction.
		/// </summary>
		private class AnonymousClassActionBase : AbstractRefactoring.ActionBase
		{
			public AnonymousClassActionBase(RenameWorkerBase finalWorker, Rename enclosingInstance, string text, bool enabled) : base(text, enabled)
			{
				this.finalWorker = finalWorker;
				this.enclosingInstance = enclosingInstance;
			}
			public override void actionPerformed()
			{
				enclosingInstance.run(finalWorker);
			}
			private RenameWorkerBase finalWorker;
			private Rename enclosingInstance;
		}
	}
}
