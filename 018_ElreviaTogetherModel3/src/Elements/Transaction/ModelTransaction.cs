using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.Model3.Uniquename;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;

namespace Elrevia.Together.Model3.Elements.Transaction {

  /// <summary>
  /// Records one edit cycle. Begin/End nest through a counter, and only the outermost End runs
  /// post-processing; Reset then returns the object to Ready so the same instance serves the next
  /// transaction.
  /// </summary>
  internal class ModelTransaction : ModelDelta {
    // container for newly added elements
    private ElementContainer myNewElements = new ElementContainer();

    // container for changed elements
    private ElementContainer myChangedElements = new ElementContainer();

    // container for deleted elements
    private ElementContainer myDeletedElements = new ElementContainer();

    // container for moved elements
    private ElementContainer myMovedElements = new ElementContainer();

    // container for elements to be updated
    private ElementContainer myElementsToUpdate = new ElementContainer();

    // mapping of element id to ReferenceCollectionDelta
    private Hashtable myModifiedRCs = new Hashtable();

    /// <summary>
    /// Cached only once IsChangesFinished is true; ClearChanges sets it back to null so the next
    /// transaction recomputes it.
    /// </summary>
    private ElementContainer myDeletedRCs;

    private ModelTransactionState m_enState;

    /// <summary>
    /// Nesting depth of Begin calls. For example Begin, Begin, End, End goes 1, 2, 1, 0, and only
    /// the last End post-processes.
    /// </summary>
    private int m_nCounter;

    // true if a total update of the model is required
    private bool m_blnTotalUpdate = false;

    // true when all changed have been put into the delta
    private bool myChangesFinished = false;

    // < <delta provider> , <external delta>>
    private Hashtable myProvider2delta = new Hashtable();

    /// <summary>
    /// Incremented by every Reset and used only to label ToString output.
    /// </summary>
    private int myTransactionCount;

    private ModelImpl myModel;

    private ModelEndTransactionHandler myEndTransactionHandler;

    /// <summary>
    /// Collects the deltas of rounds that ran without notification, so a later notifying round can
    /// still report them.
    /// </summary>
    private DeltaAccumulator myDeltaAccu = new DeltaAccumulator();

    /// <summary>
    /// Initializes a new instance of the <code>ModelTransaction</code> class
    /// </summary>
    public ModelTransaction(ModelImpl model) {
      myModel = model;
      m_enState = ModelTransactionState.Ready;
      m_nCounter = 0;
    }

    #region ModelDelta INTERFACE implementation

    /**
   * Returns the added elements
   * <p>
   * @return an id enumerator containing the added element ids.
   */
    public IIdEnumerator getNewElements() {
      return myNewElements.GetIdEnumerator();
    }

    /**
   * Returns the changed elements
   * <p>
   * @return an id enumerator containing the changed element ids.
   */
    public IIdEnumerator getChangedElements() {
      return myChangedElements.GetIdEnumerator();
    }

    /**
   * Returns the deleted elements
   * <p>
   * @return an id enumerator containing the deleted element ids.
   */
    public IIdEnumerator getDeletedElements() {
      return myDeletedElements.GetIdEnumerator();
    }

    /**
   * Returns the moved elements
   * <p>
   * @return an id enumerator containing the moved element ids.
   */
    public IIdEnumerator getMovedElements() {
      return myMovedElements.GetIdEnumerator();
    }

    /**
   * Returns the reference collection delta object for a specified reference collection
   * <p>
   * @param id the id of the reference collection
   * @return the reference collection delta object of a specified reference collection
   */
    public ElementDelta getReferenceCollectionDelta(int id) {
      // Returns null for a collection that has no recorded changes.
      return myModifiedRCs[id] as ElementDelta;
    }

    /**
   * Returns the modified reference collections
   * <p>
   * @return an id enumerator containing the modified reference collection ids.
   */
    public IIdEnumerator getModifiedReferenceCollections() {
      // Copies the keys so the enumerator does not depend on later changes to the table.
      return new IdEnumerator(new ArrayList(myModifiedRCs.Keys));
    }

