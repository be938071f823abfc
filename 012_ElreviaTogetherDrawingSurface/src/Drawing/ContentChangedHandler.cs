/*
 * Callback signature that reports a damaged content rectangle, with a flag asking for a full
 * repaint.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Drawing
{
	public delegate void ContentChangedHandler(Rectangle contentDamage, bool repaintAll);
}
