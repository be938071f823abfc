/*
 * TDataLink ties a consumer to a TDataSource and keeps a window of dataset records, from
 * FFirstRecord spanning FBufferCount rows, that follows the dataset's active record. The data
 * source sends notifications through DataEvent. DataEvent updates the Active and Editing flags
 * through UpdateState, moves the window, and then calls virtual hooks such as RecordChanged,
 * DataSetChanged and LayoutChanged for subclasses to override. Setting DataSource unregisters the
 * link from the old source and registers it with the new one. The remaining members pass
 * persistence and class-information calls to TPersistentHelper and TObjectHelper.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using Elrevia.Vcl.Design;
using Elrevia.Vcl.Units;
using Elrevia.Delphi;
using Elrevia.Delphi.Constants;
using Elrevia.Delphi.Units;
using Elrevia.Vcl;
namespace Elrevia.Vcl {
  #region TDataLink
  [TUnitName("Elrevia.Vcl.Db")]
  public partial class TDataLink : MarshalByRefObject, IDisposable, IPersistentInternals
  {
    #region TDataLink Fields
    #region Non Pascal
    /// <summary>
    /// Metaclass object for TDataLink. It stores TDataLink's type handle and builds new instances
    /// through CreateInstance.
    /// </summary>
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class MetaTDataLink : _di_TClass
    {
      #region Create
      public MetaTDataLink()
      {
        FInstanceTypeHandle = typeof(TDataLink).TypeHandle;
      }
      #region Type Constructor
      static MetaTDataLink()
      {
        fx = new TDataLink.MetaTDataLink();
        // Forces TDataLink's own type constructor to run once the metaclass singleton has been
        // stored in fx.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TDataLink).TypeHandle);
      }
      #endregion Type Constructor
      #endregion Create
      public virtual object CreateInstance() { return new TDataLink(); }
    };
    #endregion Non Pascal
    #endregion TDataLink Fields

    static TDataLink()
    {
      // Runs the Db unit's type constructor before any TDataLink is used.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Vcl.Units.Db).TypeHandle);
    }

    #region TDataLink Methods
    #region Internal
    internal TDataSet GetDataSet()
    {
      {
        TDataSet Result;
        // Yields null whenever no data source is attached, so callers of DataSet must allow for
        // null.
        if (DataSource != null) Result = DataSource.DataSet; else Result = null;

        return Result;
      }
    }

    /// <summary>
    /// Acts only on a real change. Activating clamps the window through UpdateRange, and
    /// deactivating resets FFirstRecord to 0. ActiveChanged is called after either step.
    /// </summary>
    internal void SetActive(bool Value)
    {
      if (FActive != Value)
      {
        FActive = Value;
        if (Value) 
        {
          UpdateRange();
        }
        else 
        {
          FFirstRecord = 0;
        }
        ActiveChanged();
      }
    }

    internal void SetDataSource(TDataSource ADataSource)
    {
      if (!Equals(FDataSource, ADataSource))
      {
        // When the source is fixed, a database error is raised with the SDataSourceChange resource
        // string before anything is unregistered.
        if (FDataSourceFixed) Elrevia.Vcl.Units.Db.DatabaseError(Elrevia.Delphi.Units.System.LoadResString(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SDataSourceChange"),FDataSource);
        // Detaches from the old source before attaching to the new one. This method itself never
        // assigns FDataSource.
        if (FDataSource != null) FDataSource.RemoveDataLink(this);
        if (ADataSource != null) ADataSource.AddDataLink(this);
      }
    }

    internal void SetEditing(bool Value)
    {
      if (FEditing != Value)
      {
        FEditing = Value;
        EditingChanged();
      }
    }

    internal void SetReadOnly(bool Value)
    {
      if (FReadOnly != Value)
      {
        FReadOnly = Value;
        UpdateState();
      }
    }

    /// <summary>
    /// Clamps FFirstRecord so the active record stays inside the window. Example: ActiveRecord 7,
    /// BufferCount 5, RecordCount 10 and FFirstRecord 9 give FirstPossible 3 and LastPossible 5.
    /// FFirstRecord then drops to 5, and because 7-5=2 is less than 4 it steps back once more to 4.
    /// </summary>
    internal void UpdateRange()
    {
      // Lowest start that still puts the active record on the window's last slot. A negative value
      // is raised to 0.
      int FirstPossible = DataSet.FActiveRecord - FBufferCount+1;
      if (FirstPossible < 0) FirstPossible = 0;
      // Highest start that still fills the window from the record count. It is also capped at the
      // active record.
      int LastPossible = DataSet.FRecordCount - FBufferCount;
      if (LastPossible < 0) LastPossible = 0;
      if (LastPossible > DataSet.FActiveRecord) LastPossible = DataSet.FActiveRecord;
      if (FFirstRecord < FirstPossible) FFirstRecord = FirstPossible;
      if (FFirstRecord > LastPossible) FFirstRecord = LastPossible;
      // When the window doesn't start at 0 and the active record isn't on its last slot, the start
      // moves back by one.
      if ((FFirstRecord != 0) && ((DataSet.FActiveRecord - FFirstRecord) < (FBufferCount - 1))) FFirstRecord--;
    }

    /// <summary>
    /// SetActive runs before SetEditing, so ActiveChanged fires before EditingChanged. Editing
    /// needs a source state inside the enum range dsEdit through dsSetKey and ReadOnly set to
    /// false.
    /// </summary>
    internal void UpdateState()
    {
      SetActive((DataSource != null) && (DataSource.State != TDataSetState.dsInactive));
      SetEditing((((DataSource != null) && (DataSource.State >= TDataSetState.dsEdit)) && (DataSource.State <= TDataSetState.dsSetKey)) && FReadOnly==false);
    }
    #endregion Internal

    #region Protected
    protected internal virtual void ActiveChanged()
    {
    }

    protected internal virtual void CheckBrowseMode()
    {
    }

    protected internal virtual void DataEvent(TDataEvent Event, object Info)
    {
      // deUpdateState is handled even while the link is inactive. Every other event is ignored
      // until FActive is true.
      if (Event == TDataEvent.deUpdateState) UpdateState(); else if (FActive)
      {
        TDataEvent DefaultTo = Event;
        switch (DefaultTo)
        {
          case TDataEvent.deFieldChange:
          case TDataEvent.deRecordChange: 
            // FUpdating is true only inside UpdateRecord. This keeps changes written back by
            // UpdateData from coming back here as RecordChanged calls.
            if (!FUpdating) 
            {
              RecordChanged((TField)Info);
            }
            break;
          case TDataEvent.deDataSetChange:
          case TDataEvent.deDataSetScroll:
          case TDataEvent.deLayoutChange: 
            {
              int Distance = 0;
              // In dsSetKey the window doesn't move and Distance stays 0.
              if (DataSource.State != TDataSetState.dsSetKey) 
              {
                int NewFirstRecord;
                int NewLastRecord;
                int ActiveRecord = DataSource.DataSet.FActiveRecord;
                // For these events Info must hold an int offset. Example: FFirstRecord 2, Info -1,
                // BufferCount 5 and ActiveRecord 7 give a window 1..5. Distance is then 2, so
                // FFirstRecord becomes 3.
                NewFirstRecord = FFirstRecord + (int)Info;
                NewLastRecord = NewFirstRecord + FBufferCount - 1;
                if (ActiveRecord > NewLastRecord) Distance = ActiveRecord - NewLastRecord;
                else if (ActiveRecord < NewFirstRecord) Distance = ActiveRecord - NewFirstRecord;
                FFirstRecord = NewFirstRecord + Distance;
              }
              // The hooks run after FFirstRecord has been updated, so they see the new window.
              // DataSetScrolled receives the extra shift needed to reach the active record.
              switch (Event)
              {
                case TDataEvent.deDataSetChange:
                  DataSetChanged();
                  break;
                case TDataEvent.deDataSetScroll:
                  DataSetScrolled(Distance);
                  break;
                case TDataEvent.deLayoutChange:
                  LayoutChanged();
                  break;
              }
            }
            break;
          case TDataEvent.deUpdateRecord: 
            UpdateRecord();
            break;
          case TDataEvent.deCheckBrowseMode: 
            CheckBrowseMode();
            break;
          case TDataEvent.deFocusControl: 
            FocusControl((TField)Info);
            break;
        }
      }
    }

    protected internal virtual void DataSetChanged()
    {
      RecordChanged(null);
    }

    protected internal virtual void DataSetScrolled(int Distance)
    {
      DataSetChanged();
    }

    protected internal virtual void EditingChanged()
    {
    }

    protected internal virtual void FocusControl([In] TField Field)
    {
    }

    /// <summary>
    /// Gives the active record's position inside the window, or 0 in dsSetKey. It needs a non-null
    /// DataSource.
    /// </summary>
    protected internal virtual int GetActiveRecord()
    {
      {
        int Result;
        if (DataSource.State == TDataSetState.dsSetKey) Result = 0; else Result = DataSource.DataSet.FActiveRecord - FFirstRecord;

        return Result;
      }
    }

    protected internal virtual bool GetBOF()
    {
      {
        bool Result;
        Result = DataSet.Bof;

        return Result;
      }
    }

    protected internal virtual int GetBufferCount()
    {
      {
        int Result;
        Result = FBufferCount;

        return Result;
      }
    }

    protected internal virtual bool GetEOF()
    {
      {
        bool Result;
        Result = DataSet.Eof;

        return Result;
      }
    }

    /// <summary>
    /// Reports one record in dsSetKey. Otherwise it returns the dataset's count capped at the
    /// buffer size, so 3 records with BufferCount 5 give 3.
    /// </summary>
    protected internal virtual int GetRecordCount()
    {
      {
        int Result;
        if (DataSource.State == TDataSetState.dsSetKey) Result = 1; else 
        {
          Result = DataSource.DataSet.FRecordCount;
          if (Result > FBufferCount) Result = FBufferCount;
        }

        return Result;
      }
    }

    protected internal virtual void LayoutChanged()
    {
      DataSetChanged();
    }

    protected internal virtual int MoveBy(int Distance)
    {
      {
        int Result;
        Result = DataSet.MoveBy(Distance);

        return Result;
      }
    }

    protected internal virtual void RecordChanged(TField Field)
    {
    }

    /// <summary>
    /// Inverse of GetActiveRecord: it turns a window position back into a dataset index. It is
    /// ignored in dsSetKey.
    /// </summary>
    protected internal virtual void SetActiveRecord(int Value)
    {
      if (DataSource.State != TDataSetState.dsSetKey) DataSource.DataSet.FActiveRecord = Value + FFirstRecord;
    }

    /// <summary>
    /// When the link is active, the window is clamped before the dataset resizes its buffers and
    /// again afterwards, because UpdateBufferCount can change the active record and the record
    /// count.
    /// </summary>
    protected internal virtual void SetBufferCount(int Value)
    {
      if (FBufferCount != Value)
      {
        FBufferCount = Value;
        if (Active) 
        {
          UpdateRange();
          DataSet.UpdateBufferCount();
          UpdateRange();
        }
      }
    }

    protected internal virtual void UpdateData()
    {
    }

    protected internal bool VisualControl
    {
      get
      {
        bool Result = FVisualControl;

        return Result;
      }
      set
      {
        FVisualControl = value;
      }
    }
    #endregion Protected

    #region Public
    /// <summary>
    /// Asks the source to edit only when the link isn't read-only. It returns FEditing, which is
    /// true only if the source's state change has already come back through UpdateState.
    /// </summary>
    public bool Edit()
    {
      {
        bool Result;
        if (!FReadOnly && (DataSource != null)) DataSource.Edit();
        Result = FEditing;

        return Result;
      }
    }

    /// <summary>
    /// Runs the action on the DataSource only when the action accepts it as a target, and reports
    /// whether it did.
    /// </summary>
    public virtual bool ExecuteAction(TBasicAction Action)
    {
      {
        bool Result;
        if (Action.HandlesTarget(DataSource))
        {
          Action.ExecuteTarget(DataSource);
          Result = true;
        }
        else Result = false;

        return Result;
      }
    }

    /// <summary>
    /// Same test as ExecuteAction, but it refreshes the action's state instead of running it.
    /// </summary>
    public virtual bool UpdateAction(TBasicAction Action)
    {
      {
        bool Result;
        if (Action.HandlesTarget(DataSource))
        {
          Action.UpdateTarget(DataSource);
          Result = true;
        }
        else Result = false;

        return Result;
      }
    }

    /// <summary>
    /// The finally block resets FUpdating even if UpdateData throws, so later field and record
    /// changes are not suppressed forever.
    /// </summary>
    public void UpdateRecord()
    {
      FUpdating = true;
      try
      {
        UpdateData();
      }
      finally
      {
        FUpdating = false;
      }
    }
    #endregion Public
    #endregion TDataLink Methods

    #region TDataLink Properties
    [Browsable(false)]
    public bool Active
    {
      get
      {
        bool Result = FActive;

        return Result;
      }
    }

    [Browsable(false)]
    public int ActiveRecord
    {
      get
      {
        int Result = GetActiveRecord();

        return Result;
      }
      set
      {
        SetActiveRecord(value);
      }
    }

    [Browsable(false)]
    public bool BOF
    {
      get
      {
        bool Result = GetBOF();

        return Result;
      }
    }

    [Browsable(false)]
    public int BufferCount
    {
      get
      {
        int Result = FBufferCount;

        return Result;
      }
      set
      {
        SetBufferCount(value);
      }
    }
    [Browsable(false)]
    public TDataSet DataSet
    {
      get
      {
        TDataSet Result = GetDataSet();

        return Result;
      }
    }

    [Browsable(false)]
    public TDataSource DataSource
    {
      get
      {
        return FDataSource;
      }
      set
      {
        SetDataSource(value);
      }
    }

    [Browsable(false)]
    public bool DataSourceFixed
    {
      get
      {
        bool Result = FDataSourceFixed;

        return Result;
      }
      set
      {
        FDataSourceFixed = value;
      }
    }

    [Browsable(false)]
    public bool Editing
    {
      get
      {
        bool Result = FEditing;

        return Result;
      }
    }

    [Browsable(false)]
    public bool Eof
    {
      get
      {
        bool Result = GetEOF();

        return Result;
      }
    }

    [Browsable(false)]
    public bool ReadOnly
    {
      get
      {
        bool Result = FReadOnly;

        return Result;
      }
      set
      {
        SetReadOnly(value);
      }
    }

    [Browsable(false)]
    public int RecordCount
    {
      get
      {
        int Result = GetRecordCount();

        return Result;
      }
    }
    #endregion TDataLink Properties

    #region Non VCL members in the Delphi class
    #region MarshalByRefObject
    /// <summary>
    /// The persistence members pass to TPersistentHelper. The explicit IPersistentInternals
    /// implementations route to these virtual methods so subclasses can override them.
    /// </summary>
    protected internal virtual void AssignTo(MarshalByRefObject Dest)
    {
      TPersistentHelper.AssignTo(this,Dest);
    }

    void IPersistentInternals.AssignTo(MarshalByRefObject Dest) 
    {
      AssignTo(Dest);
    }

    protected internal virtual void DefineProperties(TFiler Filer)
    {
      TPersistentHelper.DefineProperties(this,Filer);
    }

    void IPersistentInternals.DefineProperties(TFiler Filer) 
    {
      DefineProperties(Filer);
    }

    protected internal virtual MarshalByRefObject GetOwner()
    {
      MarshalByRefObject Result = TPersistentHelper.GetOwner(this);

      return Result;
    }

    MarshalByRefObject IPersistentInternals.GetOwner() 
    {
      return GetOwner();
    }
    #endregion MarshalByRefObject

    #region TPersistent
    #region Public
    #region Constructors and Destructors
    /// <summary>
    /// FBufferCount starts at 1, so a new link covers exactly one record.
    /// </summary>
    public TDataLink()
      : base()
    {
      TPersistentHelper.Create(this);
      FBufferCount = 1;
    }
    #endregion Constructors and Destructors

    #region Methods
    public virtual void Assign(MarshalByRefObject Source)
    {
      TPersistentHelper.Assign(this,Source);
    }

    /// <summary>
    /// Flags are cleared directly, without the ActiveChanged or EditingChanged hooks.
    /// DataSourceFixed is cleared first so that SetDataSource(null) doesn't raise the fixed-source
    /// error. Disposed_ turns repeat calls into no-ops.
    /// </summary>
    [TIdentifier("Destroy")]
    public virtual void Dispose()
    {
      if (!Disposed_)
      {
        FActive=false;
        FEditing=false;
        FDataSourceFixed=false;
        SetDataSource(null);
        Disposed_ = true;
      }
    }

    public virtual string GetNamePath()
    {
      {
        string Result = TPersistentHelper.GetNamePath(this);

        return Result;
      }
    }

    public virtual IDesignerNotify GetRootDesigner()
    {
      {
        IDesignerNotify Result = TPersistentHelper.GetRootDesigner(this);

        return Result;
      }
    }


    #region Non Pascal
    public void Free()
    {
      TObjectHelper.Free(this);
    }
    #endregion Non Pascal
    #endregion Methods
    #endregion Public

    #region Fields
    protected internal bool Disposed_ = false;
    #region Non Pascal
    /// <summary>
    /// ClassType and the static members after it pass class-information queries for TDataLink or
    /// its metaclass to TObjectHelper.
    /// </summary>
    [return: TAliasType(typeof(_di_TClass))]
    public _di_TClass ClassType()
    {
      _di_TClass result = (_di_TClass)TObjectHelper.ClassType(this);

      return result;
    }
    [TMethod(4)]
    public static string ClassName(MetaTDataLink Self)
    {
      string result = TObjectHelper.ClassName(Self);

      return result;
    }
    [TMethod(4)]
    public static bool ClassNameIs(MetaTDataLink Self, [In] string Name)
    {
      bool result = TObjectHelper.ClassNameIs(Self,Name);

      return result;
    }
    [TMethod(4)]
    [return: TAliasType(typeof(_di_TClass))]
    public static _di_TClass ClassParent(MetaTDataLink Self)
    {
      _di_TClass result = (_di_TClass)TObjectHelper.ClassParent(Self);

      return result;
    }
    [TMethod(4)]
    public static Type ClassInfo(MetaTDataLink Self)
    {
      Type result = TObjectHelper.ClassInfo(Self);

      return result;
    }
    [TMethod(4)]
    public static bool InheritsFrom(MetaTDataLink Self, _di_TClass AClass)
    {
      bool result = TObjectHelper.InheritsFrom(Self,AClass);

      return result;
    }
    [TMethod(4)]
    public static MemberInfo MethodAddress(MetaTDataLink Self, [In] string AName)
    {
      MemberInfo result = TObjectHelper.MethodAddress(Self,AName);

      return result;
    }
    [TMethod(4)]
    public static string MethodName(MetaTDataLink Self, MemberInfo ACode)
    {
      string result = TObjectHelper.MethodName(Self,ACode);

      return result;
    }
    public object FieldAddress([In] string AName)
    {
      object result = TObjectHelper.FieldAddress(this,AName);

      return result;
    }
    /// <summary>
    /// Message is passed by reference, so TObjectHelper.Dispatch can replace it.
    /// </summary>
    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this,ref Message);
    }
    #endregion Non Pascal
    #endregion Fields
    #endregion TPersistent
    #endregion Non VCL members in the Delphi class
  }
  #endregion TDataLink
}
