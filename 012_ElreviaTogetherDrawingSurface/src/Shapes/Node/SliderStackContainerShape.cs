/*
 * Stacks child shapes vertically or horizontally with a fixed gap and keeps one SliderHandle in
 * each gap. Slider i sits between shapes i and i+1, so n shapes have n−1 sliders.
 * OnContainerChanged keeps that pairing as shapes are added and removed. OnSliderMoved resizes the
 * two neighbouring shapes when a slider is dragged.
 */
namespace Elrevia.Together.DrawingSurface.Shapes.Node {
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.ShapeLayout;

using Elrevia.Together.DrawingSurface.Handles;

public class SliderStackContainerShape : ContainerNodeShape {

  public SliderStackContainerShape(bool isVertical, LCFlags flags) : this(isVertical, 4, flags) {
  }

  public SliderStackContainerShape(bool isVertical, int gap, LCFlags flags) {
    myVertOrient = isVertical;
    // A negative gap becomes 0; the gap also sets each slider's thickness.
    myGap = Math.Max(0, gap); 
    Style = StyleFactory.Instance.createInnerNodeStyle();

    SimpleLayoutableShapeContainer sc = new SimpleLayoutableShapeContainer(this, new StackLayout(myVertOrient, myGap), flags);
    // Reordering is turned off because the slider list is matched to the shapes by index.
    sc.IsMoveToBack = false;
    sc.IsMoveToFront = false;
    DefaultContainer = sc;

    DefaultContainer.ContainerChanged += new ContainerEventHandler(OnContainerChanged);
  }

  private ShapeBoxesChanged splited;
  private SliderCreated sliderCreated;

  private ArrayList mySliders = new ArrayList();
  private bool myVertOrient = true;
  private int myGap;

  public event ShapeBoxesChanged SplitedChanged {
    add { splited = (ShapeBoxesChanged)Delegate.Combine(splited, value); }
    remove { splited = (ShapeBoxesChanged)Delegate.Remove(splited, value); }
  }

  public event SliderCreated SliderCreated {
    add { sliderCreated = (SliderCreated)Delegate.Combine(sliderCreated, value); }
    remove { sliderCreated = (SliderCreated)Delegate.Remove(sliderCreated, value); }
  }

  private void OnContainerChanged(ContainerEventType type, IShapeContainer container, IShape shape) {
    switch (type) {
      case ContainerEventType.SHAPE_ADDED:
        // The new shape is appended, so its slider goes in the last gap, and the first shape gets
        // none. SliderCreated subscribers see the slider before it joins the list.
        if (container.ShapeCount > 1) {
          SliderHandle slider = new SliderHandle(this, this, myGap);
          slider.Visible = true;
          slider.Enabled = true;
          slider.Moved += new SliderMoved(OnSliderMoved);
          if( sliderCreated != null ) {
            sliderCreated( slider );
          }
          mySliders.Add(slider);
        }
        break;
      case ContainerEventType.BEFORE_SHAPE_REMOVED:
        if (mySliders.Count > 0) {
          // This runs before removal, so the indices still hold. The slider above the shape goes,
          // or for the first shape the one below it. With A, B, C and sliders s0 (A|B) and s1
          // (B|C), removing B drops s0, and s1 then lies between A and C; removing A drops s0.
          SliderHandle slider = getTopSlider(shape);
          if (slider == null) {
            slider = getBottomSlider(shape);
          }
          if (slider != null) {
            slider.Moved -= new SliderMoved(OnSliderMoved);
            mySliders.Remove(slider);
          }
        }
        break;
      default : break;
    }
  }

  private SliderHandle getTopSlider(IShape shape) {
    return getSliderAt(DefaultContainer.getIndexOf(shape) - 1);
  }

  private SliderHandle getBottomSlider(IShape shape) {
    return getSliderAt(DefaultContainer.getIndexOf(shape));
  }

  private SliderHandle getSliderAt(int index) {
    SliderHandle handle = null;
    if (index >= 0 && index < mySliders.Count) {
      handle = (SliderHandle)mySliders[index];
    }
    return handle;
  }

  internal INodeShape getTopShape(SliderHandle handle) {
    return getShapeAt(mySliders.IndexOf(handle));
  }

  internal INodeShape getBottomShape(SliderHandle handle) {
    return getShapeAt(mySliders.IndexOf(handle) + 1);
  }

  private INodeShape getShapeAt(int index) {
    INodeShape shape = null;
    if (index >= 0 && index < this.DefaultContainer.ShapeCount) {
      shape = (INodeShape)this.DefaultContainer.getShapeAt(index);
    }
    return shape;
  }

  protected override void putChildren(ILayerSet ls, IDrawingGraphics g, int parentLayer) {
    base.putChildren(ls, g, getPaintLayer(parentLayer));
    // Sliders are put after the children, on the same paint layer.
    this.putHandles(mySliders, ls, g, getPaintLayer(parentLayer));
  }

  protected override void addSelfHandles(ArrayList handles) {
    handles.AddRange(mySliders);
  }

  public virtual void OnSliderMoved(SliderHandle slider, int delta) {
    // Events stay locked through both resizes and the split notification; then one VIEW change is
    // raised.
    EventsLocked = true;

    INodeShape topShape = getTopShape(slider);
    INodeShape bottomShape = getBottomShape(slider);

    Size newTopSize, newBottomSize = Size.Empty;
    Point newBottomLocation = Point.Empty;

    if (IsVerticalOrientation) {
      newTopSize = topShape.Size;
      // The top shape grows by delta, and the bottom shape moves by delta and shrinks by the same
      // amount, so the gap and the stack's outer edge stay fixed. Example: top height 50, bottom
      // at Y 54 with height 60, and delta 10 give a top height of 60 and a bottom at Y 64 with
      // height 50.
      topShape.Size = new Size(newTopSize.Width, newTopSize.Height + delta);

      newBottomSize = bottomShape.Size;
      newBottomLocation = bottomShape.Location;
      bottomShape.DisplayBox = new Rectangle(new Point(newBottomLocation.X, newBottomLocation.Y + delta),
                                             new Size(newBottomSize.Width, newBottomSize.Height - delta));

    }
    else {
      newTopSize = topShape.Size;
      // The same rule applied along the X axis.
      topShape.Size = new Size(newTopSize.Width + delta, newTopSize.Height);

      newBottomSize = bottomShape.Size;
      newBottomLocation = bottomShape.Location;
      bottomShape.DisplayBox = new Rectangle(new Point(newBottomLocation.X + delta, newBottomLocation.Y),
                                             new Size(newBottomSize.Width - delta, newBottomSize.Height));
    }

    if (splited != null) {
      splited(topShape, bottomShape);
    }
    EventsLocked = false;
    changed(EventCategory.VIEW);
  }

  public bool IsVerticalOrientation {
    get { return myVertOrient; }
  }
}
}
