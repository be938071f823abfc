/*
 * Shows a swim lane as a container shape. Its viewmap creates a SwimLaneShape and sends child add
 * and remove calls to that shape. The shape stacks the stereotype, the name and a content area.
 * The content area takes any extra space in the stack layout, so nested elements have room.
 */
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using static Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout;

using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.UMLDiagrams1x.Common.Diagram;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes
{
	public class SwimLaneViewmap : MutableNodeViewmap
	{	
		public SwimLaneViewmap() : base()
		{
		}

		public override string getChildShapeView(IDiagramElement parent, Reference reference)
		{
			// Children get a "Top" view only when the lane itself is shown as "Top". Under any
			// other parent view they get "Nothing".
			return "Top" == parent.ShapeView ? "Top" : "Nothing";
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{			
			return new SwimLaneShape(reference, parent);
		}

		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// The parent must be a SwimLaneShape, or the cast throws InvalidCastException. The
			// result comes from the shape's own add.
			return ((SwimLaneShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// Has the same cast requirement as add. The shape reports whether the removal
			// happened.
			return ((SwimLaneShape)parent).removeDiagramElement(child);
		}
	}

	public class SwimLaneShape : LayoutableContainerTopShape
	{
		/// <summary>
		/// Returning true lets the lane be drawn with rounded corners.
		/// </summary>
		protected override bool AllowRoundCorners
		{
			get
			{
				return true;
			}
		}

		public SwimLaneShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
			((NodeShape)ContentShape).PreferredSize = new Size(150, 200);
			
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			// USEEXTRASPACE gives the content area the space left over after the two labels.
			DefaultContainer.add(ContentShape, new Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));
		}
	}
}
