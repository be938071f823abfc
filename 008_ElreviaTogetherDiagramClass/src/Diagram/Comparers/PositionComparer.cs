/*
 * Orders diagram elements by where their code starts in source, comparing the start offsets of the
 * matching code elements. One shared instance is exposed through Instance and is created on first
 * use.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModelView;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.DiagramClass.Diagram.Comparers
{
  public class PositionComparer : IComparer
  {
    private static PositionComparer myInstance;

    /// <summary>
    /// Created on first read; the private constructor means this is the only way to get an
    /// instance.
    /// </summary>
    public static PositionComparer Instance
    {
      get
      {
        if (myInstance == null)
        {
          myInstance = new PositionComparer();
        }
        return myInstance;
      }
    }

    private PositionComparer()
    { }

    #region IComparer Members

    public int Compare(Object elem1, Object elem2)
    {
      // The same reference, including two nulls, compares equal, and null sorts before any
      // element.
      if (elem1 == elem2)
        return 0;
      if (elem1 == null)
        return -1;
      if (elem2 == null)
        return 1;

      // These casts are outside the try, so an argument that is not an IDiagramElement throws
      // InvalidCastException to the caller.
      IDiagramElement de1 = (IDiagramElement)elem1;
      IDiagramElement de2 = (IDiagramElement)elem2;

      Entity e1 = de1.ElementEntity;
      Entity e2 = de2.ElementEntity;

      int result = 0;
      // Any exception during the lookup or the offset read is traced, and the pair is reported as
      // equal (0). Example: start offsets 120 and 45 give a positive result, so the first element
      // sorts after the second.
      try
      {
        SciElement sciMe1 = SciHelper.FindSciElement(e1);
        SciElement sciMe2 = SciHelper.FindSciElement(e2);
        int start1 =  sciMe1.Positions.StartOffset;
        int start2 =  sciMe2.Positions.StartOffset;
        result = start1.CompareTo(start2);
      }
      catch (Exception e)
      {
        DebugMonitor.TraceException(this, e);
      }
      return result;
    }
    #endregion
  }
}
