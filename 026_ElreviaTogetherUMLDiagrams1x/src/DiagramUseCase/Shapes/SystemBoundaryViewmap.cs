/*
 * Gives the system boundary its viewmap and shape: a container with rounded corners allowed that
 * stacks stereotype, name and a content area for other diagram elements. The viewmap forwards
 * adding and removing children to the shape, and it picks each child's shape view from the
 * parent's own view.
 */
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using static Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout;
using Elrevia.Together.DrawingSurface.ShapeLayout;


namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
	public class SystemBoundaryViewmap : MutableNodeViewmap {
		
		public SystemBoundaryViewmap() {}

		/// <summary>
		/// Children take the "Top" view only when the boundary itself is shown as "Top"; any other
		/// parent view gives "Nothing". In C#, string == compares contents, not references.
		/// </summary>
		public override string getChildShapeView(IDiagramElement parent, Reference reference) {
		  if ("Top" == parent.ShapeView) {
		    return "Top";
		  }
		  return "Nothing";
		}
		
		public override bool addChildElement(IDiagramElement parent, IDiagramElement child) {
			// Assumes the parent was created by this viewmap; a parent of any other shape type
			// makes the cast throw InvalidCastException.
			return ((SystemBoundaryShape)parent).addDiagramElement(child);
		}
		
		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child) {
			return ((SystemBoundaryShape)parent).removeDiagramElement(child);
		}
        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new SystemBoundaryShape(reference, parent);
		}
	}

	public class SystemBoundaryShape : LayoutableContainerTopShape {
		
		public SystemBoundaryShape(Reference reference, IDiagramElement parent) : base(reference, parent) {
		
			ContentShape.PreferredSize = new System.Drawing.Size(150, 200);
			
			this.DefaultContainer.add(StereotypeShape);
			this.DefaultContainer.add(NameLabelShape);
			// The content area is added last and marked to use the extra space left after the
			// stereotype and name; 150 by 200 is only its preferred size.
			this.DefaultContainer.add(ContentShape, new Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));
		}
		
		protected override bool AllowRoundCorners { get { return true; } }
	}//SystemBoundaryShape
}
