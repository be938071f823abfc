using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Model3.Elements.Transaction;
using Elrevia.Together.Model3.Uniquename;
using Elrevia.Together.Model3.Uniquename.Registry;
using Elrevia.Together.Model3.Elements.Templates;
using Elrevia.Together.Model3.Elements.Batch;
using Elrevia.Together.Model3.Elements.Clipboard;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Notify;

namespace Elrevia.Together.Model3.Elements
{
  /// <summary>
  /// This class is the root element of the model (Model3). It implements <see cref="IModelEx"/> and extends the model API interfaces as
  /// required by the model API.
  /// </summary>
  class ModelImpl : EntityImpl, IModelEx
  {
    #region Instance Variables

    /// <summary>
    /// This collection contains all <see cref="ReferenceCollection"/> objects of
    /// the whole model. This collection is used by the ConsistencyManager on model
    /// events.
    /// </summary>
    private Hashset myGlobalRefcolCache = null;
    private Hashset myFindElementWatcher = new Hashset();

    private bool myInitialState = false;

    private ModelClipboard myClipboard = null;
    private ICopyHelper myCopyHelper = null;

    /// <summary>
    /// Contains all hyperlinks of the model if required.
    /// </summary>
    private LinkBooster myLinkBooster = null;

    /// <summary>
    /// The <see cref="UINRegistry"/> to the model containing all
    /// <see cref="IUINRegistryItem"/> objects.
    /// </summary>
    private IUINRegistry myUINRegistry;

    /// <summary>
    /// The <see cref="ModelRegistry"/> to the model.
    /// </summary>
    private ModelRegistry myModelRegistry;

    /// <summary>
    /// The optimizer which compresses the resources overtime.
    /// </summary>
    private ModelResourceOptimizer myOptimizer = null;

    /// <summary>
    /// The launcher for DescriptorPerformer objects.
    /// </summary>
    private PerformerLauncher myPerformerLauncher;

    /// <summary>
    /// The <see cref="ModelTransaction"/> holds the data of changes within a model
    /// transaction. For each transaction exists exactly one instance or the property is
    /// set to null.
    /// </summary>
    private ModelTransaction myTransaction = null;

    /// <summary>
    /// The <see cref="TransactionProcessor"/> processes the transaction
    /// </summary>
    private TransactionProcessor myTransactionProcessor = null;

    /// <summary>
    /// The <see cref="TransactionHelper"/> is a singleton instance processing
    /// the <see cref="ModelTransaction"/> of the underlying model.
    /// </summary>
    private TransactionHelper myTransactionHelper = null;

    #endregion Instance Variables
    #region Constructor

    /// <summary>
    /// Internal constructor for the root model element. Applications can not create instances of this class
    /// by themselves.
    /// </summary>
    internal ModelImpl()
      : base()
    {
      myUINRegistry = new UINRegistry(this);
      myPerformerLauncher = new PerformerLauncher(this);

      // The transaction is created before the helper, because TransactionHelper takes it as an
      // argument. The end-of-transaction handler is attached here, so every End call triggers
      // post-processing.
      myTransaction = new ModelTransaction(this);
      myTransaction.OnEndTransaction += new ModelEndTransactionHandler(DoOnEndTransaction);
      myTransactionProcessor = new TransactionProcessor(this);
      myTransactionHelper = new TransactionHelper(this, myTransaction);

      myOptimizer = new ModelResourceOptimizer();

      // register model's uin
      UniqueNameDescriptorAdapter rootFqn = new
        UniqueNameDescriptorAdapter("Model", "model");
      // The model registers itself as the root registry item with a null parent and a single
      // descriptor, "Model"/"model". The descriptor must exist before any child element registers
      // under the root.
      RegistryItem = myUINRegistry.Create(null, new UniqueNameDescriptor[] { rootFqn }, this, null, false);

      // store model (ref) to unify model element and registry item

      ModelRef = this;
      // Links the registry item back to the model, so looking up the root uin returns this object.
      RegistryItem.setModelElement(this);            
      myClipboard = new ModelClipboard(this);
      myCopyHelper = new CopyHelper(this);
      myLinkBooster = new LinkBooster(this);
      myMetaInfo = new MetaInfoImpl(new ModelMetaData(), null);
    }
    #endregion Constructor

