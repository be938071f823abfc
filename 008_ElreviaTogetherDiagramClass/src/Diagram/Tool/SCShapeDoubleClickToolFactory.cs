using System.Windows.Forms;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

namespace Elrevia.Together.DiagramClass.Diagram.Tool
{
	/// <summary>
	/// This class implements a factory that creates tools for handling
	/// double-click actions on shapes.
	/// </summary>
	public class SCShapeDoubleClickToolFactory : IToolFactory
	{
		/// <summary>
		/// Every call returns a new tool instance, so no state is shared between double-clicks.
		/// </summary>
		public ITool createTool()
		{
			return new SCShapeDoubleClickTool();
		}
	}
}
