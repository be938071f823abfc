/*
 * Tool factory that returns a new LinkLabelDragTool on every call; only code in this assembly can
 * create the factory.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultMoveLinkLabelToolFactory.
	/// </summary>
	public class DefaultMoveLinkLabelToolFactory : IToolFactory
	{
		internal DefaultMoveLinkLabelToolFactory()
		{
		}

		#region IToolFactory Members

		public ITool createTool()
		{
			return new LinkLabelDragTool();
		}

		#endregion
	}
}
