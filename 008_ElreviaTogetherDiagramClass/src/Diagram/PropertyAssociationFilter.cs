/*
 * Hides an association link on the diagram when the code element at the link's source end is a
 * compound member; every other link stays visible.
 */
namespace Elrevia.Together.DiagramClass.Diagram
{
	using Elrevia.Together.Diagram.Basics.Diagram.Util;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
	using Elrevia.SCI;

	public class PropertyAssociationFilter : BaseFilter
	{
		public PropertyAssociationFilter(System.String category) : base(category) {}

		public override System.Boolean isToHide(IDiagramElement diagel)
		{
			System.Boolean toHide = false;
			Entity entity = diagel.ElementEntity;
			// The cast assumes the diagram element wraps a link, and any other entity throws here.
			Link link = (Link) entity;
			Element source = link.Source;
			SciElement sciElement = SciHelper.FindSciElement(source);
			if (sciElement is SciCompoundMember)
			{
				toHide = true;
			}
			return toHide;
		}
	}
}
