namespace Elrevia.Together.Diagram.Basics.Diagram.Util
{
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Utils;

	/// <summary>
	/// A diagram filter implementation for filtering all diagram elements
	/// @version $Revision: 1.1 $
	/// </summary>
	public class TrueFilter : BaseFilter
	{

		/// <summary>
		/// Construct a TrueFilter with a specified category.
		/// </summary>
		/// <param name="category">the category.</param>
		public TrueFilter (System.String category) : base(category)
		{
		}

		/// <summary>
		/// Determine whether a specific diagram element should be hidden
		/// in this filter.
		/// </summary>
		/// <param name="diagramElement">the diagram element.</param>
		/// <returns>
		/// <code>true</code>
		/// if specific diagram element should be hidden
		/// <code>false</code>
		/// otherwise.
		/// </returns>
		public override bool isToHide(IDiagramElement diagramElement)
		{
			// Hides every element in its category, so enabling this filter hides the whole
			// category.
			return true;
		}
	}


	/// <summary>
	/// The diagram filter implementation that hides diagram elements representing shortcuts from the diagram
	/// @version $Revision: 1.1 $
	/// </summary>
	public class ShortcutFilter : BaseFilter
	{
		/// <summary>
		/// Construct a ShortcutFilter with a specified category.
		/// </summary>
		/// <param name="category">the category.</param>
		public ShortcutFilter (System.String category) : base(category)
		{
		}

		/// <summary>
		/// Determine whether a specific diagram element should be hidden
		/// in this filter.
		/// </summary>
		/// <param name="diagramElement">the diagram element.</param>
		/// <returns>
		/// <code>true</code>
		/// if specific diagram element should be hidden
		/// <code>false</code>
		/// otherwise.
		/// </returns>
		public override bool isToHide(IDiagramElement diagramElement)
		{
			// Only top-level elements with an "$imported" property are hidden; the cast assumes
			// the reference is a PropertyMap.
			return DEUtil.IsTopLevelElement(diagramElement) && ((PropertyMap) diagramElement.ElementReference).hasProperty(@"$imported");
		}
	}
}
