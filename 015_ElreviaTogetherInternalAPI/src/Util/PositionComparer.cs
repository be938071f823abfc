/*
 * Orders model elements by where their source elements start in the file, for IComparer-based
 * sorts such as SortUtility.StableSort. Each object is mapped to its entity and then to its source
 * element. Nulls sort before other elements, and so do elements that have no source element.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.InternalAPI.Util {
	
	public class PositionComparer : IComparer {
    public int Compare(object elem1, object elem2) {
      if (elem1 == elem2) return 0;
      if (elem1 == null) return -1;
      if (elem2 == null) return 1;

      Entity ge1 = ModelSearchHelper.GetEntity((Element)elem1);
      Entity ge2 = ModelSearchHelper.GetEntity((Element)elem2);
      int ret = 0;

      try {
        Elrevia.SCI.SciElement sciElem1 = SciHelper.FindSciElement(ge1);
        Elrevia.SCI.SciElement sciElem2 = SciHelper.FindSciElement(ge2);
        if (sciElem1 == null && sciElem2 == null) return 0;
        if (sciElem1 == null) return -1;
        if (sciElem2 == null) return 1;
        int pos1 = sciElem1.Positions.StartOffset;
        int pos2 = sciElem2.Positions.StartOffset;

        ret = pos1.CompareTo(pos2);
      } catch (Exception e) {
        DebugMonitor.TraceException(this, e);
      }

      return ret;
    }
  }
}
