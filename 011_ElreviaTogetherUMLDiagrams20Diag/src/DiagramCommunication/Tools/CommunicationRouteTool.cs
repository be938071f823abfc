/*
 * Provides a route tool for communication diagrams that never routes: routeLink does nothing and
 * canRouteLink refuses every element. The factory gives out these tools.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Tools {
    public class CommunicationRouteTool : BaseRouteLinkTool {

        public CommunicationRouteTool() : base() {
        }

    	protected override void routeLink() {
    	}

        protected override bool canRouteLink(IDiagramElement node) {
            return false;
        }
    }

    internal class CommunicationRouteToolFactory : IToolFactory {

        internal CommunicationRouteToolFactory() {
        }
        
        /// <summary>
        /// Each call builds a fresh tool, so no tool state is shared between callers.
        /// </summary>
        public ITool createTool() {
            return new CommunicationRouteTool();
        }
    }
}
