/*
 * Tool factory that returns a fresh BaseCreateNodeTool per call; its internal constructor limits
 * creation to this assembly.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for DefaultCreateNodeToolFactory.
	/// </summary>
	public class DefaultCreateNodeToolFactory : IToolFactory
	{
		internal DefaultCreateNodeToolFactory()
		{
		}

    public ITool createTool()
    {
      return new BaseCreateNodeTool();
    }
  }
}
