/*
 * Declares write-only layout settings whose int values come from LayoutOptionsConstants, plus
 * setters for the start offset, print grid and user focus.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.service.layout
{
	public interface LayoutOptions
	{
		int LayoutQuality
		{
			set;
		}
		int VerticalDirection
		{
			set;
		}
		int NodeJustification
		{
			set;
		}
		int LinkLayoutMode
		{
			set;
		}
		
		void setStartOffset(int x, int y);
		void setPrintGrid(int w, int h);
		void setUserFocus(int x, int y);
	}
	
	
	public struct LayoutOptionsConstants
	{
		/// <summary>
		/// Each group of constants restarts at 1, so a value means something only together with the
		/// property it is assigned to; 2 is IncrementalLayout, OrthogonalLinks, MediumQuality,
		/// FromTopToBottom or Bottom.
		/// </summary>
		public const int AutomaticLayout = 1;
		public const int IncrementalLayout = 2;
		public const int SemiautomaticLayout = 3;
		
		public const int StraightLinks = 1;
		public const int OrthogonalLinks = 2;
		
		public const int DraftQuality = 1;
		public const int MediumQuality = 2;
		public const int HighQuality = 3;
		public const int SuperHighQuality = 4;
		
		public const int FromBottomToTop = 1;
		public const int FromTopToBottom = 2;
		public const int FromRightToLeft = 3;
		public const int FromLeftToRight = 4;
		
		public const int Top = 1;
		public const int Bottom = 2;
		public const int Center = 3;
		public const int Smart = 4;
	}
}