    /**
   * Returns the flag which indicates a total update of the model
   * <p>
   * @return true if a total update is required, otherwise false
   */
    public bool isTotalUpdateRequired() {
      return TotalUpdate;
    }

    /**
   * Returns the deleted reference collections
   * <p>
   * @return an id enumerator containing the deleted reference collections
   */
    public IIdEnumerator getDeletedReferenceCollections() {
      ElementContainer deletedRCs = null;
      // While changes can still arrive, the result is recomputed on every call, because a cached
      // value could become stale.
      if (!myChangesFinished)
      {
        // changes are not finished yet, so we search for deleted
        // reference collections continually
        deletedRCs = DeltaHelper.FindDeletedRefCollections(this);
      }
      else
      {
        if (myDeletedRCs == null)
        {
          myDeletedRCs = DeltaHelper.FindDeletedRefCollections(this);
        }
        deletedRCs = myDeletedRCs;
      }
      return deletedRCs.GetIdEnumerator();
    }

    #endregion

    #region special INTERFACE

    internal bool Empty {
      get { return (AddedElements.Count == 0) && (DeletedElements.Count == 0) &&
                  (ChangedElements.Count == 0) && (MovedElements.Count == 0); }
    }

    /// <summary>
    /// Registering the same element id again is ignored; each element is updated once per
    /// post-processing round.
    /// </summary>
    internal void PutElementToUpdate(Element element) {
      int id = element.getUniqueName().getID();
      if (!myElementsToUpdate.Contains(id)) {
        myElementsToUpdate.Add(element);
      }
    }

    //
    // ATTENTION: SPECIAL HANDLING FOR ForeignKey ELEMENTS !!
    // Since a Key is reseted when setting a NamedValueRef, the key receives an incorrect
    // ADDED entry in the ModelTransaction. This incorrect ADDED entry causes problems later
    // in the Transaction processing on Entity level (CreateEntity()). Therefore, all NamedValueRef
    // elements are NOT PUT INTO the delta when currently created!
    //
    internal void PutAddedElement(Element element) {
      int id = element.getUniqueName().getID();

      // Once an element is marked as moved, a later add is dropped so it is reported only as
      // moved.
      if (MovedElements.Contains(id)) {
        // otherwise the element would be marked as moved - but it's added
        return;
      }

      // element would have been in changed container, when setting
      // one of its references, that already existed
      ChangedElements.Remove(id);

      // Fix for problem:
      // NamedValueRef elements are added to the delta container during model creation
      // if they become members of a key.
      // Since the delta is not part of the model anymore a nullpointer exception occurs,
      // when the NamedValueRef tries to reference its value - in this case the entity.
      // Since the NamedValueRef will receive an LOAD event anyway, skip the ADDED event for it.
      Reference reference = element as Reference;
      // A Reference without an entity is not recorded as added.
      if (reference != null) {
        if (reference.getEntity() == null) {
          return;
        }
      }

      // Added and deleted can both hold the same id; PutChangedElement ignores elements found in
      // either container.
      AddedElements.Add(element);
      UpdateReferenceCollectionDelta(element, null, DeltaCategory.Added);
    }

    internal void PutChangedElement(Element element) {
      int id = element.getUniqueName().getID();

      // an element should never get the changed event, when it is in process
      // of being added or deleted
      if (!AddedElements.Contains(id) && !DeletedElements.Contains(id)) {
        ChangedElements.Add(element);
        UpdateReferenceCollectionDelta(element, null, DeltaCategory.Changed);
      }
    }

    internal void PutIndirectlyChangedElement(Element element) {
      int id = element.getUniqueName().getID();

      // an element should never get the changed event, when it is in process
      // of being added or deleted
      if (!AddedElements.Contains(id) && !DeletedElements.Contains(id)) {
        ChangedElements.Add(element);
        UpdateReferenceCollectionDelta(element, null, DeltaCategory.IndirectlyChanged);
      }
    }

    internal void PutDeletedElement(Element element) {
      PutDeletedElement(element, null);
    }

