/*
 * Tool factory that returns a new BaseRouteLinkTool per call; its constructor is internal to this
 * assembly.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultRouteLinkToolFactory.
	/// </summary>
	public class DefaultRouteLinkToolFactory : IToolFactory
	{
		internal DefaultRouteLinkToolFactory()
		{
		}
		
		public ITool createTool()
		{
			return new BaseRouteLinkTool();
		}
	}
}