    #region IModel Methods

    #region Find
    public Element findElement(UniqueName uniqueName)
    {
      // The id is read from uniqueName with no null check, so a null argument throws.
      return findElement(uniqueName.getID());
    }

    public Entity findEntity(UniqueName uniqueName)
    {
      return findElement(uniqueName) as Entity;
    }

    public ReferenceCollection findReferenceCollection(UniqueName uniqueName)
    {
      return findElement(uniqueName.getID()) as ReferenceCollection;
    }

    public Reference findReference(ReferenceUniqueName uniqueName)
    {
      return findElement(uniqueName.getID()) as Reference;
    }

    #endregion Find

    #region Templates

    public Entity createEntityTemplate()
    {
      return new EntityTemplate(null);
    }

    public Reference createReferenceTemplate()
    {
      return new ReferenceTemplate(null);
    }

    public Entity createEntityTemplate(Entity original)
    {
      return new EntityTemplate(original);
    }

    public Reference createReferenceTemplate(Reference original)
    {
      return new ReferenceTemplate(original);
    }
    #endregion Templates

    #region MetaInfo

    /// <summary>
    /// Retrieves the MetaInfo instance for the internal meta type and the
    /// given language. If the language is not supported by the metaInfo
    /// the default language will be used. If language is null default language is used.
    /// </summary>
    /// <param name="metaclass">
    /// Identifier of the desired meta type
    /// </param>
    /// <param name="language">
    /// Desired language for descriptions of meta type.
    /// </param>
    /// <returns>
    /// If meta type is not supported null will be returned.
    /// </returns>
    public MetaInfo getMetaInfo(String metaclass, String language)
    {
      return this.ModelRegistry.getMetaInfo(metaclass, language);
    }

    /// <summary>
    /// Retrieves the MetaInfo instance for the given instance of an entity.
    /// The constructed model entity will be checked for the corresponding
    /// meta type. See also getMetaInfo( String, String)
    /// </summary>
    /// <param name="entity">Designated instance of an entity</param>
    /// <returns>
    /// The meta info for the given entity or null if instance is not supported
    /// </returns>
    public MetaInfo getMetaInfo(Entity entity)
    {
      // The meta info is chosen by the entity's "$registrationClass" and "$language" property
      // values.
      return this.ModelRegistry.getMetaInfo(
        entity.getPropertyValue("$registrationClass"),
        entity.getPropertyValue("$language"));
    }

    /// <summary>
    /// Retrieves the first MetaInfo instance for the given registrationClass
    /// It behaves similar to getMetaInfo( String, String) passing null
    /// as the specification of the language.
    /// May return null if no metatype is supported.
    /// </summary>
    /// <param name="registrationClass">
    /// required registration class
    /// </param>
    /// <returns>
    /// the first found matching metaInfo instance or null
    /// </returns>
    public MetaInfo getFirstMetaInfo(String registrationClass)
    {
      return this.ModelRegistry.getFirstMetaInfo(registrationClass);
    }

    /// <summary>
    /// Retrieves an array of all available MetaInfos.
    /// </summary>
    /// <returns>
    /// The array of all known MetaInfos
    /// </returns>
    public MetaInfo[] MetaInfos
    {
      get
      {
        return this.ModelRegistry.MetaInfos;
      }
    }
    #endregion MetaInfo

    #endregion IModel Methods
    #region Model Methods

    /// <summary>
    /// Looks up only the registry by numeric id. Unlike the string lookup, it never loads
    /// unregistered elements.
    /// </summary>
    public Element findElement(int nId)
    {
      Element result = null;
      // find UIN
      IUINRegistryItem iItem = myUINRegistry.Find(nId);

      if (iItem != null)
      {
        result = iItem.getModelElement();
      }
      return result;
    }

