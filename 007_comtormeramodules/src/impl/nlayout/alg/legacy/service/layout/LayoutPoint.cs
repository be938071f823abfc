/*
 * Declares a mutable integer point, used for link points and icon base points.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.service.layout
{
	public interface LayoutPoint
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
	}
}
