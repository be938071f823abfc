/*
 * Tool factory that returns a new BaseCreateLinkTool on every call, so no two callers share a
 * tool; only this assembly can construct it.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultCreateLinkToolFactory.
	/// </summary>
	public class DefaultCreateLinkToolFactory : IToolFactory
	{
		internal DefaultCreateLinkToolFactory()
		{
		}

		#region IToolFactory Members

        public ITool createTool()
        {
            return new BaseCreateLinkTool();
        }
		#endregion
	}
}
