using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Diagram
{
/// <summary>
/// The IDiagram class represents a Together diagram in an IDE plugin, providing methods to modify the selected elements.
/// </summary>
	public interface IDiagram
	{
		/// <summary>
		/// Reference collection identifying this diagram, accepted by IDiagramManager methods such
		/// as getDiagram and closeDiagram.
		/// </summary>
		ReferenceCollection DiagramReference
		{
			get;
		}

		/// <summary>
		/// Gets the internal code for the type of this diagram. The code may be used
		/// for filtering in events, or with the ElementManager.createElement method.
		/// </summary>
		string DiagramMetaclass
		{
			// The code may be compared against event filters or passed to element creation.
			get;
		}
	
		///<exclude/>
		void clearSelection ();
	}
}
