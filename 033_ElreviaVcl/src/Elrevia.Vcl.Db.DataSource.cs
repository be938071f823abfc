/*
 * Connects data-aware links to a dataset through a TDataSource, and adds TDataSetField, a field
 * whose value is a nested dataset. TDataSource keeps a list of TDataLink objects and a cached
 * state. It takes dataset events through DataEvent and passes them on to every link, then to its
 * own OnDataChange and OnUpdateData handlers. State changes go through UpdateState and SetState,
 * which tell the links and then raise OnStateChange. TDataSetField creates its nested dataset
 * lazily from its owning dataset, and while one is assigned its child fields are that dataset's
 * fields. Most remaining TDataSource members hand the work to TComponentHelper, TPersistentHelper
 * or TObjectHelper, passing the instance along.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reflection;
using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Vcl;
using Elrevia.Vcl.Units;

namespace Elrevia.Vcl
{

  [System.ComponentModel.Design.Serialization.RootDesignerSerializer(null, (string)null, false)]
  [Elrevia.Delphi.TUnitNameAttribute(@"Elrevia.Vcl.Db")]
  public partial class TDataSource : System.ComponentModel.Component, System.IDisposable, Elrevia.Vcl.__n9de0807717f490d4afbefe37, Elrevia.Vcl.__neb70b04d85fa9a24b0641a1a
  {
    [ComVisible(false), CLSCompliant(false)]
    public partial class av : Elrevia.Delphi.__na21253d601aa31a4612b438b
    {
      /// <summary>
      /// Class-reference object for TDataSource; each instance records TDataSource's type handle so
      /// the shared base can tell which component type it describes.
      /// </summary>
      public av()
      {
        FInstanceTypeHandle = typeof(TDataSource).TypeHandle;
      }

      /// <summary>
      /// Stores a fresh instance in fy, then forces TDataSource's static constructor to run, so the
      /// Db unit's class constructor has also run before any TDataSource is made.
      /// </summary>
      static av()
      {
#pragma warning disable 219
        fy = new av();
#pragma warning restore 219
        RuntimeHelpers.RunClassConstructor(typeof(TDataSource).TypeHandle);
      }

      /// <summary>
      /// Creates a new TDataSource owned by AOwner and returns it as object, so callers that hold
      /// only this class object can build instances.
      /// </summary>
      public virtual object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner)
      {
        object Result = default(object);
        Result = new TDataSource(AOwner);
        return Result;
      }

      protected internal virtual void UpdateRegistry(bool Register, [In]string ClassID, [In]string ProgID)
      {
        TComponentHelper.UpdateRegistry(this, Register, ClassID, ProgID);
      }

    }

    /// <summary>
    /// Runs the Db unit's class constructor before TDataSource is first used.
    /// </summary>
    static TDataSource()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Vcl.Units.Db).TypeHandle);
    }

    /// <summary>
    /// Adds the link to the list before setting its back-reference. The dataset then recalculates
    /// its buffer count with the new link counted, and the link refreshes its own state against
    /// this source last.
    /// </summary>
    internal void AddDataLink(TDataLink DataLink)
    {
      FDataLinks.Add(DataLink);
      DataLink.FDataSource = this;
      if (DataSet != null)
        DataSet.UpdateBufferCount();
      DataLink.UpdateState();
    }

    /// <summary>
    /// deUpdateState is not forwarded as such; it makes the source recompute its state, and
    /// SetState then tells the links. All other events are dropped while the cached state is
    /// dsInactive, so a disabled or unbound source sends nothing to links or handlers.
    /// </summary>
    internal void DataEvent(TDataEvent Event, object Info)
    {
      if (Event == TDataEvent.deUpdateState)
      {
        UpdateState();
        return;
      }
      if (FState != TDataSetState.dsInactive)
      {
        // Links are told before the source's own handlers run.
        NotifyDataLinks(Event, Info);
        switch (Event)
        {
          case TDataEvent.deDataSetChange:
          case TDataEvent.deRecordChange:
          case TDataEvent.deLayoutChange:
          case TDataEvent.deDataSetScroll:
            // These dataset-wide events report no particular field, so OnDataChange gets a null
            // field.
            if (FOnDataChange != null)
              FOnDataChange(this, default(TField));
            break;

          case TDataEvent.deFieldChange:
            // Info carries the changed field for deFieldChange and is cast without a check, so a
            // caller must pass a TField or null.
            if (FOnDataChange != null)
              FOnDataChange(this, ((TField)Info));
            break;

          case TDataEvent.deUpdateRecord:
            if (FOnUpdateData != null)
              FOnUpdateData(this);
            break;
        }
      }
    }

    /// <summary>
    /// Two passes: links whose VisualControl is false get the event first, then those where it is
    /// true.
    /// </summary>
    internal void NotifyDataLinks(TDataEvent Event, object Info)
    {
      NotifyLinkTypes(Event, Info, false);
      NotifyLinkTypes(Event, Info, true);
    }

    /// <summary>
    /// Walks the list from the last index down to 0 and calls only links whose VisualControl equals
    /// LinkType. Going downward means a link that removes itself during its DataEvent shifts only
    /// higher indices, which this pass has already visited. With 3 links, J runs 2, 1, 0 and the
    /// loop stops when it reaches -1; an empty list skips the loop.
    /// </summary>
    internal void NotifyLinkTypes(TDataEvent Event, object Info, bool LinkType)
    {
      int J = FDataLinks.Count - 1;
      if (J >= 0)
      {
        do
        {
          TDataLink DataLink = ((TDataLink)((TList)FDataLinks)[J]);
          if (LinkType == DataLink.VisualControl)
            DataLink.DataEvent(Event, Info);
          J = J - 1;
        } while (J != -1);
      }
    }

    /// <summary>
    /// Mirrors AddDataLink in reverse order: the back-reference is cleared before removal, so the
    /// link's UpdateState sees it as detached, and then the dataset's buffer count is recalculated
    /// without it.
    /// </summary>
    internal void RemoveDataLink(TDataLink DataLink)
    {
      DataLink.FDataSource = null;
      FDataLinks.Remove(DataLink);
      DataLink.UpdateState();
      if (DataSet != null)
        DataSet.UpdateBufferCount();
    }

    /// <summary>
    /// Raises SCircularDataLink through DatabaseError when the new dataset already leads back to
    /// this source, before anything is detached. This method never writes FDataSet itself; the link
    /// is made and broken only through the dataset's RemoveDataSource and AddDataSource calls.
    /// </summary>
    internal void SetDataSet(TDataSet ADataSet)
    {
      if (IsLinkedTo(ADataSet))
        Elrevia.Vcl.Units.Db.DatabaseError(Elrevia.Vcl.Units.DBConsts.SCircularDataLink, this);
      if (FDataSet != null)
        FDataSet.RemoveDataSource(this);
      if (ADataSet != null)
        ADataSet.AddDataSource(this);
    }

    /// <summary>
    /// Stores the flag and recomputes the state at once, so disabling moves the source to
    /// dsInactive and links are notified right away.
    /// </summary>
    internal void SetEnabled(bool Value)
    {
      FEnabled = Value;
      UpdateState();
    }

    /// <summary>
    /// Does nothing if the state is unchanged. Otherwise it stores the new state, tells all links
    /// with deUpdateState, and, unless the component is being destroyed, raises OnStateChange. It
    /// also raises OnDataChange with a null field when the old state was dsInactive. For example,
    /// dsInactive to dsBrowse fires both handlers, while dsBrowse to dsEdit fires only
    /// OnStateChange.
    /// </summary>
    internal void SetState(TDataSetState Value)
    {
      if (FState != Value)
      {
        TDataSetState OldState = FState;
        FState = Value;
        NotifyDataLinks(TDataEvent.deUpdateState, null);
        if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) == 0)
        {
          if (FOnStateChange != null)
            FOnStateChange(this);
          if (OldState == TDataSetState.dsInactive && FOnDataChange != null)
            FOnDataChange(this, null);
        }
      }
    }

    /// <summary>
    /// The cached state follows DataSet.State only while the source is enabled and bound; otherwise
    /// it is forced to dsInactive.
    /// </summary>
    internal void UpdateState()
    {
      if (Enabled && (DataSet != null))
        SetState(DataSet.State);
      else
        SetState(TDataSetState.dsInactive);
    }

    protected internal TObjectList DataLinks
    {
      get
      {
        TObjectList Result = default(TObjectList);
        Result = FDataLinks;
        return Result;
      }
    }

    /// <summary>
    /// A new source starts enabled, with AutoEdit on and no links.
    /// </summary>
    public TDataSource(System.ComponentModel.Component AOwner)
    {
      TComponentHelper.Create(this, AOwner);
      FDataLinks = new TObjectList(false);
      FEnabled = true;
      FAutoEdit = true;
      Elrevia.Vcl.Units.Db.RPR();
    }

    [TIdentifier(@"Destroy")]
    public virtual void Dispose()
    {
      if (!Disposed_)
      {
        FOnStateChange = null;
        SetDataSet(null);
        if (FDataLinks != null)
        {
          while (FDataLinks.Count > 0)
            RemoveDataLink(FDataLinks.Last() as TDataLink);
          object DataLinksObject = FDataLinks;
          Elrevia.Vcl.Units.SysUtils.FreeAndNil(ref DataLinksObject);
          FDataLinks = DataLinksObject as TObjectList;
        }
        base.Dispose();
        Disposed_ = true;
      }
    }

    /// <summary>
    /// Puts the dataset into edit mode only when AutoEdit is on and the cached state is dsBrowse. A
    /// disabled or unbound source has state dsInactive, so the call does nothing there and DataSet
    /// is never touched while it could be null.
    /// </summary>
    public void Edit()
    {
      if (AutoEdit && (State == TDataSetState.dsBrowse))
        DataSet.Edit();
    }

    /// <summary>
    /// Follows the chain from the given dataset: each dataset's data source, then that source's
    /// dataset, and so on. It returns true if the chain reaches this source, or if any dataset
    /// along it is nested in a field whose parent dataset uses this source. Example:
    /// S.IsLinkedTo(D) where D.GetDataSource() is S gives true, so S.DataSet = D is refused. A
    /// dataset with no data source ends the walk with false, as does null.
    /// </summary>
    public bool IsLinkedTo(TDataSet DataSet)
    {
      bool Result = false;
      Result = true;
      while (DataSet != null)
      {
        if ((DataSet.DataSetField != null) && ((DataSet.DataSetField.DataSet.GetDataSource()) == this))
          return Result;
        TDataSource NextDataSource = DataSet.GetDataSource();
        if (NextDataSource == null)
          break;
        if ((NextDataSource == this))
          return Result;
        DataSet = NextDataSource.DataSet;
      }
      Result = false;
      return Result;
    }

    [Browsable(false)]
    public TDataSetState State
    {
      get
      {
        TDataSetState Result = default(TDataSetState);
        Result = FState;
        return Result;
      }
    }

    /// <summary>
    /// Controls whether Edit may switch a browsing dataset into edit mode.
    /// </summary>
    [DefaultValue((short)(-1)), Browsable(true)]
    public bool AutoEdit
    {
      get
      {
        bool Result = false;
        Result = FAutoEdit;
        return Result;
      }
      set
      {
        FAutoEdit = value;
      }
    }

    /// <summary>
    /// Assigning goes through SetDataSet, so the circular-link check and the moving of links apply
    /// to every assignment.
    /// </summary>
    [Browsable(true)]
    public TDataSet DataSet
    {
      get
      {
        TDataSet Result = default(TDataSet);
        Result = FDataSet;
        return Result;
      }
      set
      {
        SetDataSet(value);
      }
    }

    /// <summary>
    /// Setting this recomputes the state at once through SetEnabled.
    /// </summary>
    [DefaultValue((short)(-1)), Browsable(true)]
    public bool Enabled
    {
      get
      {
        bool Result = false;
        Result = FEnabled;
        return Result;
      }
      set
      {
        SetEnabled(value);
      }
    }

    /// <summary>
    /// Accessors for the single stored handler; they are synchronized on the instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public TNotifyEvent get_OnStateChange()
    {
      TNotifyEvent Result = default(TNotifyEvent);
      Result = FOnStateChange;
      return Result;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnStateChange(TNotifyEvent Value)
    {
      FOnStateChange = Value;
    }

    /// <summary>
    /// Holds only one handler: add replaces any handler already stored instead of combining them,
    /// and remove clears the field only when the given delegate equals the stored one.
    /// </summary>
    public event TNotifyEvent OnStateChange
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        set_OnStateChange(value);
      }
      remove
      {
        if (Equals(FOnStateChange, value))
          set_OnStateChange(null);
      }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TDataChangeEvent get_OnDataChange()
    {
      TDataChangeEvent Result = default(TDataChangeEvent);
      Result = FOnDataChange;
      return Result;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnDataChange(TDataChangeEvent Value)
    {
      FOnDataChange = Value;
    }

    /// <summary>
    /// Same single-handler rules as OnStateChange; DataEvent and SetState call this handler.
    /// </summary>
    public event TDataChangeEvent OnDataChange
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        set_OnDataChange(value);
      }
      remove
      {
        if (Equals(FOnDataChange, value))
          set_OnDataChange(null);
      }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TNotifyEvent get_OnUpdateData()
    {
      TNotifyEvent Result = default(TNotifyEvent);
      Result = FOnUpdateData;
      return Result;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnUpdateData(TNotifyEvent Value)
    {
      FOnUpdateData = Value;
    }

    /// <summary>
    /// Same single-handler rules; called only for deUpdateRecord events while the source is not
    /// inactive.
    /// </summary>
    public event TNotifyEvent OnUpdateData
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        set_OnUpdateData(value);
      }
      remove
      {
        if (Equals(FOnUpdateData, value))
          set_OnUpdateData(null);
      }
    }

    [return: TComponentName]
    protected internal string GetName()
    {
      string Result = default(string);
      Result = TComponentHelper.GetName(this);
      return Result;
    }

    /// <summary>
    /// Property-style getter that goes through GetName, so it returns whatever the component helper
    /// reports as the name.
    /// </summary>
    [SpecialName]
    [return: TComponentName]
    public string get_Name()
    {
      string Result = default(string);
      Result = GetName();
      return Result;
    }

    protected internal virtual void SetName([In][TComponentName]string NewName)
    {
      TComponentHelper.SetName(this, NewName);
    }

    /// <summary>
    /// Explicit interface members forward to the protected virtual methods, so an override in a
    /// subclass is also used through the interface.
    /// </summary>
    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.SetName(string NewName)
    { SetName(NewName); }

    [SpecialName]
    public void set_Name([In][TComponentName]string NewName)
    {
      SetName(NewName);
    }

    public bool stored_Name()
    {
      bool Result = false;
      Result = TComponentHelper.stored_Name(this);
      return Result;
    }

    [return: Variant]
    protected internal object GetTag()
    {
      object Result = default(object);
      Result = TComponentHelper.GetTag(this);
      return Result;
    }

    /// <summary>
    /// Stored and read through TComponentHelper rather than in a field of this class.
    /// </summary>
    [Variant, Browsable(true)]
    public object Tag
    {
      [return: Variant]
      get
      {
        return GetTag();
      }
      [param: Variant]
      set
      {
        SetTag(value);
      }
    }

    protected internal void SetTag([Variant]object Value)
    {
      TComponentHelper.SetTag(this, Value);
    }

    protected internal void ChangeName([In][TComponentName]string NewName)
    {
      TComponentHelper.ChangeName(this, NewName);
    }

    protected internal virtual void DefineProperties(TFiler Filer)
    {
      TComponentHelper.DefineProperties(this, Filer);
    }

    void Elrevia.Vcl.__neb70b04d85fa9a24b0641a1a.DefineProperties(TFiler Filer)
    { DefineProperties(Filer); }

    protected internal virtual void GetChildren(TGetChildProc Proc, System.ComponentModel.Component Root)
    {
      TComponentHelper.GetChildren(this, Proc, Root);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.GetChildren(TGetChildProc Proc, System.ComponentModel.Component Root)
    { GetChildren(Proc, Root); }

    protected internal virtual System.ComponentModel.Component GetChildOwner()
    {
      System.ComponentModel.Component Result = default(System.ComponentModel.Component);
      Result = TComponentHelper.GetChildOwner(this);
      return Result;
    }

    System.ComponentModel.Component Elrevia.Vcl.__n9de0807717f490d4afbefe37.GetChildOwner()
    { return GetChildOwner(); }

    protected internal virtual System.ComponentModel.Component GetChildParent()
    {
      System.ComponentModel.Component Result = default(System.ComponentModel.Component);
      Result = TComponentHelper.GetChildParent(this);
      return Result;
    }

    System.ComponentModel.Component Elrevia.Vcl.__n9de0807717f490d4afbefe37.GetChildParent()
    { return GetChildParent(); }

    protected internal virtual System.MarshalByRefObject GetOwner()
    {
      System.MarshalByRefObject Result = default(System.MarshalByRefObject);
      Result = TComponentHelper.GetOwner(this);
      return Result;
    }

    System.MarshalByRefObject Elrevia.Vcl.__neb70b04d85fa9a24b0641a1a.GetOwner()
    { return GetOwner(); }

    protected internal TComponentSite GetSiteObject()
    {
      TComponentSite Result = default(TComponentSite);
      Result = TComponentHelper.GetSiteObject(this);
      return Result;
    }

    /// <summary>
    /// Passes the disposal event on to the component helper along with this instance.
    /// </summary>
    protected internal void HandleDisposed(object Sender, System.EventArgs Args)
    {
      TComponentHelper.HandleDisposed(this, Sender, Args);
    }

    protected internal virtual void Loaded()
    {
      TComponentHelper.Loaded(this);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.Loaded()
    { Loaded(); }

    protected internal virtual void Notification(System.ComponentModel.Component AComponent, TOperation Operation)
    {
      TComponentHelper.Notification(this, AComponent, Operation);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.Notification(System.ComponentModel.Component AComponent, TOperation Operation)
    { Notification(AComponent, Operation); }

    protected internal virtual void PaletteCreated()
    {
      TComponentHelper.PaletteCreated(this);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.PaletteCreated()
    { PaletteCreated(); }

    protected internal virtual void ReadState(TReader Reader)
    {
      TComponentHelper.ReadState(this, Reader);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.ReadState(TReader Reader)
    { ReadState(Reader); }

    protected internal void SetAncestor(bool Value)
    {
      TComponentHelper.SetAncestor(this, Value);
    }

    /// <summary>
    /// SetChildren defaults to true when the caller leaves it out.
    /// </summary>
    protected internal void SetDesigning(bool Value, [Optional, DefaultParameterValue(true)]bool SetChildren)
    {
      TComponentHelper.SetDesigning(this, Value, SetChildren);
    }

    protected internal void SetInline(bool Value)
    {
      TComponentHelper.SetInline(this, Value);
    }

    protected internal void SetDesignInstance(bool Value)
    {
      TComponentHelper.SetDesignInstance(this, Value);
    }

    protected internal virtual void SetChildOrder(System.ComponentModel.Component Child, int Order)
    {
      TComponentHelper.SetChildOrder(this, Child, Order);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.SetChildOrder(System.ComponentModel.Component Child, int Order)
    { SetChildOrder(Child, Order); }

    protected internal virtual void Updating()
    {
      TComponentHelper.Updating(this);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.Updating()
    { Updating(); }

    protected internal virtual void Updated()
    {
      TComponentHelper.Updated(this);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.Updated()
    { Updated(); }

    protected internal virtual void ValidateRename(System.ComponentModel.Component AComponent, [In]string CurName, [In]string NewName)
    {
      TComponentHelper.ValidateRename(this, AComponent, CurName, NewName);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.ValidateRename(System.ComponentModel.Component AComponent, string CurName, string NewName)
    { ValidateRename(AComponent, CurName, NewName); }

    protected internal virtual void ValidateContainer(System.ComponentModel.Component AComponent)
    {
      TComponentHelper.ValidateContainer(this, AComponent);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.ValidateContainer(System.ComponentModel.Component AComponent)
    { ValidateContainer(AComponent); }

    protected internal virtual void ValidateInsert(System.ComponentModel.Component AComponent)
    {
      TComponentHelper.ValidateInsert(this, AComponent);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.ValidateInsert(System.ComponentModel.Component AComponent)
    { ValidateInsert(AComponent); }

    protected internal virtual void WriteState(TWriter Writer)
    {
      TComponentHelper.WriteState(this, Writer);
    }

    void Elrevia.Vcl.__n9de0807717f490d4afbefe37.WriteState(TWriter Writer)
    { WriteState(Writer); }

    /// <summary>
    /// The public component operations below each pass this instance to TComponentHelper and return
    /// its result unchanged.
    /// </summary>
    public void DestroyComponents()
    {
      TComponentHelper.DestroyComponents(this);
    }

    public void Destroying()
    {
      TComponentHelper.Destroying(this);
    }

    public virtual bool ExecuteAction(TBasicAction Action)
    {
      bool Result = false;
      Result = TComponentHelper.ExecuteAction(this, Action);
      return Result;
    }

    public System.ComponentModel.Component FindComponent([In]string AName)
    {
      System.ComponentModel.Component Result = default(System.ComponentModel.Component);
      Result = TComponentHelper.FindComponent(this, AName);
      return Result;
    }

    public void FreeNotification(System.ComponentModel.Component AComponent)
    {
      TComponentHelper.FreeNotification(this, AComponent);
    }

    public void RemoveFreeNotification(System.ComponentModel.Component AComponent)
    {
      TComponentHelper.RemoveFreeNotification(this, AComponent);
    }

    public TComponentEnumerator GetEnumerator()
    {
      TComponentEnumerator Result = default(TComponentEnumerator);
      Result = TComponentHelper.GetEnumerator(this);
      return Result;
    }

    public virtual System.ComponentModel.Component GetParentComponent()
    {
      System.ComponentModel.Component Result = default(System.ComponentModel.Component);
      Result = TComponentHelper.GetParentComponent(this);
      return Result;
    }

    public virtual string GetNamePath()
    {
      string Result = default(string);
      Result = TComponentHelper.GetNamePath(this);
      return Result;
    }

    public virtual bool HasParent()
    {
      bool Result = false;
      Result = TComponentHelper.HasParent(this);
      return Result;
    }

    public void InsertComponent(System.ComponentModel.Component AComponent)
    {
      TComponentHelper.InsertComponent(this, AComponent);
    }

    public void RemoveComponent(System.ComponentModel.Component AComponent)
    {
      TComponentHelper.RemoveComponent(this, AComponent);
    }

    public virtual void SetParentComponent(System.ComponentModel.Component Value)
    {
      TComponentHelper.SetParentComponent(this, Value);
    }

    public void SetSubComponent(bool IsSubComponent)
    {
      TComponentHelper.SetSubComponent(this, IsSubComponent);
    }

    public virtual bool UpdateAction(TBasicAction Action)
    {
      bool Result = false;
      Result = TComponentHelper.UpdateAction(this, Action);
      return Result;
    }

    public bool IsImplementorOf([In][IInterface]object I)
    {
      bool Result = false;
      Result = TComponentHelper.IsImplementorOf(this, I);
      return Result;
    }

    public bool ReferenceInterface([In][IInterface]object I, TOperation Operation)
    {
      bool Result = false;
      Result = TComponentHelper.ReferenceInterface(this, I, Operation);
      return Result;
    }

    /// <summary>
    /// Static forms act on the given instance, not on a TDataSource.
    /// </summary>
    public static void ChangeComponentName(System.ComponentModel.Component Instance, [In]string NewName)
    {
      TComponentHelper.ChangeComponentName(Instance, NewName);
    }

    public static void SetComponentParent(System.ComponentModel.Component Instance, System.ComponentModel.Component Parent)
    {
      TComponentHelper.SetComponentParent(Instance, Parent);
    }

    /// <summary>
    /// The persistent-object operations are delegated to TPersistentHelper.
    /// </summary>
    protected internal virtual void AssignTo(System.MarshalByRefObject Dest)
    {
      TPersistentHelper.AssignTo(this, Dest);
    }

    void Elrevia.Vcl.__neb70b04d85fa9a24b0641a1a.AssignTo(System.MarshalByRefObject Dest)
    { AssignTo(Dest); }

    public virtual void Assign(System.MarshalByRefObject Source)
    {
      TPersistentHelper.Assign(this, Source);
    }

    public virtual IDesignerNotify GetRootDesigner()
    {
      IDesignerNotify Result = default(IDesignerNotify);
      Result = TPersistentHelper.GetRootDesigner(this);
      return Result;
    }

    /// <summary>
    /// The object-level operations here and below are delegated to TObjectHelper.
    /// </summary>
    public void Free()
    {
      TObjectHelper.Free(this);
    }

    [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
    public __na21253d601aa31a4612b438b ClassType()
    {
      __na21253d601aa31a4612b438b Result = default(__na21253d601aa31a4612b438b);
      Result = (__na21253d601aa31a4612b438b)TObjectHelper.ClassType(this);
      return Result;
    }

    /// <summary>
    /// Class-level methods take the class-reference object as Self instead of an instance.
    /// </summary>
    [TMethod((ushort)TMethodKinds.mkClass)]
    public static string ClassName(av Self)
    {
      string Result = default(string);
      Result = TObjectHelper.ClassName(Self);
      return Result;
    }

    [TMethod((ushort)TMethodKinds.mkClass)]
    public static bool ClassNameIs(av Self, [In]string Name)
    {
      bool Result = false;
      Result = TObjectHelper.ClassNameIs(Self, Name);
      return Result;
    }

    [TMethod((ushort)TMethodKinds.mkClass)]
    [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
    public static __na21253d601aa31a4612b438b ClassParent(av Self)
    {
      __na21253d601aa31a4612b438b Result = default(__na21253d601aa31a4612b438b);
      Result = (__na21253d601aa31a4612b438b)TObjectHelper.ClassParent(Self);
      return Result;
    }

    [TMethod((ushort)TMethodKinds.mkClass)]
    public static System.Type ClassInfo(av Self)
    {
      System.Type Result = default(System.Type);
      Result = TObjectHelper.ClassInfo(Self);
      return Result;
    }

    [TMethod((ushort)TMethodKinds.mkClass)]
    public static bool InheritsFrom(av Self, __na21253d601aa31a4612b438b AClass)
    {
      bool Result = false;
      Result = TObjectHelper.InheritsFrom(Self, AClass);
      return Result;
    }

    [TMethod((ushort)TMethodKinds.mkClass)]
    public static System.Reflection.MemberInfo MethodAddress(av Self, [In]string AName)
    {
      System.Reflection.MemberInfo Result = default(System.Reflection.MemberInfo);
      Result = TObjectHelper.MethodAddress(Self, AName);
      return Result;
    }

    [TMethod((ushort)TMethodKinds.mkClass)]
    public static string MethodName(av Self, System.Reflection.MemberInfo ACode)
    {
      string Result = default(string);
      Result = TObjectHelper.MethodName(Self, ACode);
      return Result;
    }

    public object FieldAddress([In]string AName)
    {
      object Result = default(object);
      Result = TObjectHelper.FieldAddress(this, AName);
      return Result;
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }
  }
}
namespace Elrevia.Vcl
{
  [Elrevia.Delphi.TUnitNameAttribute(@"Elrevia.Vcl.Db")]
  public partial class TDataSetField : TObjectField
  {
    [ComVisible(false), CLSCompliant(false)]
    public new partial class aw : TObjectField.al
    {
      /// <summary>
      /// Class-reference object for TDataSetField, recording its type handle and taking its parent
      /// class entry from TObjectField.al.fp.
      /// </summary>
      public aw()
      {
        FInstanceTypeHandle = typeof(TDataSetField).TypeHandle;
        FClassParent = TObjectField.al.fp;
      }

      /// <summary>
      /// Stores a fresh instance in fz, then forces TDataSetField's static constructor to run.
      /// </summary>
      static aw()
      {
#pragma warning disable 219
        fz = new aw();
#pragma warning restore 219
        RuntimeHelpers.RunClassConstructor(typeof(TDataSetField).TypeHandle);
      }

      /// <summary>
      /// Overrides the inherited factory so that this class object creates TDataSetField instances.
      /// </summary>
      public override object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner)
      {
        object Result = default(object);
        Result = new TDataSetField(AOwner);
        return Result;
      }

    }

    static TDataSetField()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Vcl.Units.Db).TypeHandle);
    }

    /// <summary>
    /// Creates the nested dataset on first use by asking the owning dataset for it. This is skipped
    /// while the owning dataset is still being read from a stream, so during loading the result may
    /// be null. Later calls return the cached instance.
    /// </summary>
    internal TDataSet GetNestedDataSet()
    {
      if ((FNestedDataSet == null) && ((TComponentHelper.get_ComponentState(DataSet) & TComponentState.csReading) == 0))
        FNestedDataSet = DataSet.CreateNestedDataSet(this);
      TDataSet Result = default(TDataSet);
      Result = FNestedDataSet;
      return Result;
    }

    /// <summary>
    /// Any current nested dataset is closed, its back-reference to this field is cleared, and it is
    /// taken out of the owning dataset's NestedDataSets. A new one is registered there, and its
    /// Fields become this field's child fields. With null, the child fields fall back to
    /// FOwnedFields. This is the only place in the file that changes FFields.
    /// </summary>
    internal void AssignNestedDataSet(TDataSet Value)
    {
      if (FNestedDataSet != null)
      {
        FNestedDataSet.Close();
        FNestedDataSet.FDataSetField = null;
        if (DataSet != null)
          DataSet.NestedDataSets.Remove(FNestedDataSet);
      }
      if (Value != null)
      {
        DataSet.NestedDataSets.Add(Value);
        FFields = Value.Fields;
      }
      else
      {
        FFields = FOwnedFields;
      }
      FNestedDataSet = Value;
    }

    /// <summary>
    /// When a nested dataset exists, CheckInactive runs before the new value is stored.
    /// </summary>
    internal void SetIncludeObjectField(bool Value)
    {
      if (FNestedDataSet != null)
        FNestedDataSet.CheckInactive();
      FIncludeObjectField = Value;
    }

    /// <summary>
    /// Opens or closes the nested dataset along with the field's binding; it is opened only when it
    /// is inactive, to avoid reopening one that is already active.
    /// </summary>
    protected internal override void Bind(bool Binding)
    {
      base.Bind(Binding);
      if (FNestedDataSet != null)
      {
        if (Binding)
        {
          if (FNestedDataSet.State == TDataSetState.dsInactive)
            FNestedDataSet.Open();
        }
        else
          FNestedDataSet.Close();
      }
    }

    /// <summary>
    /// Short-circuit order matters: reading NestedDataSet may create the nested dataset, but only
    /// after the base check has passed. The field counts as modifiable only while that dataset is
    /// active.
    /// </summary>
    protected internal override bool GetCanModify()
    {
      bool Result = false;
      Result = (base.GetCanModify() && (NestedDataSet != null) && FNestedDataSet.Active);
      return Result;
    }

    /// <summary>
    /// Builds the description from the FieldTypeNames entry for DataType in parentheses, and
    /// uppercases it when the field holds a value. For an entry Name this gives (Name) when null
    /// and (NAME) otherwise.
    /// </summary>
    protected internal override string GetClassDesc()
    {
      string Result = default(string);
      Result = Elrevia.Vcl.Units.SysUtils.Format(@"(%s)", new object[]{Elrevia.Vcl.Units.Db.FieldTypeNames[(int)DataType]});
      if (!IsNull)
        Result = Elrevia.Vcl.Units.SysUtils.WideUpperCase(Result);
      return Result;
    }

    /// <summary>
    /// Makes sure the nested dataset has been created before the base class returns its field list.
    /// </summary>
    protected internal override TFields GetFields()
    {
      TFields Result = default(TFields);
      if (FNestedDataSet == null)
        GetNestedDataSet();
      Result = base.GetFields();
      return Result;
    }

    public TDataSetField(System.ComponentModel.Component AOwner) : base(AOwner)
    {
      // Sets the data type to ftDataSet at construction.
      SetDataType(TFieldType.ftDataSet);
    }

    [TIdentifier(@"Destroy")]
    public override void Dispose()
    {
      if (!Disposed_)
      {
        AssignNestedDataSet(null);
        object OwnedDataSetObject = FOwnedDataSet;
        Elrevia.Vcl.Units.SysUtils.FreeAndNil(ref OwnedDataSetObject);
        FOwnedDataSet = OwnedDataSetObject as TDataSet;
        base.Dispose();
        Disposed_ = true;
      }
    }

    /// <summary>
    /// When both fields have a nested dataset, every source row from First to Eof is appended to
    /// this field's nested dataset and posted, so rows that are already there remain. Destination
    /// fields are matched to source fields by FieldName, and fields with no match keep whatever
    /// Append gave them. Example: source fields A and B, destination fields A and C: A is copied
    /// and C is left as appended.
    /// </summary>
    public override void Assign(System.MarshalByRefObject Source)
    {
      base.Assign(Source);
      if (Source is TDataSetField)
      {
        TDataSet SrcData = ((TDataSetField)Source).NestedDataSet;
        if ((SrcData != null) && (NestedDataSet != null))
        {
          SrcData.First();
          while (!SrcData.Eof)
          {
            NestedDataSet.Append();
            // The field count is read once per appended row, and NestedDataSet is looked up
            // through its getter on each access.
            int FieldCount = NestedDataSet.Fields.Count;
            for (int J = 0; J < FieldCount; J++)
            {
              TField Src = SrcData.FindField(NestedDataSet.Fields[J].FieldName);
              if (Src != null)
                NestedDataSet.Fields[J].Assign(Src);
            }
            NestedDataSet.Post();
            SrcData.Next();
          }
        }
      }
      else
      {
        base.Assign(Source);
      }
    }

    /// <summary>
    /// Reading this may create the nested dataset.
    /// </summary>
    [Browsable(false)]
    public TDataSet NestedDataSet
    {
      get
      {
        TDataSet Result = default(TDataSet);
        Result = GetNestedDataSet();
        return Result;
      }
    }

    /// <summary>
    /// Changes go through SetIncludeObjectField, which runs CheckInactive on the nested dataset
    /// first.
    /// </summary>
    [DefaultValue((short)0), Browsable(true)]
    public bool IncludeObjectField
    {
      get
      {
        bool Result = false;
        Result = FIncludeObjectField;
        return Result;
      }
      set
      {
        SetIncludeObjectField(value);
      }
    }
  }
}
