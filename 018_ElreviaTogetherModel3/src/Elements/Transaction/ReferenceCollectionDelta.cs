/*
 * Records which members of one reference collection were added, deleted, moved, changed or
 * indirectly changed. Structural events (add, delete, move) remove an element's change entries,
 * and change events are ignored once a structural entry exists. Alongside the containers, counters
 * tally structural and indirect-change events that arrive after the collection reports itself
 * initialized.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Model3.Elements.Transaction {
  internal class ReferenceCollectionDelta : ElementDelta {
    /// <summary>
    /// Incremented only while myRefColl.IsInitialized is true and never reset. For example, two
    /// adds before initialization and one after leave this at 1 while myAdded holds all three.
    /// </summary>
    private int
      myInitAddedCount = 0;

    private int
      myInitDeletedCount = 0;

    private int
      myInitMovedCount = 0;

    private int
      myInitIndirChangedCount = 0;

    private ReferenceCollection myRefColl;
    private ElementContainer myAdded = new ElementContainer();
    private ElementContainer myDeleted = new ElementContainer();
    private ElementContainer myChanged = new ElementContainer();
    private ElementContainer myMoved = new ElementContainer();
    private ElementContainer myIndirectlyChanged = new ElementContainer();

    internal ReferenceCollectionDelta(ReferenceCollection refColl) {
      myRefColl = refColl;
    }

    public IIdEnumerator getNewElements() {
      return myAdded.GetIdEnumerator();
    }

    /// <summary>
    /// Direct and indirect changes go into one set, so an id present in both containers is reported
    /// once.
    /// </summary>
    public IIdEnumerator getChangedElements() {
      Hashset hashSet = new Hashset();
      hashSet.AddRange(myChanged.getIdCollection());
      hashSet.AddRange(myIndirectlyChanged.getIdCollection());
      return new IdEnumerator(hashSet);
    }

    public IIdEnumerator getDeletedElements() {
      return myDeleted.GetIdEnumerator();
    }

    public IIdEnumerator getMovedElements() {
      return myMoved.GetIdEnumerator();
    }

    /// <summary>
    /// A newly added element drops any change entries, since being added already covers them.
    /// </summary>
    internal void PutAddedElement(Element element) {
      myChanged.Remove(element.getUniqueName().getID());
      myIndirectlyChanged.Remove(element.getUniqueName().getID());
      myAdded.Add(element);

      if (myRefColl.IsInitialized) {
        myInitAddedCount++;
      }
    }

    internal void PutChangedElement(Element element) {
      int id = element.getUniqueName().getID();
      // A change is recorded only when the element has no moved, added or deleted entry here.
      if (!myMoved.Contains(id) && !myAdded.Contains(id) && !myDeleted.Contains(id)) {
        myChanged.Add(element);
      }
    }

    internal void PutIndirectlyChangedElement(Element element) {
      int id = element.getUniqueName().getID();
      if (!myMoved.Contains(id) && !myAdded.Contains(id) && !myDeleted.Contains(id)) {
        myIndirectlyChanged.Add(element);

        if (myRefColl.IsInitialized) {
          myInitIndirChangedCount++;
        }
      }
    }

    internal void PutDeletedElement(Element element) {
      myChanged.Remove(element.getUniqueName().getID());
      myIndirectlyChanged.Remove(element.getUniqueName().getID());
      myDeleted.Add(element);

      if (myRefColl.IsInitialized) {
        myInitDeletedCount++;
      }
    }

    internal void PutMovedElement(Element element) {
      int id = element.getUniqueName().getID();
      // Moving replaces an added entry and clears change entries, but a deleted entry for the same
      // id stays.
      myAdded.Remove(id);
      myChanged.Remove(id);
      myIndirectlyChanged.Remove(id);
      myMoved.Add(element);

      if (myRefColl.IsInitialized) {
        myInitMovedCount++;
      }
    }

    public int AddedCount {
      get { return myAdded.Count; }
    }

    public int DeletedCount {
      get { return myDeleted.Count; }
    }

    public int MovedCount {
      get { return myMoved.Count; }
    }

    public int ChangedCount {
      get { return myChanged.Count; }
    }

    public int IndirectlyChangedCount {
      get { return myIndirectlyChanged.Count; }
    }

    /// <summary>
    /// Sums every category except direct changes.
    /// </summary>
    internal int getSpecialCount() {
      return AddedCount + DeletedCount + MovedCount + IndirectlyChangedCount;
    }

    /// <summary>
    /// Same sum as getSpecialCount but only for events after initialization; direct changes never
    /// increment any counter.
    /// </summary>
    internal int getSpecialAfterInitCount() {
      return myInitAddedCount + myInitDeletedCount + myInitMovedCount + myInitIndirChangedCount;
    }

    public ReferenceCollection getReferenceCollection() {
      return myRefColl;
    }
  }
}
