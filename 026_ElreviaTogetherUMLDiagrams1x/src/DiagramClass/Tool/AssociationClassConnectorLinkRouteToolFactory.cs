using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Tool {
	/* This class creates the tool for route link operation. */
	class AssociationClassConnectorLinkRouteToolFactory : IToolFactory {
		public AssociationClassConnectorLinkRouteToolFactory() {
		}

		/// <summary>
		/// Each call returns a new tool, so no routing state is shared between uses.
		/// </summary>
		public ITool createTool() {
			return new AssociationClassConnectorLinkRouteTool();
		}
	}
}
