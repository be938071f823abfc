using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Diagram
{
/// <summary>
/// This is the main point to access diagrams. It provides methods to open, close, access to diagrams, and control diagram visualization.
/// </summary>
	public interface IDiagramManager
	{
		/// <summary>
		/// Shows the specified element in the current diagram.
		/// </summary>
		/// <param name="element">The element to show.</param>
		/// <returns>true, if successful, false otherwise.</returns>
		bool showElementOnDiagram (Element element, bool inCenter);

		/// <summary>
		/// Searches the already opened diagrams for the specified diagram and returns it.
		/// </summary>
		/// <param name="refColl">The reference collection of the diagram to be returned.</param>
		/// <returns>Null, if the diagram is not open, or an instance of IDiagram, otherwise.</returns>
		IDiagram getDiagram (ReferenceCollection refColl);
	
		/// <summary>
		/// Gets an active, opened diagram in the editor.
		/// </summary>
		/// <param name="refColl">The diagram to search for.</param>
		/// <returns>null, if it is not open; an IDiagram instance, otherwise.</returns>
		IDiagram getActivatedDiagram (ReferenceCollection refColl);
	
		/// <summary>
		/// Opens a diagram. Executes openDiagramEditor from the interface IDiagFileManager.
		/// </summary>
		/// <param name="refColl">The diagram to open.</param>
		/// <returns>null, if the diagram could not be opened; a IDiagram object, otherwise.</returns>
		/// <remarks>This method triggers an event of type: EVT_DIAG_OPENED.</remarks>
		IDiagram openDiagram (ReferenceCollection refColl);

		/// <summary>
		/// Closes diagram in the editor.
		/// </summary>
		/// <param name="refColl">The diagram to close.</param>
		void closeDiagram (ReferenceCollection refColl);
	
		/// <summary>
		/// Gets active diagrams in the editor.
		/// </summary>
		/// <returns>A collection of IDiagram objects.</returns>
		ICollection ActivatedDiagrams {get;}

		/// <summary>
		/// Gets the active diagram in the editor.
		/// </summary>
		/// <returns>An IDiagram object.</returns>
		IDiagram ActiveDiagram {get;}
	
		/// <summary>
		/// Applies all changes made to the specified diagram.
		/// </summary>
		/// <param name="diagram">The diagram to update.</param>
		void rebuildDiagram (IDiagram diagram);
	}
}
