namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>This class provides the logic for creating component diagram shapes.</summary>
	/// <seealso cref="IDiagramElement"/>
	/// <seealso cref="MutableNodeViewmap"/>
	public class ComponentViewmap : MutableNodeViewmap
	{
        /// <summary>Implements <see cref="IViewmap.getChildShapeView(IDiagramElement, Reference)"/>.</summary>
		/// <returns>the root shape type based on reference metaclass, or "Nothing" if there is no view for this refrence</returns>
        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            // Only a parent using the "Top" view gets "Top" child shapes; every other parent shows
            // its children as "Nothing".
            if ("Top" == parent.ShapeView)
                return "Top";
            else
                return "Nothing";
        }

        /// <summary> Implements <see cref="MutableNodeViewmap.createTopShape(Reference, IDiagramElement)"/>.
		/// </summary>
        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new ComponentShape20(reference, parent);
        }

		/// <summary> Implements <see cref="MutableNodeViewmap.addChildElement(IDiagramElement, IDiagramElement)"/>.
		/// </summary>
        public override bool addChildElement(IDiagramElement parent,IDiagramElement child)
        {
            // Assumes the parent is always a ComponentShape20, which is what createTopShape
            // produces; any other shape causes an invalid cast.
            return ((ComponentShape20)parent).addDiagramElement(child);
        }

		/// <summary>
		/// Implements <see cref="MutableNodeViewmap.removeChildElement(IDiagramElement, IDiagramElement)"/>.
		/// </summary>
        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
            return ((ComponentShape20)parent).removeDiagramElement(child);
		}
	}
}
