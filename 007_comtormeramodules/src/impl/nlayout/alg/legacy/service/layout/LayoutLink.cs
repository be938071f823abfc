/*
 * Declares a link between two layout nodes that holds indexed lists of points and icons, a
 * direction code from LayoutLinkConstants, a group id, and a vertical flag.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.service.layout
{
	public interface LayoutLink:LayoutElement
	{
		void  addPoint(LayoutPoint p);
		
		LayoutPoint getPoint(int index);
		
		void  addIcon(LayoutIcon icon);
		
		LayoutIcon getIcon(int index);
		
		LayoutNode FromNode
    {
			get;
			set;
		}
		LayoutNode ToNode
		{
			get;
			set;
		}
		int PointCount
		{
			get;
			
		}
		
		int IconCount
		{
			get;
			
		}
		
		int Directed
		{
			get;
			set;
		}
		
		int GroupId
		{
			get;
			set;
		}
		
		bool YLink
		{
			get;
			set;
		}
		
		LayoutPoint SelectedPoint
		{
			get;
			set;
		}
		
		void  setVertical(bool vertical);
		
		bool isVertical();
	}
	
	
	public struct LayoutLinkConstants
	{
		/// <summary>
		/// Directed on LayoutLink is an int so it can hold any of these three codes.
		/// </summary>
		public const int UNDIRECTED = 0;
		public const int DIRECTED = 1;
		public const int REVERSED = 2;
	}
}
