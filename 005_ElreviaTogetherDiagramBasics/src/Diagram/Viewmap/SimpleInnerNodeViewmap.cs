namespace Elrevia.Together.Diagram.Basics.Diagram.Viewmap
{
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

    /// <summary>
    /// Represents the viewmap for creating an inner node diagram elements.
    /// </summary>
    public class SimpleInnerNodeViewmap : InnerNodeViewmap
    {
        /// <summary>
        /// Constructor of an SimpleInnerNodeViewmap. 
        /// </summary>
        public SimpleInnerNodeViewmap()
            : base()
        { }

        /// <summary>
        /// Creates a new inner node diagram element representing the reference pointed out by 
        /// a passed reference.
        /// </summary>
        /// <param name="reference">the reference for which the inner node representation is to be created</param>
        /// <param name="parent">the parent diagram element</param>
        /// <returns>the created diagram element</returns>
        protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
        {
            // Always builds the same member shape as the base fallback.
            return new InnerMemberShape(reference, parent, true);
        }
	}
}