    #region Model Update Methods

    /// <summary>
    /// Rebuilds the whole model, and is skipped while a transaction is running. myInitialState is
    /// true only during this Update and only when the model had no children at the start, so
    /// IsEmpty reports true just inside that window.
    /// </summary>
    internal void ForceTotalUpdate()
    {
      // update the complete model
      if (myTransaction.State == ModelTransactionState.NOT_RUNNING)
      {
        ModelTracer.TraceModel(this, "TotalUpdate", "Start");

        myTransaction.TotalUpdate = true;
        myInitialState = (children().getCount() == 0);
        Update();
        myInitialState = false;

        ModelTracer.TraceModel(this, "TotalUpdate", "End");

        DebugUtil.RefreshModelView(this);
      }
    }

    public ModelDelta getModelDelta()
    {
      // return root transition
      return myTransaction;
    }

    /// <summary>
    /// Finds the element with the given uin in this model entity.
    /// The search will be done recursively by finding sub-entities
    /// in which the searched element may be.
    /// </summary>
    /// <param name="uin">
    /// uin to find
    /// </param>
    /// <returns>
    /// element with the given uin or null if element can not be found.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">
    /// if uin is null.
    /// </exception>
    public Element findElement(string uin)
    {
      return findElement(uin, false);
    }

    /// <summary>
    /// Looks up a uin in the registry and falls back to on-demand loading when it is not
    /// registered. With createReferences set, references are also created for a live entity found
    /// in the registry; deleted elements are returned without that step.
    /// </summary>
    internal Element findElement(string uin, bool createReferences)
    {
      Element result = null;
      IUINRegistryItem item = Registry.Find(uin);
      if (item != null)
      {
        result = item.getModelElement();
        //Create references if corresponding flag is set
        if (createReferences && !result.isDeleted())
        {
          Entity entity = result as Entity;
          if (entity != null)
          {
            // A link is removed from the booster and its participant and property caches are
            // cleared before CreateReferences, so the references are built from current data
            // rather than from stale cache entries.
            if (LinkHelper.IsLink(entity))
            {
              // In some cases (like clipboard) links are not immediately added to the booster.
              // To be on the save side, we remove them and add them again afterwards.
              (ModelRef as ModelImpl).LinkBooster.RemoveLink(entity);
              (entity as EntityImpl).ClearParticipantsCache();
              (entity as EntityImpl).ClearPropertyCache(null, true);
            }
            TransactionHelper.CreateReferences(entity);
          }
        }
      }
      else
      {
        result = findUnregisteredElement(uin, createReferences);
      }
      return result;
    }

    /// <summary>
    /// Update the contents of the given element, e.g. call update on it.
    /// </summary>
    /// <param name="element">
    /// the element to update
    /// </param>
    public void updateElement(Element element)
    {
      if ((element != null) && (element is ElementImpl))
      {
        (element as ElementImpl).Update();
      }
    }

    /// <summary>
    /// Recursively update the contents of the given entity.
    /// </summary>
    /// <param name="entity">
    /// the entity to update
    /// </param>
    public void updateEntity(Entity entity)
    {
      if (entity is EntityImpl)
      {
        (entity as EntityImpl).UpdateRecursively();
      }
    }

    #endregion
    #region Helper classes

    public ModelTransactionHelper getTransactionHelper()
    {
      return new ModelTransactionHelperImpl(this);
    }
    #endregion

