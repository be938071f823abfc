/*
 * Moves the highlight between diagram elements as the pointer passes over possible link targets.
 * Each change clears the previous candidate's highlight.
 */
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Tools
{
	public class HighlightUtil
	{
		public static void addHighlight(IDView diagram, IDElement node)
		{
			if (node != null && !node.Highlighted)
				node.Highlighted = true;
		}

		public static void removeHighlight(IDView diagram, IDElement node)
		{
			if (node != null && node.Highlighted)
				node.Highlighted = false;
		}
		
		/// <summary>
		/// node is the new candidate and destNode the previous one. An equal Id changes nothing; a
		/// null node only clears destNode.
		/// </summary>
		public static void highlightNode(IDView diagram, IDElement node, IDElement destNode) 
		{
			if (node != null) 
			{
				if (destNode == null || node.Id != destNode.Id) 
				{
					removeHighlight(null, destNode);
					addHighlight(diagram, node);
					diagram.Cursor = Cursors.Cross;
				}
			} 
			else if (destNode != null) 
			{
				removeHighlight(diagram, destNode);
			}
		}
	}
}
