/*
 * Declares an owner that chooses between reordering by model and reordering by diagram, and a list
 * of lifeline brackets that can be reordered from a list of old indices.
 */
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  public interface LmOwner
  {
    bool reorderAgainstModelNotDiagram();
  }

  public interface LmBracketsList
  {
    IList getListView();

    System.Collections.IEnumerator GetEnumerator();
    int size();
    void reorderList(IList oldIndexList);
    void Add(LMLifeLineBracket lifeLineBracket);
    void Remove(LMLifeLineBracket lifeLineBracket);
    bool isEmpty();
    void RemoveAll();
  }
}