    /// <summary>
    /// Deletes every registry child of the model, but only while no transaction is running;
    /// otherwise it returns false without changing anything. Delta providers are released before
    /// the deletes. TotalUpdate is set so the next update rebuilds the whole model. Exceptions are
    /// logged and give false.
    /// </summary>
    public bool ClearContent()
    {
      bool succeeded = false;
      if (myTransaction.State == ModelTransactionState.NOT_RUNNING)
      {
        try
        {
          // mark for model delta provider release, that the model is being released        
          releaseDeltaProviders();

          ModelTracer.TraceModel(this, "ClearContent", "Started");

          IEnumerator it = RegistryItem.ChildrenEnumerator;
          while (it.MoveNext())
          {
            ((IUINRegistryItem)it.Current).Delete();
          }

          myTransaction.TotalUpdate = true;
          succeeded = true;

          ModelTracer.TraceModel(this, "ClearContent", "Ended");
        }
        catch (Exception e)
        {
          succeeded = false;
          GlobalLog.Instance.TraceException("Model", this, e);
          ModelTracer.TraceModel(this, "ClearContent", "Aborted due to exception");
        }
      }

      // The debug view is cleared whether or not the model content was cleared.
      DebugUtil.Clear();
      DebugUtil.RefreshModelView(this);

      return succeeded;
    }

    internal void Dispose()
    {
      releaseDeltaProviders();
      DebugUtil.Clear();
      DebugUtil.RefreshModelView(null);
    }

    internal void setModelRegistry(ModelRegistry modelRegistry)
    {
      myModelRegistry = modelRegistry;
    }

    public IModelClipboard getModelClipboard()
    {
      return myClipboard;
    }

    public ICopyHelper getCopyHelper()
    {
      return myCopyHelper;
    }

    public IModelResourceOptimizer getOptimizer()
    {
      return myOptimizer;
    }

    public Entity[] GetIncomingLinks(Entity destination)
    {
      // Copies the booster's result into a typed array, so later changes to the booster's
      // collection do not show through the returned array.
      return (Entity[])new ArrayList(LinkBooster.GetIncomingLinks(destination)).ToArray(typeof(Entity));
    }

    public IUINRegistry Registry
    {
      get
      {
        return myUINRegistry;
      }
    }

    public ModelRegistry ModelRegistry
    {
      get
      {
        return myModelRegistry;
      }
    }

    public PerformerLauncher Launcher
    {
      get
      {
        return myPerformerLauncher;
      }
    }

    #endregion Model Methods
    #region Transaction Methods

    /// <summary>
    /// Asks the user repository to synchronize all external changes immediately.
    /// Attention: All transactions must be closed before, else no external changes are synchronized.
    /// </summary>
    public void synchronizeExternalChanges()
    {
      if (TransactionState != ModelTransactionState.NOT_RUNNING)
      {
        return;
      }
      try
      {
        //triggers OnStartTransaction for DeltaProviders and diff-computation
        BeginTransaction();
        CommitTransaction();
      }
      catch (Exception e)
      {
        RollbackTransaction();
        GlobalLog.Instance.TraceException("Model", this, e);
      }
    }

    /// <summary>
    /// Release (mostly unregister/deactivate) all DeltaProviders of this model.
    /// </summary>
    public void releaseDeltaProviders()
    {
      DeltaProvider[] deltaProviders = this.ModelRegistry.getDeltaProviders();
      foreach (DeltaProvider deltaProvider in deltaProviders)
      {
        deltaProvider.release();
      }
    }

    /// <summary>
    /// Attach all DeltaProviders of this model.
    /// </summary>
    public void attachDeltaProviders()
    {
      DeltaProvider[] deltaProviders = this.ModelRegistry.getDeltaProviders();
      foreach (DeltaProvider deltaProvider in deltaProviders)
      {
        deltaProvider.attach();
      }
    }

    public bool BeginTransaction()
    {
      return BeginTransaction(true);
    }

    /// <summary>
    /// The start notification is only sent when no transaction is running, so nested Begin calls do
    /// not repeat it. Always returns true.
    /// </summary>
    public bool BeginTransaction(bool sendNotification)
    {
      if (sendNotification && myTransaction.State == ModelTransactionState.NOT_RUNNING)
      {
        SendModelNotification(MODEL_EVENTS.MODEL_START_TRANSACTION);
      }
      myTransaction.Begin();
      return true;
    }

    public void CommitTransaction()
    {
      CommitTransaction(true);
    }

