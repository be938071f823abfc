/*
 * Registers the diagram viewmaps for pattern nodes and pattern links by element type. It then
 * attaches the link's label and supplier-role satellite viewmaps to "DesignPatternLink".
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DesignPatterns.Model.Shapes
{
    public class PatternDiagramExtensionProvider : DiagramExtensionProvider
    {
        public PatternDiagramExtensionProvider(string group)
            : base(group)
        {
            addViewmap(new object[] { "Pattern", new PatternViewmap()});
            addViewmap(new object[] { "DesignPatternLink", new PatternLinkViewmap() });
            // The satellites come from the same shared list that PatternLinkViewmap builds on
            // first request.
            Elrevia.Together.Diagram.Basics.Diagram.Util.ViewmapRegistrationUtil.addSatelliteViewmaps(
				this, "DesignPatternLink", PatternLinkViewmap.getSatelliteViewmaps());
        }
    }
}
