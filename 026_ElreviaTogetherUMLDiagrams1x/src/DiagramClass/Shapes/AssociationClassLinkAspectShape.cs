using System.Collections;

using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
	/// <summary>
	/// Class that represents the ASSOCIATION_CLASS_LINK_ASPECT shape type of the class diagram
	/// </summary>
	public class AssociationClassLinkAspectShape : TopShape
	{
		/// <summary>
		/// Public construcotr with parameters
		/// </summary>
		/// <param name="reference"></param>
		/// <param name="parent"></param>
		public AssociationClassLinkAspectShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
		
		/// <summary>
		/// Create the specific model element figure shape 
		/// </summary>
		/// <returns>The figure</returns>
		protected override AbstractFigure createFigure()
		{
			// The activity diagram's decision figure is reused so the node draws as a diamond.
			DecisionFigure figure = new DecisionFigure();
			return figure;
		}
		
		/// <summary>
		/// Create a default container, override for non container element
		/// null for no container
		/// </summary>
		/// <returns>The container</returns>
		protected override Elrevia.Together.DrawingSurface.ILayoutableShapeContainer createDefaultContainer()
		{
			// Null tells the base shape this node has no container, so no other diagram elements
			// can be placed inside it.
			return null;
		}
		
		/// <summary>
		/// Method called when we're creating the handles (node handle only -for creating links)
		/// </summary>
		/// <param name="selfHandles"></param>
		protected override void createLinkHandles(ArrayList selfHandles)
		{
			// A single handle on the left side is added to the caller's list; the list's other
			// entries are left as they are.
			selfHandles.Add(new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.LEFT));
		}
		
	}
}