    /// <summary>
    /// End is called before the state is read. The end notification is therefore only sent once the
    /// outermost transaction has closed, and not for inner commits.
    /// </summary>
    public void CommitTransaction(bool sendNotification)
    {
      myTransaction.End(sendNotification);
      if (sendNotification && myTransaction.State == ModelTransactionState.NOT_RUNNING)
      {
        SendModelNotification(MODEL_EVENTS.MODEL_END_TRANSACTION);
      }
    }

    /// <summary>
    /// The transaction is ended with notifications on, whatever the caller wants, and the end
    /// notification follows once the outermost level closes.
    /// </summary>
    public void RollbackTransaction()
    {
      myTransaction.End(true);
      if (myTransaction.State == ModelTransactionState.NOT_RUNNING)
      {
        SendModelNotification(MODEL_EVENTS.MODEL_END_TRANSACTION);
      }
    }

    public ModelTransactionState TransactionState
    {
      get
      {
        return myTransaction.State;
      }
    }
    #endregion Transaction Methods

    #region User Interface

    public bool IsEmpty()
    {
      return myInitialState;
    }

    #endregion User Interface

    #region caching

    /// <summary>
    /// Returns the global collection of reference collection references.
    /// </summary>
    /// <returns>
    /// The collection of <see cref="ReferenceCollection"/> references.
    /// </returns>
    public ICollection GetCachedReferenceCollections()
    {
      // The cache is created on first use. Callers get a copy, so changing the returned collection
      // leaves the cache as it is.
      initGlobalRefcolCache(false);
      return new ArrayList(myGlobalRefcolCache);
    }

    #endregion caching

    #region NotificationSender

    internal void CacheReferenceCollection(ReferenceCollection refcol)
    {
      initGlobalRefcolCache(false);
      myGlobalRefcolCache.Add(refcol);
    }

    internal void UncacheReferenceCollection(ReferenceCollection refcol)
    {
      initGlobalRefcolCache(false);
      myGlobalRefcolCache.Remove(refcol);
    }

    #endregion  NotificationSender

    #region private

    /// <summary>
    /// Creates a new global ref. collection cache used by the consistency manager.
    /// </summary>
    /// <param name="reset">
    /// Indicates the whether the current cache is be deleted before creating a new one or not.
    /// When calling this method from a constructor this parameters does not change the behavior.
    /// </param>
    private void initGlobalRefcolCache(bool reset)
    {
      // With reset set, the old cache is dropped and an empty one takes its place; without it, an
      // existing cache is kept.
      if (reset)
      {
        myGlobalRefcolCache = null;
      }
      if (myGlobalRefcolCache == null)
      {
        myGlobalRefcolCache = new Hashset();
      }
    }

    #endregion private

    /// <summary>
    /// Runs when the transaction ends. The processor has to run before the emptiness check, because
    /// the change notification is only sent for a non-empty transaction and only when
    /// sendNotification is set. Finish runs afterwards in both cases, so the registry is finalized
    /// even when nothing changed.
    /// </summary>
    private void DoOnEndTransaction(bool sendNotification)
    {
      ModelTracer.TraceModel(this, "Transaction", "PostProcess started");
      myTransactionProcessor.Process(myTransaction);
      ModelTracer.TraceModel(this, "Transaction", "PostProcess ended");

      if (!myTransaction.Empty)
      {
        if (sendNotification)
        {
          SendModelNotification(MODEL_EVENTS.MODEL_CONTENT_CHANGED);
        }
      }

      myTransactionProcessor.Finish(myTransaction, myUINRegistry);

      ModelTracer.TraceModel(this, "Transaction", String.Format("Finished (sendNotification={0})", sendNotification));

      DebugUtil.RefreshModelView(this);
    }

    private void SendModelNotification(MODEL_EVENTS enMessage)
    {
      NotificationDispatcher.Instance.SendNotification(
        new NotificationEventArgs(EVENT_CATEGORY.MODEL_EVENT, enMessage, null)
      );
    }