    internal void PutDeletedElement(Element element, ReferenceCollection refColl) {
      int id = element.getUniqueName().getID();

      // added thru experiences: found cases where element (ActivityNode) was put
      // into deleted container but not into the moved container when being
      // moved from one panel to another
      MovedElements.Remove(id);

      ChangedElements.Remove(id);
      DeletedElements.Add(element);
      UpdateReferenceCollectionDelta(element, refColl, DeltaCategory.Deleted);
    }

    internal void PutMovedElement(Element element, Element oldParent) {
      int id = element.getUniqueName().getID();

      // A move replaces any earlier added or deleted entry for the element.
      AddedElements.Remove(id);
      DeletedElements.Remove(id);

      MovedElements.Add(element);

      UpdateReferenceCollectionDelta(element, null, DeltaCategory.Moved);

      // A reference that leaves another reference's collection also records the move in that old
      // collection's delta.
      if (oldParent is Reference) {
        UpdateReferenceCollectionDelta(element, ((Reference)oldParent).getReferenceCollection(), DeltaCategory.Moved);
      }
    }

    /// <summary>
    /// Only Reference elements affect reference collection deltas. The collection is refColl when
    /// given, otherwise the element's own collection.
    /// </summary>
    private void UpdateReferenceCollectionDelta(Element element, ReferenceCollection refCol, DeltaCategory category) {
      if (!(element is Reference)) {
        return;
      }
      ReferenceCollection col = refCol == null ? ((Reference)element).getReferenceCollection() : refCol;
      int colId = col.getUniqueName().getID();

      ReferenceCollectionDelta rcDelta = myModifiedRCs[colId] as ReferenceCollectionDelta;
      // A new delta is registered only if its collection is not deleted in this transaction. A
      // deleted collection never gets an entry, but the new delta is still filled below and then
      // dropped.
      if (rcDelta == null) {
        rcDelta = new ReferenceCollectionDelta(col);
        // the creation of a new collection can only happen, when the current
        // element is a collection, otherwise the collection existed already and
        // does not need to be added to the modified rcs.
        if ((element is ReferenceCollection && category == DeltaCategory.Deleted)) {
          myModifiedRCs.Remove(colId);
        }
        else if (!myDeletedElements.Contains(colId)) {
          myModifiedRCs.Add(colId, rcDelta);
        }
      }

      switch (category) {
        case DeltaCategory.Added:
          rcDelta.PutAddedElement(element);
          break;
        case DeltaCategory.Deleted:
          rcDelta.PutDeletedElement(element);
          break;
        case DeltaCategory.Moved:
          rcDelta.PutMovedElement(element);
          break;
        case DeltaCategory.Changed:
          rcDelta.PutChangedElement(element);
          break;
        case DeltaCategory.IndirectlyChanged:
          rcDelta.PutIndirectlyChangedElement(element);
          break;
      }
    }

    public IElementEnumerator GetAddedElements() {
      return myNewElements.GetElementEnumerator();
    }

    public IElementEnumerator GetChangedElements() {
      return myChangedElements.GetElementEnumerator();
    }

    public IElementEnumerator GetDeletedElements() {
      return myDeletedElements.GetElementEnumerator();
    }

    public IElementEnumerator GetMovedElements() {
      return myMovedElements.GetElementEnumerator();
    }

    #endregion

    #region METHODS taken from old TransactionHelper

    /// <summary>
    /// Only the first Begin from Ready opens the external provider deltas; nested calls just raise
    /// the counter.
    /// </summary>
    internal void Begin() {
      switch (m_enState) {
        case ModelTransactionState.Ready: {
            m_enState = ModelTransactionState.InTransaction;
            m_nCounter++;
            startSavingChanges();
            break;
          }
        case ModelTransactionState.InTransaction: {
            m_nCounter++;
            break;
          }
      }
    }

    /// <summary>
    /// Calls made when the state is not InTransaction are ignored, so extra Ends do nothing.
    /// </summary>
    internal void End(bool sendNotification) {
      ModelTransactionState enState = m_enState;

      if (enState == ModelTransactionState.InTransaction) {
        m_nCounter--;

        // Uses <= rather than == so the transaction still closes if the counter drops below zero.
        if (m_nCounter <= 0) {
          enterPostprocess(sendNotification);
        }
      }
    }
    
    
    /// <summary>
    /// Also clears the provider deltas, so the next outermost Begin has to start them again.
    /// </summary>
    internal void Reset() {
      ClearChanges();
      myProvider2delta.Clear();
      m_enState = ModelTransactionState.Ready;
      m_nCounter = 0;
      TotalUpdate = false;
      myChangesFinished = false;
      myTransactionCount++;
    }

