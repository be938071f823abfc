/*
 * Draws a diagram node that shows the picture named by its entity's $note_back_image property, and
 * falls back to a plain rectangle when no image is loaded. updateImageHolder keeps one
 * registration with ImageCache per shape, swapping it when the path changes and releasing it in
 * Dispose. updateFigure and doSpecificUpdate switch the figure, hide the border while an image
 * shows and may reset the size to the image's own size. The Size setter can hold the image's
 * aspect ratio and rescales child Image Point elements so they stay at the same relative spot.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using static Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.InternalAPI.Util;

public class ImageNodeShape : LayoutableContainerTopShape
{
  public class ImageNodeStyle : DynamicShapeStyle
  {
    /// <summary>
    /// One static table of style defaults, no shadow and full back opacity, shared by every
    /// ImageNodeStyle instance.
    /// </summary>
    private static System.Collections.Hashtable table ;
    static ImageNodeStyle()
    {
      table = new System.Collections.Hashtable(2, 1.0F);
      table[ShapeStyleProperties.DrawShadow] = false;
      table[ShapeStyleProperties.BackOpacity] = 1.0F;
    }
    protected override System.Collections.Hashtable getInitialState()
    {
      return table;
    }
  }
  private ImageHolder myImageHolder;
  private bool myProportional;
  private bool myUpdateToPrefSize;
  protected override ShapeStyle createStyle()
  {
    return new ImageNodeStyle();
  }
  /// <summary>
  /// Releases the cache registration made by updateImageHolder, so the cache's count of users for
  /// this path drops once per shape.
  /// </summary>
  public override void Dispose()
  {
    if (myImageHolder != null)
    {
      ImageCache.Instance.unregisterImageUser(myImageHolder.Path);
      myImageHolder = null;
    }
    base.Dispose();
  }
  public ImageNodeShape(Reference reference, IDiagramElement parent)
    : base(reference, parent)
  {
    // Children are placed with an XYLayout inside a content shape that takes all extra space, so
    // Image Point children keep absolute positions within the node.
    MinimumSize = new System.Drawing.Size(30, 20);
    PreferredSize = new System.Drawing.Size(50, 30);
    DefaultContainer.add(ContentShape, new Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));
  }
  protected override IShapeLayout createContentContainerLayout()
  {
    return new XYLayout();
  }
  protected override bool AllowRoundCorners
  {
    get { return false; }
  }
  protected override AbstractFigure createFigure()
  {
    updateImageHolder();
    if ((myImageHolder != null) && (myImageHolder.Image != null))
      return new ImageFigure();
    else
      return base.createFigure();
  }
  /// <summary>
  /// Swaps between ImageFigure and a rectangle whenever image availability changes; unless the user
  /// sized the node, it flags a reset to the preferred size, which doSpecificUpdate applies.
  /// </summary>
  protected override void updateFigure()
  {
    updateImageHolder();
    if ((myImageHolder != null) && (myImageHolder.Image != null))
    {
      if (!(GeomFigure is ImageFigure))
      {
        GeomFigure = new ImageFigure();
        if (!UserSize)
          myUpdateToPrefSize = true;
      }
    }
    else if (GeomFigure is ImageFigure)
    {
      GeomFigure = createSquareCornerFigure();
      if (!UserSize)
        myUpdateToPrefSize = true;
    }
  }
  protected override AbstractFigure createSquareCornerFigure()
  {
    return new RectangleFigure();
  }
  protected override void doSpecificUpdate()
  {
    // Backward and proportional are read from whether the properties exist, not from their values.
    Backward = ElementReference.hasProperty("backward");
    bool changedProportionality = false;
    bool showingImage = false;
    if ((myImageHolder != null) && GeomFigure is ImageFigure)
    {
      if (((ImageFigure)GeomFigure).Image != myImageHolder.Image)
      {
        ((ImageFigure)GeomFigure).Image = myImageHolder.Image;
        if (!UserSize)
          myUpdateToPrefSize = true;
      }
      showingImage = true;
    }
    else
      showingImage = false;
    if (showingImage)
    {
      // While an image is shown the border is suppressed by fixing the NotDrawBorder state; it is
      // cancelled again once the rectangle is back.
      Style.NeedDrawBorder = false;
      Style.fixState("NotDrawBorder");
    }
    else
      Style.cancelState("NotDrawBorder");
    bool proportional = ElementReference.hasProperty("proportional");
    if (proportional != myProportional)
    {
      myProportional = proportional;
      changedProportionality = true;
    }
    if (myUpdateToPrefSize == true)
    {
      myUpdateToPrefSize = false;
      Size = PreferredSize;
    } else if (changedProportionality)
    {
      // Assigning Size to itself reruns the setter so a newly switched-on proportional flag
      // reshapes the node at once.
      Size = Size;
    }
  }
  /// <summary>
  /// With an image loaded and proportional set, the axis that changed more wins and the other
  /// follows the image ratio. Example: image 200x100 (ratio 2), old size 100x50, requested 150x60:
  /// deltaX -50, deltaY -10, 50-10 &gt;= 0, so the result is 150x75. Ties go to the width.
  /// </summary>
  public override System.Drawing.Size Size
  {
    set
    {
      System.Drawing.Size newSize = System.Drawing.Size.Empty;
      System.Drawing.Size oldSize = Size;
      if ((myImageHolder == null) || (myImageHolder.Image == null) || !myProportional)
        newSize = value;
      else
      {
        int deltaX = oldSize.Width - value.Width;
        int deltaY = oldSize.Height - value.Height;
        float imageRatio = (float)myImageHolder.Image.Width / myImageHolder.Image.Height;
        if (System.Math.Abs(deltaX) - System.Math.Abs(deltaY) >= 0)
          newSize = new System.Drawing.Size(value.Width, (int)(value.Width / imageRatio));
        else
          newSize = new System.Drawing.Size((int)(value.Height * imageRatio), value.Height);
      }
      // willChange and changed bracket the resize and child moves, and events stay locked between
      // them; both exit paths unlock before calling changed.
      willChange();
      EventsLocked = true;
      base.Size = newSize;
      // Skipping on a zero or negative old side also avoids dividing by zero in the scale factors
      // below.
      if (oldSize.Width <= 0 || oldSize.Height <= 0 || oldSize == newSize)
      {
        EventsLocked = false;
        changed();
        return;
      }
      System.Collections.ICollection diagramElements = getDiagramElements();
      if (diagramElements.Count > 0)
      {
        System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
        matrix.Scale((float)newSize.Width / oldSize.Width, (float)newSize.Height / oldSize.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
        // The array has one slot per child, but only Image Point children fill slots. The second
        // loop must visit children in the same order with the same filter so each index matches
        // its point.
        System.Drawing.PointF[] points = new System.Drawing.PointF[diagramElements.Count];
        int index = 0;
        System.Drawing.Point contentPoint = ContentShape.Location;
        foreach (IDiagramElement elem in diagramElements)
        {
          if (elem.getRegistrationClass() == "Image Point")
          {
            System.Drawing.Point elemPoint = elem.Location;
            System.Drawing.Size elemSize = elem.Size;
            // Centers are taken relative to the content shape's location, so scaling is about that
            // corner. Example: 100x50 to 150x75 scales by 1.5, moving a center at (20,10) to
            // (30,15).
            points[index++] = new System.Drawing.PointF(elemPoint.X - contentPoint.X + elemSize.Width / 2, elemPoint.Y - contentPoint.Y + elemSize.Height / 2);
          }
        }
        matrix.TransformPoints(points);
        index = 0;
        System.Drawing.Rectangle containerBounds = DisplayBox;
        foreach (IDiagramElement elem in diagramElements)
        {
          if (elem.getRegistrationClass() == "Image Point")
          {
            System.Drawing.PointF newCenter = points[index++];
            System.Drawing.Size elemSize = elem.Size;
            System.Drawing.Point newPoint = new System.Drawing.Point(contentPoint.X + (int)System.Math.Round(newCenter.X - elemSize.Width / 2), contentPoint.Y + (int)System.Math.Round(newCenter.Y - elemSize.Height / 2));
            // A point whose rescaled box would leave the node's display box is left where it was.
            if (containerBounds.Contains(new System.Drawing.Rectangle(newPoint, elemSize)))
              elem.Location = newPoint;
          }
        }
      }
      EventsLocked = false;
      changed();
    }
  }
  protected override System.Drawing.Size getOptimizedPreferredSize(System.Drawing.Size size)
  {
    // The image's pixel size becomes the preferred size, so a reset to PreferredSize gives the
    // node the image's native size.
    if (myImageHolder != null && myImageHolder.Image != null)
      return new System.Drawing.Size(myImageHolder.Image.Width, myImageHolder.Image.Height);
    else
      return base.getOptimizedPreferredSize(size); ;
  }
  public override bool ContainsMoveOverHandles
  {
    get
    {
      return !Backward;
    }
  }
  public override bool Backward
  {
    get
    {
      return base.Backward;
    }
    set
    {
      // Handles are cleaned when the flag changes so they can be rebuilt; ContainsMoveOverHandles
      // also depends on this flag.
      if (Backward != value)
        cleanSelfHandles();
      base.Backward = value;
    }
  }
  /// <summary>
  /// Always opaque; assignments are ignored.
  /// </summary>
  public override bool Transparent
  {
    get
    {
      return false;
    }
    set
    {
    }
  }
  protected override void createLinkHandles(System.Collections.ArrayList selfHandles)
  {
    // Only one link-creation handle is offered, aligned to the top edge.
    selfHandles.Add(new Elrevia.Together.Diagram.Basics.Diagram.Tools.CreateLinkHandle(this, true, Elrevia.Together.Diagram.Basics.Diagram.Tools.CreateLinkHandle.PositionAlignment.TOP));
  }
  private void updateImageHolder()
  {
    // Called before each figure decision, so a path change in the model is picked up on the next
    // createFigure or updateFigure.
    string imagePath = ElementEntity.getPropertyValue("$note_back_image");
    if ((myImageHolder != null) && (imagePath != myImageHolder.Path))
    {
      ImageCache.Instance.unregisterImageUser(myImageHolder.Path);
      myImageHolder = null;
    }
    if (myImageHolder == null)
      myImageHolder = ImageCache.Instance.registerImageUser(imagePath);
  }
}
