namespace Elrevia.Together.Diagram.Basics.Diagram.Util {

	/// <summary> The base implementation of a diagram filter.<br>
	///
	/// This class implements the interface <code>IDiagramFilter</code>.<br>
	///
	/// @version $Revision: 1.2 $
    /// </summary>
	public abstract class BaseFilter : IDiagramFilter {
		/// <summary>
		/// Fixed at construction and exposed through Category; a null category is stored as given.
		/// </summary>
		private System.String myCategory;

		/// <summary> Determine whether the specified diagram element should be hidden in
		/// the specific category.
		/// </summary>
	    /// <param name="diagramElement">the specified diagram element.
	    /// </param>
		/// <returns> <code>true</code> if the specific diagram element should be
		/// hidden, <code>false</code> otherwise.
		/// </returns>
		abstract public bool isToHide(IDiagramElement diagramElement);

		/// <summary> Constructs a new <code>BaseFilter</code> instance which filters
		/// diagram elements in a specific category.
		/// </summary>
	    /// <param name="category">the category of diagram elements.
	    /// </param>
		public BaseFilter(System.String category) {
			// Subclasses decide what to hide; this base only holds the category the filter is
			// registered under.
			myCategory = category;
		}

		/// <summary> Gets category of this filter.
		/// </summary>
		/// <returns> the category
		/// </returns>
		public string Category {
			get {
				return myCategory;
			}
		}
	}
}
