/*
 * Tool factory that returns a new BaseSelectAreaTool per call; only this assembly can construct
 * it.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultSelectAreaToolFactory.
	/// </summary>
	public class DefaultSelectAreaToolFactory : IToolFactory
	{
		internal DefaultSelectAreaToolFactory()
		{
		}

	public ITool createTool()
	{
	  return new BaseSelectAreaTool();
	}
  }
}
