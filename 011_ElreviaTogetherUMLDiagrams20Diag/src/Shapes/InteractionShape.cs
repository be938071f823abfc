/*
 * Draws an interaction as a named, stereotyped node, 100 by 30 by default. Its container holds, in
 * this order, a pentagon tag with the "Interaction.SequencePrefix" resource text, the stereotype
 * and the name label. InteractionViewmap uses it on every diagram other than sequence and
 * communication diagrams.
 */
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InteractionShape : NamedStereoTopShape {
		private TextShape pentagon;

		public InteractionShape(Reference reference, IDiagramElement parent) : base(reference, parent) {
			PreferredSize = new System.Drawing.Size(100, 30);
			DefaultContainer.Insets = new Elrevia.Together.DrawingSurface.Insets(0, 0, 5, 0);

			pentagon = new PentagonShape();
			pentagon.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Interaction.SequencePrefix");

			DefaultContainer.add(pentagon);
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
		}
 		
	}
}
