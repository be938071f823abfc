/*
 * Keeps child shapes in one flat ArrayList whose order is their stacking order. Added shapes go to
 * the end, and moveToBack and moveToFront reorder the list unless their flags are turned off. The
 * list is created only when ShapeList is first read, so the read members treat a null list as
 * empty.
 */
namespace Elrevia.Together.DrawingSurface.Shapes.Node {
using System;
using System.Collections;

using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Util;

public class SimpleLayoutableShapeContainer : LayoutableShapeContainer {
  public SimpleLayoutableShapeContainer(ContainerNodeShape owner, IShapeLayout layout, LCFlags flags) : base(owner, layout, flags) {
  }

  private ArrayList myShapes;
  private bool myIsMoveToBack = true;
  private bool myIsMoveToFront = true;

  public override ICollection Shapes {
    get { return ShapeList; }
  }

  public override bool containsShape(IShape shape) {
    return myShapes != null && myShapes.Contains(shape);
  }

  public override bool IsEmpty {
    get { return (ShapeCount == 0); }
  }

  public override int ShapeCount {
    get { return (myShapes != null)?myShapes.Count:0; }
  }

  public override int getIndexOf(IShape shape) {
    return (myShapes != null)?myShapes.IndexOf(shape):-1;
  }

  public override IShape getShapeAt(int index) {
    // With a list present, an index outside 0..Count−1 throws ArgumentOutOfRangeException; with no
    // list, any index yields null.
    return (myShapes != null)?(IShape)myShapes[index]:null;
  }

  public override bool IsMultiLevel {
    get { return false; }
  }

  public override void moveToBack(IShape shape) {
    // If the shape is not in the list, Remove does nothing and Insert still adds it at the front.
    if (IsMoveToBack && myShapes != null) {
      myShapes.Remove(shape);
      myShapes.Insert(0, shape);
    }
  }

  public override void moveToFront(IShape shape) {
    if (IsMoveToFront && myShapes != null) {
      myShapes.Remove(shape);
      myShapes.Add(shape);
    }
  }

  public bool IsMoveToFront {
    get { return myIsMoveToFront; }
    set { myIsMoveToFront = value; }
  }

  public bool IsMoveToBack {
    get { return myIsMoveToBack; }
    set { myIsMoveToBack = value; }
  }

  public override void sort(System.Collections.IComparer comparer) {
    if (myShapes != null) {
      SortUtil.StableSort(myShapes, comparer);
    }
  }

  protected override void doAdd(IShape shape, object constraints) {
    ((Shape)shape).Constraints = constraints;
    ShapeList.Add(shape);
  }

  protected override bool doRemove(IShape shape) {
    // Returns false for a shape the list does not hold, and leaves the list untouched.
    int i = getIndexOf(shape);
    if (i >= 0) {
      myShapes.RemoveAt(i);
      return true;
    }
    return false;
  }

  protected ArrayList ShapeList {
    get {
      if (myShapes == null) {
        myShapes = new ArrayList();
      }
      return myShapes;
    }
  }
}
}
