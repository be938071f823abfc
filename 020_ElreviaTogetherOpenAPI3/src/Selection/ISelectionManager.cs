/*
 * Declares the manager that selection contexts register with. It exposes an overall selection and
 * the active context's selection, and declares registerContext and unregisterContext as a pair.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Windows.Forms;


namespace Elrevia.Together.OpenAPI3.Selection
{
	public interface ISelectionManager {

		ISelection Selection {
			get;
		}

		ISelection ActiveContextSelection {
			get;
		}

		void registerContext( ISelectionContext context );

		void unregisterContext( ISelectionContext context );
	}
}
