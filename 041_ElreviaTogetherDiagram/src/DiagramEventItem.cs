/*
 * Pairs a diagram element with a mutable category bitmask, which DiagramEventGroup.add updates in
 * place as more flags arrive for the same element.
 */
namespace Elrevia.Together.Diagram
{
	class DiagramEventItem : IDiagramEventItem
	{
		private int mCategory;
		private IDElement mDiagramElement;

		//*********************************************************
		// Constructors
		internal DiagramEventItem(IDElement diagel, int category)
		{
			mDiagramElement = diagel;
			mCategory = category;
		}
		
		//*********************************************************
		// Properties
		public int ElementId
		{
			get
			{
				// Read from the element on each call rather than stored, so it follows the
				// element's current Id.
				return mDiagramElement.Id;
			}
		}
		// --------------------------------------------------------
		public IDElement DiagramElement
		{
			get
			{
				return mDiagramElement;
			}
		}
		// --------------------------------------------------------
		public int Category
		{
			get
			{
				return mCategory; 
			}
			set
			{
				mCategory = value;
			}
		}

	}
}
