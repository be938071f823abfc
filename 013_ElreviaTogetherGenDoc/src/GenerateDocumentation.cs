/*
 * Shows the documentation dialog for the selected entity and, only when the user confirms with OK,
 * runs a DocCommand with the dialog's optioner and tracer.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.GenDoc {
	public class GenerateDocumentation {
		public GenerateDocumentation(Entity selElement) {
			myContextElement = selElement;
		}

		public void run() {
			GenDocDialog genDocDialog = new GenDocDialog(myContextElement);
			if (genDocDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {

				GenDocOptioner optioner = genDocDialog.optioner();
				GenDocTracer traser = genDocDialog.tracer();

				// The optioner and tracer are taken from the dialog before it closes, and the
				// dialog closes before the command runs.
				genDocDialog.Close();

				(new GenDocDialog.DocCommand(optioner, traser)).execute();
			}	
		}
		private Entity myContextElement;
	}
} // namespace Elrevia.Together.GenDoc
