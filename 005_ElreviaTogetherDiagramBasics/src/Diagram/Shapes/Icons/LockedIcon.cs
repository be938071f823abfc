/*
 * Image icon positioned by relative coordinates and an anchor. The base gets no bitmap, and the
 * one loaded from the core resource provider is set afterwards.
 */
using System.Drawing;
namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes.Icons
{
	using global::Elrevia.Together.DrawingSurface.Icons;
	using static global::Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
	
	public class LockedIcon : ImageIcon
	{
		public LockedIcon(float rx, float ry, int anchor) : base((Bitmap)null, rx, ry, anchor)
		{
			Bitmap bitmap = ResManager.CoreResourceProvider().GetBitmap("dei_lock");
			base.setBitmap(bitmap);
		}
	}
}
