/*
 * Holds the settings passed along with a paint request: zoom, a separate line zoom, an integer
 * paint mode, clip bounds, the graphics origin and whether the visible clip is used. The
 * constructors chain, so each longer one sets its extra values on top of what the shorter one set.
 * Unset values keep the field defaults: zoom 1, an empty clip rectangle, DEFAULT_ORIGIN and
 * visible clip on.
 */
using System;

namespace Elrevia.Together.DrawingSurface {
	/// <summary>
	/// Summary description for PaintOptions.
	/// </summary>
	public class PaintOptions {
    /// <summary>
    /// Both coordinates are Int32.MinValue; GraphicsOrigin starts with this value unless the
    /// four-argument constructor supplies one.
    /// </summary>
    public static System.Drawing.Point DEFAULT_ORIGIN = new System.Drawing.Point(Int32.MinValue, Int32.MinValue);
    private Int32 myPaintMode;
    private Single myLineZoom;
    private Boolean myUseVisible = true;
    private Single myZoom = 1.0f;
    private System.Drawing.Rectangle myClipBounds = System.Drawing.Rectangle.Empty;
    private System.Drawing.Point myOrigin = PaintOptions.DEFAULT_ORIGIN;

		public PaintOptions() {
    }
    public PaintOptions(Single zoom) {
      myZoom = zoom;
    }
    public PaintOptions(Single zoom, Int32 paintMode) : this(zoom) {
      myPaintMode = paintMode;
    }
    public PaintOptions(Single zoom, Int32 paintMode, System.Drawing.Rectangle clipBounds, System.Drawing.Point graphicsOrigin) : this(zoom, paintMode) {
      myClipBounds = clipBounds;
      myOrigin = graphicsOrigin;
    }
    public Single Zoom {
      get {
        return myZoom;
      }
      set {
        myZoom = value;
      }
    }
    public Single LineZoom {
      get {
        // Zero stands for unset. With Zoom 2 and no line zoom this returns 2, and assigning 0
        // again restores that fallback.
        if (myLineZoom != 0)
          return myLineZoom;
        return myZoom;
      }
      set {
        myLineZoom = value;
      }
    }
    /// <summary>
    /// Holds flags combined as an integer, such as the PaintFlag values.
    /// </summary>
    public Int32 PaintMode { 
      get {
        return myPaintMode;
      }
      set {
        myPaintMode = value;
      }
    }
    public System.Drawing.Rectangle ClipBounds { 
      get {
        return myClipBounds;
      }
      set {
        myClipBounds = value;
      }
    }
    public System.Drawing.Point GraphicsOrigin {
      get {
        return myOrigin;
      }
      set {
        myOrigin = value;
      }
    }
    public Boolean UseVisibleClip {
      get {
        return myUseVisible;
      }
      set {
        myUseVisible = value;
      }
    }
    /// <summary>
    /// The PaintMode flags under the names the print preview sets them by.
    /// </summary>
    public enum PaintFlag {
      USE_ZOOM = DrawingSurface.PaintMode.SCALE_PEN,
      COMPARTMENTS_AS_LINES = DrawingSurface.PaintMode.COMPARTMENT_AS_LINE,
      NO_SHADOWS = DrawingSurface.PaintMode.NO_SHADOWS
    }
    public const int TRANSFORM_IMAGE = 32768;
    public const int INIT_CLIP = 65536;
	}
}
