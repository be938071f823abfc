/*
 * A node that shows one string, measures it to get its preferred size and optionally its minimum
 * size, and draws it inside left and right margins. Measuring uses a Graphics shared by all
 * instances and caches the result in TextSize, which getTextBounds and painting then read. The
 * bounds used for drawing therefore come from the last getOptimizedPreferredSize call. Text too
 * wide for its bounds is cut and given an ellipsis at paint time. Font and color come from the
 * style unless set explicitly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elrevia.Together.DrawingSurface.Shapes.Node {
  public class TextShape : NodeShape, ITextShape {
    private String myText;
    private int myLeftTextMargin;
    private int myRightTextMargin;
    private Color myTextColor;
    private Font myTextFont;
    private Size myTextSize = System.Drawing.Size.Empty;
    protected StringFormat myStringFormat = new StringFormat();
    private bool myUsePrefHeightAsMin;
    private bool myUsePrefWidthAsMin;
    private double myHeightFactor = 1.0;
    /// <summary>
    /// This static Graphics is shared by all instances and used only for measuring. It is created
    /// from a new control when the class is first used.
    /// </summary>
    protected static Graphics cGraphics = new System.Windows.Forms.Control().CreateGraphics();
    private bool myUseSpecifiedTextColor;

    public TextShape() {
      Style = StyleFactory.Instance.createInnerNodeStyle();
    }

    public virtual String Text {
      get {
        return myText;
      }
      set {
        // An equal string is skipped. Otherwise the interned copy is stored when one exists, and
        // styleChanged marks the SIZE category so the layout measures again.
        if (myText != value) {
          if (value != null) {
            myText = String.IsInterned(value);
            if (myText == null)
              myText = value;
          } else
            myText = null;
          willChange();
          styleChanged();
        }
      }
    }

    public StringAlignment Alignment {
      get {
        return myStringFormat.Alignment;
      }
      set {
        myStringFormat.Alignment = value;
      }
    }

    public int LeftTextMargin {
      get {
        return myLeftTextMargin;
      }
      set {
        // A margin change alters the preferred width, which is why the SIZE change is raised.
        if (myLeftTextMargin != value) {
          myLeftTextMargin = value;
          changed(EventCategory.SIZE);
        }
      }

    }
    public int RightTextMargin {
      get {
        return myRightTextMargin;
      }
      set {
        if (myRightTextMargin != value) {
          myRightTextMargin = value;
          changed(EventCategory.SIZE);
        }
      }
    }
    public int TextMargin {
      get {
        return LeftTextMargin + RightTextMargin;
      }
    }
    public bool UsePreferredHeightAsMinimum {
      get { return myUsePrefHeightAsMin; }
      set { myUsePrefHeightAsMin = value; }
    }
    public bool UsePreferredWidthAsMinimum {
      get { return myUsePrefWidthAsMin; }
      set { myUsePrefWidthAsMin = value; }
    }
    public override Size getMinimumSize(Size size) {
      Size result = base.getMinimumSize(size);
      // Each flag raises only its own dimension to the preferred one. For example, a base minimum
      // of 0x0 with a preferred size of 80x16 and only the height flag set gives 0x16.
      if (UsePreferredHeightAsMinimum || UsePreferredWidthAsMinimum) {
        Size minS = getOptimizedPreferredSize(size);
        if (UsePreferredHeightAsMinimum && result.Height < minS.Height)
          result.Height = minS.Height;
        if (UsePreferredWidthAsMinimum && result.Width < minS.Width)
          result.Width = minS.Width;
      }
      return result;
    }

    public Rectangle getTextBounds() {
      int shiftY, x, width;
      Size size = Size;
      // The cached text height is centred in the shape, and the width between the margins is
      // clamped at 0.
      shiftY = (size.Height - myTextSize.Height) / 2;
      x = LeftTextMargin;
      width = Size.Width - TextMargin;
      if (width < 0)
        width = 0;
      Point pt = Location;
      return new Rectangle(pt.X + x, Location.Y + shiftY,
        width, myTextSize.Height);

    }

    /// <summary>
    /// Measures again for the given width, then adds the margins back, and HeightFactor scales the
    /// height. For example, text of 40x13 with margins of 10 and 0 and a factor of 1.5 gives 50x19.
    /// </summary>
    protected override Size getOptimizedPreferredSize(Size size) {
      cacheSize(size.Width);
      return new Size(myTextSize.Width + TextMargin,
        (int)(myTextSize.Height * HeightFactor));
    }
    protected override void putBackground(ILayerSet ls, IDrawingGraphics g, int parentLayer) {
      ls.put(new Paint(paintBackground), getPaintLayer(parentLayer));
      // The text layer is skipped for null or empty text.
      if (myText != null && myText.Length > 0)
        ls.put(new Paint(paintText), getPaintLayer(parentLayer));
    }

    protected virtual void paintText(IDrawingGraphics g) {
      Rectangle displayBox = getTextBounds();
      String text = correctLongText(myText, cGraphics, displayBox.Width, TextFont);
      g.DrawString(text, TextFont, new SolidBrush(TextColor),
        displayBox, myStringFormat);
    }

    /// <summary>
    /// Returns the text unchanged when it fits. Otherwise it drops trailing characters while the
    /// text is wider than width minus (one dot's width plus 1), keeping at least one character,
    /// then appends three dots. If no character was dropped, the text comes back without dots.
    /// </summary>
    protected string correctLongText(String myText, System.Drawing.Graphics g, int width, Font font) {
      SizeF wasSize = g.MeasureString(myText, font);
      if (wasSize.Width <= width)
        return myText;
      String result = myText;
      bool wasChanged = false;
      SizeF dotWidth = g.MeasureString(".", font);
      int reservedWidth = dotWidth.ToSize().Width + 1;
      int availableWidth = width - reservedWidth;
      while (result.Length > 1 && g.MeasureString(result, font).Width > availableWidth) {
        result = result.Substring(0, result.Length - 1);
        wasChanged = true;
      }
      if (!wasChanged)
        return result;
      return result + "...";
    }

    public virtual Font TextFont {
      get {
        if (myTextFont != null)
          return myTextFont;
        return Style.Font;
      }
      set {
        myTextFont = value;
      }
    }

    public virtual Color TextColor {
      get {
        if (UseSpecifiedTextColor)
          return myTextColor;
        return Style.ForegroundColor;
      }
      set {
        myTextColor = value;
      }
    }

    public bool UseSpecifiedTextColor {
      get {
        return myUseSpecifiedTextColor;
      }
      set {
        myUseSpecifiedTextColor = value;
      }
    }

    protected override void styleChanged() {
      // Marks the size as changed before the base class handles the style change.
      updateEventCategory(EventCategory.SIZE);
      base.styleChanged();
    }



    /// <summary>
    /// returns true if size wasn't change
    /// </summary>
    protected virtual bool cacheSize(int width) {
      // Stores the new measurement even when it is unchanged, and returns true when it matched the
      // previous one.
      Size newSize = calculateSize(width);
      bool result = newSize.Equals(myTextSize);
      TextSize = newSize;
      return result;
    }

    private Size calculateSize(int width) {
      Size size = Size.Empty;
      // The size stays empty when the text is missing or no font is found, and the try swallows
      // any exception raised while reading the style's font.
      if (myText != null && myText.Length > 0) {
        Font font = null;
        try {
          if (Style != null || myTextFont != null)
            font = myTextFont != null ? myTextFont : Style.Font;
        } catch {
        }
        if (font != null) {
          // The margins are removed from the wrap width only when the width exceeds them. For
          // example, a width of 100 with margins of 10 gives 90, while a width of 8 is used as it
          // is.
          if (width > TextMargin)
            width -= TextMargin;
          size = cGraphics.MeasureString(myText, font, width, myStringFormat).ToSize();
          // One pixel is added to any nonzero width.
          if (size.Width > 0)
            size.Width += 1;
        }
      }
      return size;
    }

    public Size TextSize {
      get { return myTextSize; }
      protected set { myTextSize = value; }
    }
    public double HeightFactor {
      get {
        return myHeightFactor;
      }
      set {
        myHeightFactor = value;
      }
    }
  }
}
