/*
 * Tracks, for each origin uid, the uids of elements that reference it. A lone reference is stored
 * as a bare string, and the entry becomes an ArrayList when it is added to again. getByOrigin
 * returns a copy so callers can iterate while the cache changes, and allReferences gathers the
 * stored reference uids across all origins.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.DesignModel.DSModel.Impl.caches
{
  /**
   * This is oversimplistic implementation that doesn't work well with big numbers of entries.
   */
  public class ReferenceCache
  {
    private static ArrayList EMPTY_ARRAY = new ArrayList(0);
    /// <summary>
    /// Each value is either a string or an ArrayList of strings, and every method checks which one
    /// it has.
    /// </summary>
    private Hashtable myOrigin2references;

    public ReferenceCache() {
      myOrigin2references = new Hashtable();
    }

    /// <summary>
    /// An unknown origin returns the shared empty list. A bare string is wrapped in a new one-item
    /// list.
    /// </summary>
    public IEnumerable getByOrigin(string originUid) {
      ArrayList result = EMPTY_ARRAY;
      object references = myOrigin2references[originUid];
      if (references != null) {
        if (references is ArrayList) {
          result = new ArrayList((ArrayList)references);
        }
        else {
          result = new ArrayList();
          result.Add(references);
        }
      }

      return result;
    }

    /// <summary>
    /// A uid already in a list is not added twice. For example, adding "c" to an origin holding "b"
    /// gives the list [b, c], and adding "b" again to a bare "b" gives the one-item list [b].
    /// </summary>
    public void add(string originUid, string referenceUid) {
      object references = myOrigin2references[originUid];
      if (references == null) {
        myOrigin2references[originUid] = referenceUid;
      }
      else {
        if (references is ArrayList) {
          ArrayList refs = (ArrayList)references;
          if (!refs.Contains(referenceUid)) {
            refs.Add(referenceUid);
          }
        }
        else {
          ArrayList refs = new ArrayList();
          string s = (string)references;
          refs.Add(s);
          if (s != referenceUid) {
            refs.Add(referenceUid);
          }

          myOrigin2references[originUid] = refs;
        }
      }
    }

    /// <summary>
    /// A null origin is ignored. A list entry is dropped once its last uid is removed, and a bare
    /// string entry is dropped outright.
    /// </summary>
    public void remove(string originUid, string referenceUid) {
      if (originUid != null) {
        object references = myOrigin2references[originUid];
        if (references != null) {
          if (references is ArrayList) {
            ArrayList refs = (ArrayList)references;
            refs.Remove(referenceUid);
            if (refs.Count == 0) {
              myOrigin2references.Remove(originUid);
            }
          }
          else {
            myOrigin2references.Remove(originUid);
          }
        }
      }
    }

    public ICollection allReferences() {
      Hashset result = new Hashset();
      IEnumerator refs = myOrigin2references.Values.GetEnumerator();
      while (refs.MoveNext()) {
        object current = refs.Current;
        if (current is ArrayList) {
          foreach (string st in (ArrayList)current) {
            result.Add(st);
          }
        }
        else {
          result.Add(current);
        }
      }

      return result;
    }

    public void clear() {
      myOrigin2references.Clear();
    }
  }
}
