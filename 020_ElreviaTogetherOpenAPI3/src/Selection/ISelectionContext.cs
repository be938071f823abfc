/*
 * Declares a selection source with its current selection, switches to enable or disable it, and
 * events for selection change, activation and deactivation.
 */
namespace Elrevia.Together.OpenAPI3.Selection
{
	public interface ISelectionContext {

		ISelection Selection {
			get;
		}

		void EnableSelection();

		void DisableSelection();

		event SelectionChangeHandler SelectionChanged;

		event ContextActivateHandler ContextActivated;

		event ContextActivateHandler ContextDeactivated;
	}
}
