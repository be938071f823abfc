/*
 * Flattens the segments of an IPathContainer into one list of path items and walks that list as a
 * path iterator. A caller checks isDone, reads the current item with currentSegment, then calls
 * next. The constructor already places the enumerator on the first item. Points are written out
 * through a transform that is created here and never changed afterwards.
 */
using System.Collections;

using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
  /// <summary>
  /// Class for iterating path container.
  /// </summary>
  internal class ContainerPathIterator : IPathIterator
  {
    internal const int SEG_MOVETO = 0;
    internal const int SEG_LINETO = 1;
    internal const int SEG_QUADTO = 2;
    internal const int SEG_CUBICTO = 3;
    internal const int SEG_CLOSE = 4;
    private const int WIND_NON_ZERO = 1;

    private LIAffineTransform myTransform;
    private IEnumerator myEnum;
    private bool myIsDone;

    public ContainerPathIterator(IPathContainer container, bool closePath)
    {
      ICollection coll = container.getPathSegments();
      if (closePath)
      {
        coll = PathContainer.getClosedPath(coll);
      }
      ArrayList pathItems = new ArrayList();
      foreach (IPathSegment pathSeg in coll)
      {
        pathItems.AddRange(pathSeg.getPathItems());
      }
      if (pathItems.Count > 0)
      {
        // One close item is added after every segment's items, so a non-empty path always ends
        // with SEG_CLOSE. An empty container gives no items and is done at once.
        pathItems.Add(new PathContainer.PathItem(SEG_CLOSE));
      }
      myEnum = pathItems.GetEnumerator();
      myIsDone = (pathItems.Count == 0);
      if (pathItems.Count > 0)
      {
        // Advancing once here makes Current the first item, so currentSegment works right after
        // construction.
        myEnum.MoveNext();
      }
      myTransform = new LIAffineTransform();
    }

    public int getWindingRule()
    {
      return WIND_NON_ZERO;
    }

    public bool isDone()
    {
      return myIsDone;
    }

    public void next()
    {
      if (!myEnum.MoveNext())
      {
        myIsDone = true;
      }
    }

    public int currentSegment(double[] coords)
    {
      PathContainer.PathItem item = myEnum.Current as PathContainer.PathItem;
      switch (item.myType)
      {
        case SEG_MOVETO:
          double[] srcCoords1 = new double[]{ item.myPoint1.X, item.myPoint1.Y };
          myTransform.transform(srcCoords1, coords, 1);
          break;

        case SEG_LINETO:
          double[] srcCoords2 = new double[]{ item.myPoint1.X, item.myPoint1.Y };
          myTransform.transform(srcCoords2, coords, 1);
          break;

        case SEG_QUADTO:
          double[] srcCoords3 = new double[]{ item.myPoint1.X, item.myPoint1.Y,
                                              item.myPoint2.X, item.myPoint2.Y };
          myTransform.transform(srcCoords3, coords, 2);
          break;

        case SEG_CUBICTO:
          double[] srcCoords4 = new double[]{ item.myPoint1.X, item.myPoint1.Y,
                                              item.myPoint2.X, item.myPoint2.Y,
                                              item.myPoint3.X, item.myPoint3.Y };
          myTransform.transform(srcCoords4, coords, 3);
          break;
      }
      // SEG_CLOSE matches no case, so coords is left as it is and only the type is returned. Move
      // and line items fill 2 values, quad items fill 4 and cubic items fill 6.
      return item.myType;
    }
  }
}