    private void ClearChanges() {
      myNewElements.Clear();
      myChangedElements.Clear();
      myDeletedElements.Clear();
      myMovedElements.Clear();
      myModifiedRCs.Clear();
      myDeletedRCs = null;
    }

    public bool TotalUpdate {
      get { return m_blnTotalUpdate; }
      set { m_blnTotalUpdate = value; }
    }

    internal ModelTransactionState State {
      get { return m_enState; }
    }

    /// <summary>
    /// Loops while a round reports new external changes. Each round notifies the handler and then
    /// clears the containers, so listeners only see the current round.
    /// </summary>
    private void enterPostprocess(bool sendNotification) {
      m_nCounter = 0;
      m_enState = ModelTransactionState.PostProcess;

      int loopCount = 0;
      try {
        
        // repeat cycle as long transaction theCount > 0 
        // this can occur if elements are set to update within a SaveChanges
        int theCount;
        do {
          // get all the changes and add them to the delta object
          theCount = finishSavingChanges();

          // If some elements has to be updated the handler will not be notified. We have
          // to accumulate the notifications to avoid "NO Events" when sendNotification=false
          if (!sendNotification && !Empty) {
            // bake leaves the queue null and Dispose clears everything, so a used accumulator is
            // replaced before it is used again.
            if (myDeltaAccu.isDisposed()) {
              myDeltaAccu = new DeltaAccumulator();
            }
            myDeltaAccu.accumulate(this);
          }

          // Merges earlier silent rounds into this round's containers before the handler runs.
          if (sendNotification && !myDeltaAccu.isEmpty()) {
            myDeltaAccu.bake();

            AddedElements.Merge(myDeltaAccu.Added);
            DeletedElements.Merge(myDeltaAccu.Deleted);
            ChangedElements.Merge(myDeltaAccu.Changed);
            MovedElements.Merge(myDeltaAccu.Moved);

            myDeltaAccu.Dispose();
          }

          // Notify to interested parties about model changes
          if (myEndTransactionHandler != null) {
            myEndTransactionHandler(sendNotification);
          }

          // clear the deltas
          ClearChanges();

          loopCount++;
        } while (theCount > 0);

        Reset();
      }
      catch (Exception Error) {
        ModelTracer.TraceModel(this, null, "Exception in enterPostprocess()" + Error);

        DebugMonitor.TraceException(this, Error);

        if (myEndTransactionHandler != null) {
          myEndTransactionHandler(sendNotification);
        }

        ClearChanges();
        Reset();
      }
    }

    /// <summary>
    /// Each provider's delta is stored by provider instance; finishSavingChanges only uses
    /// providers found in this table.
    /// </summary>
    private void startSavingChanges() {
      foreach (DeltaProvider provider in ((IModelEx)ModelAccess.getInstance()).ModelRegistry.getDeltaProviders()) {
        ExternalDelta theDelta = provider.startSavingChanges();
        myProvider2delta[provider] = theDelta;
      }
    }

    //
    // after changes are finished all providers must finish saving changes
    // if any new changes occured they must be processed until no
    // change exists. Counts the number of new changes processed
    //
    private int finishSavingChanges() {
      int counter = 0;

      // External deltas are merged only when the model is not empty. Every provider is cleared in
      // both cases.
      if (!((ModelImpl)ModelAccess.getInstance()).IsEmpty()) {
        ArrayList deltas = new ArrayList();
        // get the deltas e.g. from java or diagram provider
        DeltaProvider[] providers = ((IModelEx)ModelAccess.getInstance()).ModelRegistry.getDeltaProviders();
        for (int i = 0; i < providers.Length; i++) {
          try {
            DeltaProvider provider = providers[i];
            ExternalDelta delta = (ExternalDelta)myProvider2delta[provider];
            if (delta != null) {
              // {1211628} only the form editor does here something with the deltas
              provider.finishSavingChanges(delta);
              deltas.Add(delta);
            }
          }
          catch (Exception e) {
            // A failing provider is logged and skipped so the other providers still deliver their
            // deltas.
            GlobalLog.Instance.TraceException("Model", this, e);
          }
        }
        counter += mergeSavingChanges(deltas);
      }

      foreach (DeltaProvider provider in ((IModelEx)ModelAccess.getInstance()).ModelRegistry.getDeltaProviders()) {
        // 1215163
        provider.clear();
      }

      return counter;
    }

