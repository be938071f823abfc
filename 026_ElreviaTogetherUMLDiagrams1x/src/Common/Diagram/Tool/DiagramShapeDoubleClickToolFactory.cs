using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Tool
{
	/// <summary>
	/// Factory for a mouse handling tool the provides special handling for double click
	/// on the diagram shape of a diagram element (or their bases).
	/// </summary>  
	public class DiagramShapeDoubleClickToolFactory : IToolFactory
	{
		/// <summary>Constructor.</summary>
		public DiagramShapeDoubleClickToolFactory()
		{
		}

		/// <summary>
		/// Returns a new tool by <code>createTool</code>.
		/// </summary>
		/// <returns>
		/// created tool
		/// </returns>
		public ITool createTool()
		{
			// Every call returns a new tool, so no state is shared between tools.
			return new DiagramShapeDoubleClickTool();
		}
	}
}
