/*
 * Supplies satellite label text for interfaces through one lazily created instance. It answers
 * with the element's alias or qualified name, whatever property is asked for.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the property provider for the interface satellite shape */
	public class InterfaceSatellitePropertyProvider : ISatellitePropertyProvider {

		private static ISatellitePropertyProvider ourInstance;

		private InterfaceSatellitePropertyProvider() {
		}

		public string GetValue(IDiagramElement diagel, string propertyName) {
			return InplaceUtils.getAliasOrFQNameText(diagel);
		}

		public static ISatellitePropertyProvider Instance {
			get {
				// The instance is created on the first access and then reused for every later
				// call.
				if(ourInstance == null) {
					ourInstance = new InterfaceSatellitePropertyProvider();
				}
				return ourInstance;
			}
		}
	}
}
