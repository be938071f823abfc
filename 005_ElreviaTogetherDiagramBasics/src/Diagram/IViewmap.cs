using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IViewmap
    {
        /// <summary>   Resolve container.   </summary>
        /// <param name="reference"> The reference.  </param>
        /// <param name="diagram">   The diagram.    </param>
        /// <returns>Reference to parent element.</returns>
        Reference resolveContainer(Reference reference, IDiagramDrawing diagram);

        /// <summary>
        /// Builds the diagram element for a model reference under the given parent with the given
        /// type.
        /// </summary>
        IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string type);

        bool doesElementHaveToBeRebuiltOnModify(IDiagramElement diagel);

        /// <summary>
        /// The returned string names a child view, such as the values in ShapeViews.
        /// </summary>
        string getChildShapeView(IDiagramElement parent, Reference reference);

        bool addChildElement(IDiagramElement parent, IDiagramElement child);

        bool removeChildElement(IDiagramElement parent, IDiagramElement child);

        /// <summary>
        /// Tells whether removing this child forces the parent to be rebuilt.
        /// </summary>
        bool doesParentHaveToBeRebuiltOnChildRemove(IDiagramElement parent, IDiagramElement child);
    }
}
