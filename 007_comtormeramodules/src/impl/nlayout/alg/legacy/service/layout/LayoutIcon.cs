/*
 * Declares an icon attached to a layout link, with integer position and size, an angle given as
 * sine and cosine, horizontal and vertical position codes, and flags for direction and grouping.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.service.layout
{
	public interface LayoutIcon:LayoutElement
	{
		LayoutPoint getBasePoint();
		
		LayoutPoint getInnerVector();
		
		int X
		{
			get;
			set;	
		}
		
		int Y
		{
			get;
			set;
		}
		
		int Width
		{
			get;
			set;
			
		}
		
		int Height
		{
			get;
			set;
			
		}
		
		double Sin
		{
			get;
			set;
		}
		
		double Cos
		{
			get;
			set;
		}
		
		int HorPos
		{
			get;
			set;
		}
		
		int VertPos
		{
			get;
			set;
		}
		
		bool Directed
		{
			get;
			set;
			
		}
		
		bool Grouped
		{
			get;
			set;
			
		}
		
		int IconsDistCorrection
		{
			get;
			set;
			
		}
		
		double DirectedSin
		{
			get;
			
		}
		
		double DirectedCos
		{
			get;
			
		}
	}
	
	public struct LayoutIconConstants
	{
		/// <summary>
		/// The codes form two groups, 1 to 3 and 10 to 15, so no code from one group equals a code
		/// from the other.
		/// </summary>
		public const int NearSrcPos = 1;
		public const int NearDstPos = 2;
		public const int MediumPos = 3;
		
		public const int AboveLeftPos = 10;
		public const int UnderLeftPos = 11;
		public const int AboveRightPos = 12;
		public const int UnderRightPos = 13;
		public const int AsidePos = 14;
		public const int OnPos = 15;
	}
}
