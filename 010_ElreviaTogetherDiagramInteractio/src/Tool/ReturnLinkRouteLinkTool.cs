/*
 * Route-link tool for return links that turns rerouting off: canRouteLink refuses every node and
 * routeLink does nothing.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;

namespace Elrevia.Together.DiagramInteraction.Tool
{
	public class ReturnLinkRouteLinkTool:BaseRouteLinkTool
	{
		public ReturnLinkRouteLinkTool():base()
		{
		}
		
		protected override void routeLink()
		{
		}
	 
		protected override bool canRouteLink(IDiagramElement node)
		{
			return false;
		}
	}
}
