/*
 * Tool factory that returns a new BaseDndTool on every call; only code in this assembly can create
 * the factory.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultDndToolFactory.
	/// </summary>
	public class DefaultDndToolFactory : IToolFactory
	{
		internal DefaultDndToolFactory()
		{
		}

		#region IToolFactory Members

		public ITool createTool()
		{
			return new BaseDndTool();
		}

		#endregion
	}
}
