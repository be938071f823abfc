using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Tool {
	/* This class defines the functionality for route link operation. */
	class AssociationClassConnectorLinkRouteTool : BaseRouteLinkTool {

		public AssociationClassConnectorLinkRouteTool() : base() {
		}

		/// <summary>
		/// Always refuses, so links handled by this tool can never be rerouted to another node.
		/// </summary>
		protected override bool canRouteLink(IDiagramElement node) {
			return false;
		}
	}
}
