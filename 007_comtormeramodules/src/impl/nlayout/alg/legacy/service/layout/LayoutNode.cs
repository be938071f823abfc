/*
 * Declares a layout node with integer position and size, a containing node for nesting, and flags
 * for reshaping and resizing.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.service.layout
{
	public interface LayoutNode:LayoutElement
	{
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
		
		bool Reshaped
		{
			get;
			set;
		}
		
		LayoutNode ContainingNode
		{
			get;
			set;
		}
		
		bool ShouldBeResized
		{
			get;
			set;
		}
	}
}
