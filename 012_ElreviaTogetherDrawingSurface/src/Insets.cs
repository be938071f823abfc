namespace Elrevia.Together.DrawingSurface {
  /// <summary>
  /// Summary description for Insets.
  /// </summary>
  public struct Insets {
    /// <summary>
    /// Create a new instance with given top, left, bottom, and right insets.
    /// </summary>
    /// <param name="top">the top inset</param>
    /// <param name="left">the left inset</param>
    /// <param name="bottom">the bottom inset</param>
    /// <param name="right">the right inset</param>
    public Insets(int top, int left, int bottom, int right)
    {
      // Arguments come top, left, bottom, right. As a struct, every assignment copies, so changing
      // a field of a copy leaves the original alone.
      this.top = top;
      this.left = left;
      this.bottom = bottom;
      this.right = right;
    }

    /// <summary>
    /// An Insets object with zeros for left, top, right, and bottom.
    /// </summary>
    public static Insets Empty {
      get {
        return new Insets(0,0,0,0);
      }
    }

    /// <summary>
    /// Returns true if this Insets is 0,0,0,0.
    /// </summary>
    public bool IsEmpty {
      get {
        return top == 0 && left == 0 && bottom == 0 && right == 0;
      }
    }

    /// <summary>
    /// Sum of the left and right insets.
    /// </summary>
    /// <returns>the left and right insets together</returns>
    public int width {
      get {
        // For example, Insets(2, 5, 3, 7) gives width 12 and height 5.
        return left + right;
      }
    }

    /// <summary>
    /// Sum of the top and bottom insets.
    /// </summary>
    /// <returns>the top and bottom insets together</returns>
    public int height {
      get {
        return top + bottom;
      }
    }

    /// <summary>
    /// The inset from the top.
    /// </summary>
    public int top;

    /// <summary>
    /// The inset from the left.
    /// </summary>
    public int left;

    /// <summary>
    /// The inset from the bottom.
    /// </summary>
    public int bottom;

    /// <summary>
    /// The inset from the right.
    /// </summary>
    public int right;
  }
}
