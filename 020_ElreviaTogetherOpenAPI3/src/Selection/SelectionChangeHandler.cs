/*
 * Delegate for SelectionChanged; it passes the context and the selectedDelta id collection.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Selection
{
	public delegate void SelectionChangeHandler(ISelectionContext context, IIdCollection selectedDelta);
}
