namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>
	/// Title: TypedefViewmap
	/// </summary>
	/// <version>   @version   $Revision$ $Date$ </version>
	/// <threading>not thread safe</threading>
	public class TypedefViewmap : MutableNodeViewmap
	{
		public TypedefViewmap() : base() {}

		// --- class methods ---

		/// <summary>
		/// Create an innerShape.
		/// </summary>
		/// <param name="reference">The reference of an element which will be drawn on node.</param>
		/// <param name="parent">The parent of the returned element.</param>
		/// <since>eCF1.5, JF2009.3</since>
		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			// Inner typedefs reuse InnerStructShape, so they lack the typedef mark that the
			// top-level shape shows.
			return new InnerStructShape(reference, parent);
		}

		/// <summary>
		/// Create a top shape.
		/// </summary>
		/// <param name="reference">The reference of an element which will be drawn on node.</param>
		/// <param name="parent">The parent of the returned element.</param>
		/// <since>eCF1.5, JF2009.3</since>
		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			// Top-level typedefs get TypedefShape, which draws the typedef mark above the
			// stereotype and name.
			return new TypedefShape(reference, parent);
		}
	}
}
