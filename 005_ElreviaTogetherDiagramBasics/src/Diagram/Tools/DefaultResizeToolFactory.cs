/*
 * Tool factory that returns a new BaseResizeTool on every call; only this assembly can construct
 * the factory.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultResizeToolFactory.
	/// </summary>
	public class DefaultResizeToolFactory : IToolFactory
	{
		internal DefaultResizeToolFactory()
		{
		}

		#region IToolFactory Members

		public ITool createTool()
		{
			return new BaseResizeTool();
		}

		#endregion
	}
}
