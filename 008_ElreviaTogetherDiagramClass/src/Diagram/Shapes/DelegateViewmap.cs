namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>
	/// Title: DelegateViewmap
	/// </summary>
	/// <version>   @version   $Revision$ $Date$ </version>
	/// <threading>not thread safe</threading>
	public class DelegateViewmap : MutableNodeViewmap
	{
		public DelegateViewmap() : base() {}

		// --- class methods ---

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			// Top-level delegates get DelegateShape.
			return new DelegateShape(reference, parent);
		}

		/// <summary>
		/// Create an innerShape.
		/// </summary>
		/// <param name="reference">The reference of an element which will be drawn on node.</param>
		/// <param name="parent">The parent of the returned element.</param>
		/// <since>eCF1.5, JF2009.3</since>
		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			// Inner references get InnerDelegateShape, so this viewmap also covers delegates drawn
			// inside another node.
			return new InnerDelegateShape(reference, parent);
		}
	}
}