    /// <summary>
    /// Loads an element that has no registry entry by asking the performers for descriptors by uin.
    /// The uin is added to myFindElementWatcher for the length of the lookup, so a nested lookup of
    /// the same uin returns null instead of recursing without end. The finally block always removes
    /// it, even when a performer throws.
    /// </summary>
    private Element findUnregisteredElement(string uin, bool createReferences)
    {
      Element result = null;
      if (!myFindElementWatcher.Contains(uin))
      {
        myFindElementWatcher.Add(uin);
        try
        {
          DescriptorPerformerPair[] dppairs = myPerformerLauncher.FindElementByUin(uin);
          result = findElement(dppairs, uin, createReferences);
        }
        finally
        {
          myFindElementWatcher.Remove(uin);
        }
      }
      return result;
    }

    /// <summary>
    /// Only the first descriptor-performer pair's uin is used to find or build the element. No
    /// references are created.
    /// </summary>
    public Element findElement(string fqn, params Element[] scopes)
    {
      Element result = null;
      DescriptorPerformerPair[] dppairs = myPerformerLauncher.FindElementByFqn(fqn, scopes);
      if (dppairs != null && dppairs.Length > 0)
      {
        result = findElement(dppairs, dppairs[0].Descriptor.getUin(), false);
      }
      return result;
    }

    /// <summary>
    /// Returns the registered element for the uin if there is one; otherwise it builds the element
    /// from the descriptor-performer pairs. Returns null when nothing is registered and dppairs is
    /// null, or when dppairs is empty. The first pair decides the parent uin and the element kind.
    /// </summary>
    public Element findElement(DescriptorPerformerPair[] dppairs, string uin, bool createReferences)
    {
      Element result = null;
      IUINRegistryItem item = Registry.Find(uin);
      if (item != null)
      {
        result = item.getModelElement();
      }
      if (result == null && dppairs == null)
      {
        return null;
      }

      if (result == null && dppairs.Length > 0)
      {
        string parentUin = dppairs[0].Descriptor.getParentUin();
        ModelTracer.TraceModel(this, "Find", "parentUin=" + parentUin);
        ModelTracer.TraceModel(this, "Find", "|descriptor-performer pairs|=" + dppairs.Length);

        for (int i = 0; i < dppairs.Length; i++)
        {
          ModelTracer.TraceModel(this, "Find", "descr uin=" + dppairs[i].Descriptor.getUin() + " perf=" + dppairs[i].Performer);
        }

        // The parent is resolved first, and may be loaded on demand itself, so the new element is
        // created under the right entity. When the parent cannot be found, the element is attached
        // to the model root.
        EntityImpl parent = findElement(parentUin, createReferences) as EntityImpl;
        if (parent == null)
        {
          parent = this;
        }

        // The registry is checked again because loading the parent can already register this uin;
        // creating it a second time would produce a duplicate.
        item = Registry.Find(uin);
        if (item != null)
        {
          result = item.getModelElement();
        }

        if (result == null)
        {
          ModelTracer.TraceModel(this, "Find", "entity parent = " + parent);

          // Only the kinds "entity" and "refcol" are built here; any other kind leaves result
          // null.
          switch (dppairs[0].Descriptor.getElementKind())
          {
            case "entity":
              result = parent.createEntityFromDescriptors(dppairs, null, createReferences, POPKIND.FETCH);
              break;
            case "refcol":
              result = parent.createRefcolFromDescriptors(dppairs, null, createReferences);
              break;
          }
        }
      }

      return result;
    }

    public LinkBooster LinkBooster
    {
      get
      {
        return myLinkBooster;
      }
    }

    public TransactionHelper TransactionHelper
    {
      get
      {
        return myTransactionHelper;
      }
    }

    private class ModelMetaData : MetaData
    {
      internal ModelMetaData() : base("Model", "Unknown", "Model")
      {
      }
    }
  }

  class DebugUtil 
  {
    public static void RefreshModelView(ModelImpl model)
    {
    }

    public static void Clear()
    {
    }
  }
}