    /// <summary>
    /// Returns the number of newly processed changes. A non-zero result makes enterPostprocess run
    /// another round.
    /// </summary>
    private int mergeSavingChanges(IList suppliedDeltas) {
      int counter = 0; // DEC {1224028}
      // at first we will sort all uiNames alphabetically since
      // this makes attaching possible parents easier.
      SortedList sortedUINs = new SortedList();

      for (int i = 0; i < suppliedDeltas.Count; i++) {
        ExternalDelta delta = (ExternalDelta)suppliedDeltas[i];

        // #{1211580} some changed elements might be deleted as well and vice versa, so we have to
        //  cache uins of changed (and added) and check later if they are still meant to create,
        //  although some deleted events came after
        Hashset changed = new Hashset();
        Hashset deleted = new Hashset();
        // Maps a child uin to the parent uin it was reported under, used later to decide between
        // an external and an internal move.
        Hashtable newAndChanged = new Hashtable(); // key: uin of child, value: uin of parent
        Hashtable amendedToBeModifedUINs = new Hashtable(); // key: uin, value: amended internalElement

        StringEnumeration enumeration;
        string str, outValue, refPurpose;
        // check for elements which weren't hit before by any event to be notified as of the new state
        enumeration = delta.changedElements();
        while (enumeration.hasMoreElements()) {
          outValue = UniqueNameUtil.decodeParentUin(enumeration.next(), out str);
          outValue = UniqueNameUtil.decodeReferenceUin(outValue, out refPurpose);

          // When a reference purpose is decoded, it is stored instead of the uin and later
          // resolved through EnsureReferencesCreatedForOriginUid.
          if (refPurpose != null) {
            sortedUINs[refPurpose] = refPurpose;
          }
          else
            sortedUINs[outValue] = outValue;

          IUINRegistryItem t = ModelRef.Registry.Find(outValue);
          if (t != null) {
            ElementImpl el = t.getModelElement() as ElementImpl;

            if (!amendedToBeModifedUINs.ContainsKey(outValue)) {
              amendedToBeModifedUINs.Add(outValue, el);
              string newUin = el.getUniqueName().getUin();
              // The element's current uin differs from the reported one, so the old uin is passed
              // on to be processed as well.
              if (outValue != newUin) {
                // since uin changed the "hit" on that base uin must be amended too
                el.ProcessUinChanges(outValue);
              }
            }
          }
        }

        // process all "deleted" elements including their reference collections first
        enumeration = delta.deletedElements();
        string outInner, refPurposeDel;
        while (enumeration.hasMoreElements()) {
          outInner = UniqueNameUtil.decodeParentUin(enumeration.next(), out refPurposeDel);
          outInner = UniqueNameUtil.decodeReferenceUin(outInner, out refPurpose);
          deleted.Add(outInner);
        }

        // handle all other elements which were in the delta, whether changed nor updated, nor deleted
        enumeration = delta.addedElements();
        string replUiName;
        while (enumeration.hasMoreElements()) {
          // replacementUIN is the real parent, refPurpose is the pure ReferenceCollection's UIN (if available)
          outValue = UniqueNameUtil.decodeParentUin(enumeration.next(), out replUiName);
          outValue = UniqueNameUtil.decodeReferenceUin(outValue, out refPurpose);
          if (replUiName != null) {
            // store "child uin/parent uin" elements to process them later
            newAndChanged.Add(outValue, replUiName);
          }

          // A uin that is both deleted and added is treated as moved. It is removed from deleted
          // so it is not also marked deleted below.
          if (deleted.Contains(outValue)) {
            deleted.Remove(outValue); // makes changed node the only "singleton instance"
            changed.Add(outValue);
          }
          else {
            if (refPurpose != null) {
              sortedUINs[refPurpose] = refPurpose;
            }
            else
              sortedUINs[outValue] = outValue;

            counter++;
          }
        }

        //
        // remove changed elements which were deleted within this "round trip"/"notification"
        //
        Hashset changedAndDeleted = new Hashset();
        Element ele;
        // add parents of deleted which are still added in this delta (MOVED)
        foreach (string uin in changed) {
          ele = ModelAccess.getInstance().findElement(uin);
          if (ele is Entity) {
            counter++;
            changedAndDeleted.Add(ele);
          }
        }
        
        Entity go, qp;
        // get rid of all subnodes - which might be part of changedAndDeleted since nested moved
        foreach (Element cad in changedAndDeleted.Clone()) {
          go = cad as Entity;
          if (go == null) {
            continue;
          }
          // An entity under another moved entity is dropped, so only the topmost moved entity is
          // reported.
          for (qp = go.getParent(); qp != null; qp = qp.getParent()) {
            if (changedAndDeleted.Contains(qp)) {
              // remove changedAndDeleted element since it's contained in another changedAndDeleted
              changedAndDeleted.Remove(go);                
              break; // no further iteration needed
            }
          }
        }

        // the only external route to a reference collection is via it's parent (e.g. pure references to refcols are prohibited)
        IUINRegistryItem itemCh;
        foreach (string uin in deleted) {
          counter++;
          ele = null;
          itemCh = ((ModelImpl)ModelAccess.getInstance()).Registry.Find(uin);
          if (itemCh != null) {
            ele = itemCh.getModelElement();
          }

          // Already deleted elements are skipped, so repeated deletes are reported once.
          if (ele != null && !ele.isDeleted()) {
            ((ElementImpl)ele).MarkAsDeleted();
            if (ele is ReferenceCollection) {
              ModelRef.TransactionHelper.ReferenceCollectionDeleted(ele as ReferenceCollection);
            }
            else if (ele is Reference) {
              ModelRef.TransactionHelper.ReferenceDeleted(ele as Reference, null);
            }
            else {
              ModelRef.TransactionHelper.EntityDeleted(ele as Entity);
            }
          }

        }
        string newParent, oldParentUIN;
        foreach (Entity ele2 in changedAndDeleted) {
          if (!ele2.isDeleted()) {
            // might be deleted in the meanwhile again so check it
            newParent = ele2.getParent().getUniqueName().getUin();
            oldParentUIN = (string)newAndChanged[ele2.getUniqueName().getUin()];
            // A parent that differs from the reported one means the entity moved to another
            // parent.
            if (newParent != oldParentUIN) {
              ModelRef.TransactionHelper.EntityMovedExternally(ele2);
            }
            else {
              ModelRef.TransactionHelper.EntityMovedInternally(ele2);
            }
          }
        }

        ElementImpl el2;
        foreach (string uin in amendedToBeModifedUINs.Keys) {
          el2 = (ElementImpl)amendedToBeModifedUINs[uin];
          if (el2 != null) {
            counter++;
            if (el2 is Entity) {
              ModelRef.TransactionHelper.EntityModified((Entity)el2, false);
              // detect changed source code file instance states
              if (bool.TrueString != el2.getPropertyValue("$isSourceCode")) {
                foreach (EntityImpl elem in el2.ModelRef.LinkBooster.GetIncomingLinks(el2)) {
                  if (elem.Source != null) {
                    ModelRef.TransactionHelper.EntityModified((Entity)elem.Source, false);
                  }
                }
              }
            }
            else {
              ModelRef.TransactionHelper.PropertyChanged(el2);
            }
          }
        }
      }

      // Runs after all external deltas are applied, so updates see the merged state.
      ProcessElementsToUpdate();

      foreach (string originUidd in sortedUINs.Keys) {
        EnsureReferencesCreatedForOriginUid(originUidd);
      }

      return counter;
    }

