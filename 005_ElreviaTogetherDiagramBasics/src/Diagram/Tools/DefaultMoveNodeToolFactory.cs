/*
 * Tool factory that returns a fresh NodeDragTool for each call; only this assembly can construct
 * the factory.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultMoveNodeToolFactory.
	/// </summary>
	public class DefaultMoveNodeToolFactory : IToolFactory
	{
		internal DefaultMoveNodeToolFactory()
		{
		}

		#region IToolFactory Members

		public ITool createTool()
		{
			return new NodeDragTool();
		}

		#endregion
	}
}
