/*
 * Keeps lifeline brackets in an ArrayList in insertion order, with count, add, remove, clear and
 * enumeration. reorderList rearranges them from a list of old indices, and getListView returns the
 * live list itself rather than a copy.
 */
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  public class LmBracketsListSimple : LmBracketsList
  {
    private readonly ArrayList myList = new ArrayList();

    public System.Collections.IEnumerator GetEnumerator()
    {
      return myList.GetEnumerator();
    }

    public int size()
    {
      return myList.Count;
    }

    /// <summary>
    /// Each entry of oldIndexList names the old position to take next. For example, [2,0,1] over
    /// A,B,C gives C,A,B, and [0,0,1] gives A,A,B.
    /// </summary>
    public void reorderList(IList oldIndexList)
    {
      if (myList.Count != oldIndexList.Count)
      {
        throw new System.Exception("Wrong number of elements to replace");
      }
      IList reordered = new ArrayList(myList.Count);
      foreach (int i in oldIndexList)
      {
        reordered.Add(myList[i]);
      }
      myList.Clear();
      myList.AddRange(reordered);
    }

    public void Add(LMLifeLineBracket lifeLineBracket)
    {
      myList.Add(lifeLineBracket);
    }

    public void Remove(LMLifeLineBracket lifeLineBracket)
    {
      myList.Remove(lifeLineBracket);
    }

    public bool isEmpty()
    {
      return myList.Count == 0;
    }

    public void RemoveAll()
    {
      myList.Clear();
    }

    public IList getListView()
    {
      return myList;
    }
  }
}
