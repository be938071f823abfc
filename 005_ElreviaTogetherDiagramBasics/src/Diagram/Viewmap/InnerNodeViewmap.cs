namespace Elrevia.Together.Diagram.Basics.Diagram.Viewmap {
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
	
	/// <summary>
	/// Represents the viewmap for creating an inner node diagram elements.
	/// </summary>
	public abstract class InnerNodeViewmap: BaseViewmap
	{
		/// <summary>
		/// Constructor of an InnerNodeViewmap. 
		/// </summary>
		protected InnerNodeViewmap() : base()
		{}

		
		/// <summary>
		/// Creates a new inner node diagram element representing the reference pointed out by 
		/// a passed reference.
		/// </summary>
		/// <param name="reference">the reference for which the inner node representation is to be created</param>
		/// <param name="view">the view of the diagram element to be created</param>
		///   Should be one of the constants defined in ICommonViewmap
		/// <param name="parent">the parent diagram element</param>
		/// <returns>the created diagram element</returns>
		public override IDiagramElement createDiagramElement(Reference reference, 
			IDiagramElement parent, System.String view)
		{
			IDiagramElement result = null;

			// Any view other than "Inner" yields null.
			if ("Inner".Equals(view)) 
			{
				// By default a member compartment will be created. 
				result = createInnerDiagramElement(reference, parent);
				if (result == null) 
				{
					// Fallback when the subclass returns null, so an inner view always gets an
					// element.
					result = new InnerMemberShape(reference, parent, true);
				}
			}

			return result;			
		}
		
 		
		/// <summary>
		/// Create a specific inner node element.
		/// </summary>
		/// <param name="reference">the reference</param>
		/// <param name="parent">the parent</param>
		/// <returns>an inner diagram node element</returns>
		protected abstract IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent);
	}
}
