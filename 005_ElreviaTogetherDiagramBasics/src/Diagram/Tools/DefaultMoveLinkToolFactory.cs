/*
 * Tool factory that returns a fresh LinkDragTool for each call; only this assembly can construct
 * the factory.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultMoveLinkToolFactory.
	/// </summary>
	public class DefaultMoveLinkToolFactory : IToolFactory
	{
		internal DefaultMoveLinkToolFactory()
		{
		}

		#region IToolFactory Members

		public ITool createTool()
		{
			return new LinkDragTool();
		}

		#endregion
	}
}
