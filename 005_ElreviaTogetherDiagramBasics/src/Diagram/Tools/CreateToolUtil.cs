/*
 * Builds a drawing tool for a diagram view. It looks up the element's meta info from its
 * registration class, asks the drawing manager's facilities for a tool of the given type, passing
 * that meta info and the diagram's own meta info, and then binds the tool to the view.
 */
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for CreateToolUtil.
	/// </summary>
	public class CreateToolUtil
	{
		//Util class
		public CreateToolUtil()
		{
		}
		public static ITool createTool(string toolType, string elemRegclass, IDiagramView diagramView)
		{
			// A null class name passes null meta info to the lookup instead of failing.
			MetaInfo elementMetaInfo = elemRegclass == null ? null : Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().getFirstMetaInfo(elemRegclass);
			ITool tool = DiagramDrawingManagerAccess.Manager.Facilities.getTool(toolType, new object[]{elementMetaInfo, diagramView.Diagram.DiagramReference.getMetaInfo()});
			// The lookup may return null; the caller then gets null and no view is bound.
			if (tool != null)
				tool.DrawingView = diagramView;
			return tool;
		}
	}
}
