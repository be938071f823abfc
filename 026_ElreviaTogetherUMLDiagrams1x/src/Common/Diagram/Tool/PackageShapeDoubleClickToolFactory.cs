using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Tool {
	/* This class defines the double click edit operation for package shape. */
	public class PackageShapeDoubleClickToolFactory : IToolFactory {

		public PackageShapeDoubleClickToolFactory() {
		}

		/// <summary>
		/// Each call gives a new tool, so no edit state carries over between double clicks.
		/// </summary>
		public ITool createTool() {
			return new PackageShapeDoubleClickTool();
		}
	}
}
