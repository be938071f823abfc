/*
 * Drags link labels by reusing node dragging, but replaces the parent search with a move cursor,
 * so a label drag never searches for or highlights a parent node.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for LinkLabelDragTool.
	/// </summary>
	public class LinkLabelDragTool : NodeDragTool
	{

		public LinkLabelDragTool() : base()
		{
		}
		
		protected override void findAndHighlightParentNode(int x, int y)
		{
			DrawingView.Cursor = Cursors.SizeAll;
		}
	}
}
