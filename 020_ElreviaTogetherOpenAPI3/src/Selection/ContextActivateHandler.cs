/*
 * Delegate type for both ContextActivated and ContextDeactivated; it receives the selection
 * context concerned.
 */
namespace Elrevia.Together.OpenAPI3.Selection
{
	public delegate void ContextActivateHandler(ISelectionContext context);
}
