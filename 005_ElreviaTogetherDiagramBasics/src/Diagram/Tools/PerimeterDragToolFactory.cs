using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Factory class that creates "perimeter-drag" tools (BaseDragTool
	/// that moves nodes around the perimeter of the parent nodes, if
	/// applicable). See NodePerimeterDragTool.adjustPoint() for more.
	/// </summary>
	public class PerimeterDragToolFactory : IToolFactory
	{

		#region IToolFactory Members

		/// <summary>
		/// Returns a new perimeter-drag tool on every call, so drag state is never shared between
		/// uses.
		/// </summary>
		public ITool createTool()
		{
			return new NodePerimeterDragTool();
		}
		#endregion
	}
}