    private void ProcessElementsToUpdate() {
      ElementImpl e;
      foreach (int id in myElementsToUpdate.getIdCollection()) {
        try {
          e = (ElementImpl)myElementsToUpdate.GetElement(id);
          e.Update();
        }
        catch {}
      }
      myElementsToUpdate.Clear();
    }

    /// <summary>
    /// Ensures that the element with the given uin is created in the model.
    /// </summary>
    private void EnsureReferencesCreatedForOriginUid(string originUid) {
      if (originUid != null) {
        ModelRef.findElement(originUid, true);
      }
    }

    internal bool IsChangesFinished {
      get { return myChangesFinished; }
      set { myChangesFinished = value; }
    }

    protected ElementContainer AddedElements {
      get { return myNewElements; }
    }

    protected ElementContainer ChangedElements {
      get { return myChangedElements; }
    }

    protected ElementContainer DeletedElements {
      get { return myDeletedElements; }
    }

    protected ElementContainer MovedElements {
      get { return myMovedElements; }
    }

    protected ModelImpl ModelRef {
      get { return myModel; }
    }

    public override string ToString() {
      StringBuilder sb = new StringBuilder(
        string.Format("ModelTransaction #{0} ({1})", myTransactionCount, m_enState));

      sb.Append("\n changed: ");
      foreach (Element e in ChangedElements) {
        sb.AppendFormat("\n    {0}", e.ToString());
      }

      sb.Append("\n added: ");
      foreach (Element e in AddedElements) {
        sb.AppendFormat("\n    {0}", e.ToString());
      }

      sb.Append("\n deleted: ");
      foreach (Element e in DeletedElements) {
        sb.AppendFormat("\n    {0}", e.ToString());
      }

      sb.Append("\n moved: ");
      foreach (Element e in MovedElements) {
        sb.AppendFormat("\n    {0}", e.ToString());
      }

      return sb.ToString();
    }

