/*
 * Enumerates a copy of a collection from the last item to the first. Reset sets count to the item
 * count, and each MoveNext lowers it by one, so count is the index of the current item. A null
 * collection yields an empty sequence.
 */
using System;
using System.Collections;

namespace Elrevia.Together.InternalAPI.Util {
	public class ReverseListEnumerator : System.Collections.IEnumerator {

    private IList list;
    
    private int count;
    
    #region Initialization
    /// <summary>
    /// Creates instance with circuit from given ICollection.
    /// </summary>
    public ReverseListEnumerator(ICollection l) {
      if (l == null)
        list = new ArrayList();
      else 
        list = new ArrayList(l);

      Reset();
    }
    #endregion
 
    #region System.Collections.IEnumerator implementation
    public bool MoveNext()
    {
      if(count > 0)
      {
        count--;
        return true;
      }
      else
      {
        return false;
      }
    }

    public void Reset() 
    {
      count = list.Count;
    }

    public object Current
    {
      get
      {
        // count equals the list size only before the first MoveNext. With 3 items, count starts at
        // 3, then 2, 1 and 0 index the items.
        if(count == list.Count) throw new InvalidOperationException("Enumerator is not open yet");

        return list[count];
      }
    }

    #endregion
  }
}
