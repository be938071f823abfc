/*
 * Draws a note as multi-line $note_text inside a scrollable area on a note-shaped figure. When
 * $note_back_image resolves to a loaded image in the shared image cache, an image figure is used
 * instead. updateImageHolder keeps one cache registration per shape and releases it when the path
 * changes and in Dispose. With an image, resizing keeps the image's aspect ratio, the preferred
 * size is the image size, and scroll bars are hidden on update. Without an image, the text_only
 * property decides whether border and shadow are dropped.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class NoteShape : TopShape
  {
    public NoteShape(Reference reference, IDiagramElement parent)
      : base(reference, parent)
    {
      this.MinimumSize = new Size(30, 20);
      this.PreferredSize = new Size(50, 30);

      myTextShape = new MultiTextShape();

      myScroll = new ScrollableShape();
      myScroll.ContentContainer.add(myTextShape);

      this.DefaultContainer.add(myScroll);

      // One inplace editor covers the whole note and edits $note_text; getShapeInplace returns it
      // wherever the click lands.
      myInplace = new PropertyShapeInplace(this, this, "TextArea", "$note_text");
    }

    public override void Dispose()
    {
      // Unregisters from the cache and clears the holder, so the release happens only once.
      if (myImageHolder != null)
      {
        ImageCache.Instance.unregisterImageUser(myImageHolder.Path);
        myImageHolder = null;
      }
      base.Dispose();
    }

    protected override AbstractFigure createFigure()
    {
      // The holder is refreshed first, so the choice of figure follows the current
      // $note_back_image.
      updateImageHolder();
      if (myImageHolder != null && myImageHolder.Image != null)
        return new ImageFigure();
      return base.createFigure();
    }

    protected override void updateFigure()
    {
      updateImageHolder();
      if ((myImageHolder != null) && (myImageHolder.Image != null))
      {
        // The figure is replaced only when it is not already an ImageFigure, so an existing one is
        // kept.
        if (!(this.GeomFigure is ImageFigure))
          this.GeomFigure = new ImageFigure();
      }
      else
        base.updateFigure();
    }

    protected override bool AllowRoundCorners
    {
      get
      {
        return true;
      }
    }

    protected override AbstractFigure createRoundCornerFigure(int x, int y)
    {
      return new RoundNoteFigure(x, y);
    }

    protected override AbstractFigure createSquareCornerFigure()
    {
      return new NoteFigure();
    }

    public override IShapeInplace BaseShapeInplace
    {
      get
      {
        return myInplace;
      }
    }

    public override IShapeInplace getShapeInplace(Point p)
    {
      return myInplace;
    }

    protected override void doSpecificUpdate()
    {
      // Backward depends only on whether the backward property exists, whatever its value.
      this.Backward = ((PropertyMap) this.ElementReference).hasProperty("backward");

      bool transparent = true;
      // With an image the shape is opaque, but the local flag stays true, so border and drop
      // shadow are still switched off below.
      if (myImageHolder != null && this.GeomFigure is ImageFigure)
      {
        (this.GeomFigure as ImageFigure).Image = myImageHolder.Image;
        transparent = true;
        this.Transparent = false;
        myScroll.ShowScroll = false;
      }
      else
      {
        myScroll.ShowScroll = true;
        // Without an image, the note counts as transparent only when text_only equals exactly
        // "True".
        this.Transparent = bool.TrueString.Equals(((PropertyMap) this.ElementEntity).getPropertyValue("text_only"));
        transparent = this.Transparent;
      }

      myTextShape.Text = ((PropertyMap) this.ElementEntity).getPropertyValue("$note_text");
      if (transparent)
      {
        this.Style.NeedDrawBorder = false;
        this.Style.NeedDropShadow = false;
        this.Style.fixState("NotDrawBorder");
      }
      else
      {
        this.Style.cancelState("NotDrawBorder");
      }
    }

    public override Size Size
    {
      set
      {
        // Without an image, the requested size is used as given.
        if (myImageHolder == null || myImageHolder.Image == null)
        {
          base.Size = value;
          return;
        }
        Size actSize = this.Size;

        int widthDif = actSize.Width - value.Width;
        int heightDif = actSize.Height - value.Height;
        float imageRatio = (float) (myImageHolder.Image.Width) / ((float) myImageHolder.Image.Height);

        // The dimension that changed more drives the resize, and the other is derived from the
        // image ratio; a tie favours width. Example: current 100x50, requested 120x55, image
        // 200x100 (ratio 2.0). Width changed by 20 and height by 5, so the result is 120x60.
        if (System.Math.Abs(widthDif) - System.Math.Abs(heightDif) >= 0)
          actSize = new Size(value.Width, (int) (value.Width / imageRatio));
        else
          actSize = new Size((int) (value.Height * imageRatio), value.Height);
        base.Size = actSize;
      }
    }

    protected override Size getOptimizedPreferredSize(Size size)
    {
      if (myImageHolder != null && myImageHolder.Image != null)
        return new Size(myImageHolder.Image.Width, myImageHolder.Image.Height);
      return base.getOptimizedPreferredSize(size);
    }

    public override StringCollection getLabelCollection()
    {
      StringCollection ret = base.getLabelCollection();
      // Adds the note text to the labels collected by the base class.
      ret.Add(myTextShape.Text);
      return ret;
    }

    protected override void OnSelected(bool selected)
    {
      base.OnSelected(selected);
      // Scroll bars show only while the note is selected.
      myScroll.ShowScroll = selected;
    }

    protected override void createLinkHandles(System.Collections.ArrayList selfHandles)
    {
      // The base method is not called, so the note gets only this single link-creation handle.
      selfHandles.Add(new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.ZERO));
    }

    private void updateImageHolder()
    {
      string imagePath = ((PropertyMap) this.ElementEntity).getPropertyValue("$note_back_image");
      // A changed path releases the old registration before a new one is made, so a shape holds at
      // most one. The new holder may carry no image, which the callers here check.
      if (myImageHolder != null && imagePath != myImageHolder.Path)
      {
        ImageCache.Instance.unregisterImageUser(myImageHolder.Path);
        myImageHolder = null;
      }
      if (myImageHolder == null)
        myImageHolder = ImageCache.Instance.registerImageUser(imagePath);
    }

    private ImageHolder myImageHolder;
    private MultiTextShape myTextShape;
    private ScrollableShape myScroll;

    private IShapeInplace myInplace;
  }
}