    // register/unregister listeners
    public event ModelEndTransactionHandler OnEndTransaction {
      add {
        myEndTransactionHandler += value;
      }
      remove {
        myEndTransactionHandler -= value;
      }
    }

    #endregion

    class DeltaAccumulator : IDisposable {

      List<DAEntry> queue = new List<DAEntry>();
      DAEntry soup;

      /// <summary>
      /// Copies the containers, because the transaction clears its own containers after each round.
      /// </summary>
      public void accumulate(ModelTransaction delta) {
        queue.Add(new DAEntry(delta.AddedElements, delta.DeletedElements, delta.ChangedElements, delta.MovedElements));
      }

      /// <summary>
      /// After bake the queue is null, so isEmpty returns true until the accumulator is replaced.
      /// </summary>
      public void bake() {
        soup = new DAEntry(new ElementContainer(), new ElementContainer(), new ElementContainer(), new ElementContainer());
        foreach (DAEntry entry in queue) {
          soup.added.Merge(entry.added);
          soup.deleted.Merge(entry.deleted);
          soup.changed.Merge(entry.changed);
          soup.moved.Merge(entry.moved);
        }
        queue = null;
      }

      public ElementContainer Added {
        get { return soup.added; }
      }

      public ElementContainer Deleted {
        get { return soup.deleted; }
      }

      public ElementContainer Changed {
        get { return soup.changed; }
      }

      public ElementContainer Moved {
        get { return soup.moved; }
      }

      public bool isEmpty() {
        return queue == null || queue.Count == 0;
      }

      public void Dispose() {
        queue = null;
        soup = null;
      }

      public bool isDisposed() {
        return queue == null && soup == null;
      }

      private class DAEntry {
        public ElementContainer added, deleted, changed, moved;

        public DAEntry(ElementContainer added, ElementContainer deleted, ElementContainer changed, ElementContainer moved) {
          this.added = new ElementContainer(added);
          this.deleted = new ElementContainer(deleted);
          this.changed = new ElementContainer(changed);
          this.moved = new ElementContainer(moved);
        }
      }
    }
    
    enum DeltaCategory {
      Added,
      Deleted,
      Moved,
      Changed,
      IndirectlyChanged
    };
  }
}
