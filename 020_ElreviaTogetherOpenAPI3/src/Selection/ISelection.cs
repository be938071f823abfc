/*
 * Exposes the current selection as a collection of element ids.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Selection
{
	public interface ISelection {

		IIdCollection SelectedElementIds {
			get;
		}
	}
}
