/*
 * Provides field definitions and dataset helpers for a data-access layer. TFieldDef describes a
 * field's type, size, precision and attributes, and turns that description into a live TField
 * component, recursing into child definitions for object and array fields. TFieldsEnumerator walks
 * a TFields collection, and TDataSetDesigner closes a dataset's cursor during design work and
 * reopens it afterwards. TLookupList stores key/value entries. TFlatList and TFieldList keep a
 * name-indexed list of every field, including nested ones, that rebuilds itself on first read
 * whenever it is not marked updated. The list is locked except during that rebuild, so outside
 * edits raise a read-only error.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
namespace Elrevia.Vcl
{
    using Variants = System.Object;
    public partial class TFieldsEnumerator
    {
        /// <summary>
        /// Position of the current field; -1 means before the first field, so the first MoveNext
        /// call lands on index 0.
        /// </summary>
        internal int FIndex;
        internal TFields FFields;
        public TFieldsEnumerator(TFields AFields)
        {
            FIndex = -1;
            FFields = AFields;
        }
        public TField GetCurrent()
        {
            TField result;
            result = FFields[FIndex];
            return result;
        }
        public bool MoveNext()
        {
            bool result;
            // Advances only while another field exists. With Count 3, calls starting from -1
            // return true three times (indexes 0, 1, 2) and then false, leaving FIndex at 2. An
            // empty collection returns false at once. Count is re-read on every call.
            result = (FIndex < FFields.Count - 1);
            if (result)
                ++FIndex;
            return result;
        }
        [Browsable(false)]
        public TField Current
        {
            get
            {
                TField Result = GetCurrent(); return Result;
            }
        }
	public void Free() { Elrevia.Delphi.TObjectHelper.Free(this); }
	public TClass ClassType() { return Elrevia.Delphi.TObjectHelper.ClassType(this); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static String ClassName( TFieldsEnumerator.TFieldsEnumeratorClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassName(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static bool ClassNameIs( TFieldsEnumerator.TFieldsEnumeratorClass Self,
      [ In ] String Name ) { return Elrevia.Delphi.TObjectHelper.ClassNameIs(Self, Name); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static TClass ClassParent( TFieldsEnumerator.TFieldsEnumeratorClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassParent(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static Type ClassInfo( TFieldsEnumerator.TFieldsEnumeratorClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassInfo(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static bool InheritsFrom( TFieldsEnumerator.TFieldsEnumeratorClass Self,
      TClass AClass ) { return Elrevia.Delphi.TObjectHelper.InheritsFrom(Self, AClass); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static MemberInfo MethodAddress( TFieldsEnumerator.TFieldsEnumeratorClass Self,
      [ In ] String AName ) { return Elrevia.Delphi.TObjectHelper.MethodAddress(Self, AName); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static String MethodName( TFieldsEnumerator.TFieldsEnumeratorClass Self,
      MemberInfo ACode ) { return Elrevia.Delphi.TObjectHelper.MethodName(Self, ACode); }
	public object FieldAddress( [ In ] String AName ) { return Elrevia.Delphi.TObjectHelper.FieldAddress(this, AName); }
	public void Dispatch( ref object Message ) { Elrevia.Delphi.TObjectHelper.Dispatch(this, ref Message); }
}
public partial class TFieldDef : TNamedItem
{
    internal int FPrecision;
    internal int FFieldNo;
    internal int FSize;
    /// <summary>
    /// When set, CreateFieldComponent gives the created field the fkInternalCalc kind.
    /// </summary>
    internal bool FInternalCalcField;
    internal TFieldType FDataType;
    internal TFieldAttributes FAttributes;
    /// <summary>
    /// Builds one TField from this definition without its children. The field class comes from the
    /// owning dataset. Size, name, the required and read-only flags from Attributes, the data type
    /// and the precision are then copied onto the new component. Any exception raised after the
    /// component exists frees it before rethrowing, so callers never receive a half-configured
    /// field.
    /// </summary>
    internal TField CreateFieldComponent(System.ComponentModel.Component Owner,
      [ Optional, DefaultParameterValue(null) ] TObjectField ParentField,
      [ Optional, DefaultParameterValue("") ] String FieldName)
    {
        TField result;
        TField.TFieldClass FieldClass = GetFieldClass();
        // A null class means the def is not held by a TFieldDefs or the dataset knows no class for
        // it; this reports an unknown field type naming the def.
        if (FieldClass == null)
            Units.Db.DatabaseErrorFmt(Elrevia.Delphi.Units.System.LoadResString(typeof(Units.DBConsts), "Elrevia.Vcl.DBConsts:SUnknownFieldType"), new object[] { Name }, null);
        result = FieldClass.Create(Owner) as TField;
        try
        {
            result.Size = Size;
            // An explicit FieldName overrides the def's Name; CreateField passes generated names
            // such as "Items[2]" for array elements.
            if (!string.IsNullOrEmpty(FieldName))
                result.FieldName = FieldName;
            else
                result.FieldName = Name;
            result.Required = (Attributes & TFieldAttributes.faRequired) != 0;
            result.ReadOnly = (Attributes & TFieldAttributes.faReadonly) != 0;
            result.SetFieldType(DataType);
            // Zero leaves the class default. Precision is written through type information, so
            // field classes without a Precision property are skipped silently.
            if (Precision != 0)
            {
                MemberInfo PropInfo = Units.TypInfo.GetPropInfo(result, "Precision", default(TTypeKinds));
                if (PropInfo != null)
                    Units.TypInfo.SetOrdProp(result, PropInfo, Precision);
            }
            // Nested fields attach to their parent object field; only top-level fields are bound
            // directly to the dataset and given a field number.
            if (ParentField != null)
                result.ParentField = ParentField;
            else
            {
                result.DataSet = (Collection as TFieldDefs).DataSet;
                result.FFieldNo = get_FieldNo();
            }
            // Fixed-width storage applies only to string fields; for other classes, faFixed and
            // ftFixedChar have no effect here.
            if ((Attributes&TFieldAttributes.faFixed) != 0 || DataType == TFieldType.ftFixedChar)
            {
                if (result is TStringField)
                    (result as TStringField).FixedChar = true;
            }
            if (InternalCalcField)
                result.FieldKind = TFieldKind.fkInternalCalc;
            if ((Attributes&TFieldAttributes.faUnNamed) != 0 && result is TObjectField)
                (result as TObjectField).SetUnNamed(true);
        }
        catch
        {
            result.Free();
            throw;
        }
        return result;
    }
    /// <summary>
    /// Creates the child collection lazily on first access, so ChildDefs never returns null.
    /// HasChildDefs reads FChildDefs directly so that it does not trigger this allocation.
    /// </summary>
    internal TFieldDefs GetChildDefs()
    {
        if (FChildDefs == null)
            FChildDefs = GetChildDefsClass().Create(this) as TFieldDefs;
        return FChildDefs;
    }
    /// <summary>
    /// Returns null when Collection is null or is not a TFieldDefs; otherwise the owning dataset
    /// picks the class for this def.
    /// </summary>
    internal TField.TFieldClass GetFieldClass()
    {
        TField.TFieldClass result;
        if (Collection is TFieldDefs)
            result = (Collection as TFieldDefs).DataSet.GetFieldClass(this);
        else
            result = null;
        return result;
    }
    /// <summary>
    /// A positive assigned FFieldNo wins; otherwise the number is the 1-based position in the
    /// collection, so the third def with FFieldNo 0 returns 3.
    /// </summary>
    internal int GetFieldNo()
    {
        int result;
        if (FFieldNo > 0)
            result = FFieldNo;
        else
            result = Index + 1;
        return result;
    }
    internal TFieldDef GetParentDef()
    {
        return (Collection as TFieldDefs).ParentDef;
    }
    internal bool GetRequired()
    {
        return (Attributes&TFieldAttributes.faRequired) != 0;
    }
    /// <summary>
    /// A def with children and no explicit size reports its child count, so an ADT def with 4 child
    /// defs and FSize 0 has Size 4.
    /// </summary>
    internal int GetSize()
    {
        int result;
        if (HasChildDefs() && FSize == 0)
            result = FChildDefs.Count;
        else
            result = FSize;
        return result;
    }
    /// <summary>
    /// Reader for the streamed "Required" property registered in DefineProperties; the value is
    /// kept as the faRequired attribute bit.
    /// </summary>
    internal void ReadRequired(TReader Reader)
    {
        SetRequired(Reader.ReadBoolean());
    }
    internal void SetAttributes(TFieldAttributes Value)
    {
        FAttributes = Value;
        Changed(false);
    }
    internal void SetChildDefs(TFieldDefs Value)
    {
        get_ChildDefs().Assign(Value);
    }
    /// <summary>
    /// Changing the type resets precision to 0 and size to the type's default from TypeSizes,
    /// indexed by the enum ordinal. DataType must therefore be set before Size and Precision, as
    /// Assign does.
    /// </summary>
    internal void SetDataType(TFieldType Value)
    {
        FDataType = Value;
        FPrecision = 0;
        FSize = Units.Db.TypeSizes[(int)Value];
        Changed(false);
    }
    internal void SetPrecision(int Value)
    {
        FPrecision = Value;
        Changed(false);
    }
    /// <summary>
    /// Goes through the Attributes property so that SetAttributes raises Changed.
    /// </summary>
    internal void SetRequired(bool Value)
    {

        if (Value)
            Attributes |= TFieldAttributes.faRequired;
        else
            Attributes &= ~TFieldAttributes.faRequired;
    }
    /// <summary>
    /// Ignored for defs with children unless the type is ftArray, where Size is the element count.
    /// After storing the value, it checks the resulting Size with the field class's CheckTypeSize
    /// when a class is known and Size is nonzero.
    /// </summary>
    internal void SetSize(int Value)
    {
        if (!HasChildDefs() || DataType == TFieldType.ftArray)
        {
            FSize = Value;
            Changed(false);
            TField.TFieldClass FieldClass = this.FieldClass;
            if (FieldClass != null && Size != 0)
                FieldClass.CheckTypeSize(Size);
        }
    }
    /// <summary>
    /// Registers "Required" with a reader and no writer, so streamed data containing it can be
    /// loaded but it is never written; the state lives in Attributes.
    /// </summary>
    protected internal override void DefineProperties(TFiler Filer)
    {
        base.DefineProperties(Filer);
        Filer.DefineProperty("Required", ReadRequired, null, false);
    }
    /// <summary>
    /// Child collections reuse the class of the collection holding this def; a def without a
    /// collection falls back to the default class from Units.Db.
    /// </summary>
    protected internal virtual TFieldDefs.TFieldDefsClass GetChildDefsClass()
    {
        TFieldDefs.TFieldDefsClass result;
        if (Collection != null)
            result = Collection.ClassType() as TFieldDefs.TFieldDefsClass;
        else
            result = Units.Db.DefaultFieldDefsClass;
        return result;
    }
    [Elrevia.Delphi.TIdentifier("Destroy")]
    public override void Destroy()
    {
        // The Disposed_ guard makes repeated calls no-ops; child defs are freed after the base
        // teardown and the field is left null.
        if (!Disposed_)
        {
            base.Destroy();
            object TempObject = FChildDefs;
            Units.SysUtils.FreeAndNil(ref TempObject);
            FChildDefs = TempObject as TFieldDefs;
            Disposed_ = true;
        }
    }
    public TFieldDef AddChild()
    {
        return get_ChildDefs().AddFieldDef();
    }
    /// <summary>
    /// Copies happen between BeginUpdate and EndUpdate on the owning collection, so the many setter
    /// notifications are batched, and EndUpdate runs even if a copy throws. DataType is assigned
    /// before Size and Precision because SetDataType resets both. Existing children are cleared and
    /// rebuilt, which makes this a deep copy.
    /// </summary>
    public override void Assign(MarshalByRefObject Source)
    {
        if (Source is TFieldDef)
        {
            if (Collection != null)
                Collection.BeginUpdate();
            try
            {
                TFieldDef Src = Source as TFieldDef;
                Name = Src.Name;
                DataType = Src.DataType;
                Size = Src.Size;
                Precision = Src.Precision;
                Attributes = Src.Attributes;
                InternalCalcField = Src.InternalCalcField;
                if (HasChildDefs())
                    get_ChildDefs().Clear();
                if (Src.HasChildDefs())
                {
                    int ChildCount = Src.get_ChildDefs().Count;
                    for (int I = 0; I < ChildCount; I++)
                    {
                        // Each child is added first and then assigned, so the recursive Assign
                        // copies grandchildren as well.
                        TFieldDef Chld = AddChild();
                        Chld.Assign(Src.get_ChildDefs()[I]);
                    }
                }
            }
            finally
            {
                if (Collection != null)
                    Collection.EndUpdate();
            }
        }
        else
            base.Assign(Source);
    }
    /// <summary>
    /// Builds this field and then, when CreateChildren is true and child defs exist, builds child
    /// fields under it recursively with a null owner. Non-array types create one field per child
    /// def, keeping each child's own name.
    /// </summary>
    public TField CreateField(System.ComponentModel.Component Owner,
      [ Optional, DefaultParameterValue(null) ] TObjectField ParentField,
      [ In, Optional, DefaultParameterValue("") ] String FieldName,
      [ Optional, DefaultParameterValue(true) ] bool CreateChildren)
    {
        TField result = CreateFieldComponent(Owner, ParentField, FieldName);
        if (CreateChildren && HasChildDefs())
        {
            int I;
            if (DataType == TFieldType.ftArray)
            {
                int Count;
                // Arrays use the first child def as the element template. A sparse-array dataset
                // gets one element; otherwise Size elements are made, so an array "Items" with
                // Size 3 yields "Items[0]", "Items[1]" and "Items[2]".
                if ((Collection as TFieldDefs).DataSet.SparseArrays)
                    Count = 1;
                else
                    Count = Size;
                for (I = 0; I < Count; I++)
                    get_ChildDefs()[0].CreateField(null, result as TObjectField, Units.SysUtils.Format("%s[%d]", new object[] { result.FieldName, I }), true);
            }
            else
            {
                int ChildCount = get_ChildDefs().Count;
                for (I = 0; I < ChildCount; I++)
                    get_ChildDefs()[I].CreateField(null, result as TObjectField, "", true);
            }
        }
        return result;
    }
    public bool HasChildDefs()
    {
        return FChildDefs != null && FChildDefs.Count > 0;
    }
    [Browsable(false)]
    public TField.TFieldClass FieldClass
    {
        get { TField.TFieldClass result = GetFieldClass(); return result; }
    }
    public int get_FieldNo() { int result = GetFieldNo(); return result; }
    public void set_FieldNo(int Value) { FFieldNo = Value; }
    /// <summary>
    /// FieldNo is never streamed; it is derived at run time from FFieldNo or the position.
    /// </summary>
    public bool stored_FieldNo()
    {
        return false;
    }
    [Browsable(false)]
    public bool InternalCalcField
    {
        get { bool result = FInternalCalcField; return result; }
        set { FInternalCalcField = value; }
    }
    [Browsable(false)]
    public TFieldDef ParentDef
    {
        get { TFieldDef result = GetParentDef(); return result; }
    }
    [Browsable(false)]
    public bool Required
    {
        get { bool result = GetRequired(); return result; }
        set { SetRequired(value); }
    }
    [DefaultValue((Int16)0)]
    [Browsable(true)]
    public TFieldAttributes Attributes
    {
        get { TFieldAttributes result = FAttributes; return result; }
        set { SetAttributes(value); }
    }
    public TFieldDefs get_ChildDefs() { TFieldDefs result = GetChildDefs(); return result; }
    public void set_ChildDefs(TFieldDefs Value) { SetChildDefs(Value); }
    /// <summary>
    /// ChildDefs are streamed only when at least one child exists.
    /// </summary>
    public bool stored_ChildDefs()
    {
        return HasChildDefs();
    }
    [DefaultValue((Int16)0)]
    [Browsable(true)]
    public TFieldType DataType
    {
        get { TFieldType result = FDataType; return result; }
        set { SetDataType(value); }
    }
    [DefaultValue(0)]
    [Browsable(true)]
    public int Precision
    {
        get { int result = FPrecision; return result; }
        set { SetPrecision(value); }
    }
    [DefaultValue(0)]
    [Browsable(true)]
    public int Size
    {
        get { int result = GetSize(); return result; }
        set { SetSize(value); }
    }

    public TFieldDef(TCollection Collection) : base(Collection) {
    }
}
public partial class TDataSetDesigner : IDisposable
{
    internal bool FSaveActive;
    protected internal bool Disposed_;
    /// <summary>
    /// Registers itself as the dataset's designer; Dispose clears that link once.
    /// </summary>
    public TDataSetDesigner(TDataSet DataSet)
    {
        FDataSet = DataSet;
        FDataSet.FDesigner = this;
    }
    [Elrevia.Delphi.TIdentifier("Destroy")]
    public virtual void Dispose()
    {
        if (!Disposed_)
        {
            FDataSet.FDesigner = null;
            Disposed_ = true;
        }
    }
    /// <summary>
    /// Remembers whether the dataset was active. If it was, the state is set to inactive before the
    /// cursor is closed, and EndDesign later uses the saved flag to decide whether to reopen.
    /// </summary>
    public void BeginDesign()
    {
        FSaveActive = FDataSet.Active;
        if (FSaveActive)
        {
            FDataSet.SetState(TDataSetState.dsInactive);
            FDataSet.CloseCursor();
        }
    }
    /// <summary>
    /// Default implementation ignores every event.
    /// </summary>
    public virtual void DataEvent(TDataEvent Event, object Info)
    {
    }
    /// <summary>
    /// Reopens only a dataset that BeginDesign closed. If reopening fails, the dataset is returned
    /// to inactive with its cursor closed and the error is rethrown. The flag is cleared
    /// afterwards, so a second call does nothing.
    /// </summary>
    public void EndDesign()
    {
        if (FSaveActive)
        {
            try
            {
                FDataSet.OpenCursor(false);
                FDataSet.SetState(TDataSetState.dsBrowse);
            }
            catch
            {
                FDataSet.SetState(TDataSetState.dsInactive);
                FDataSet.CloseCursor();
                throw;
            }
        }
        FSaveActive = false;
    }
    [Browsable(false)]
    public TDataSet DataSet
    {
        get { TDataSet result = FDataSet; return result; }
    }
	public void Free() { Elrevia.Delphi.TObjectHelper.Free(this); }
	public TClass ClassType() { return Elrevia.Delphi.TObjectHelper.ClassType(this); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static String ClassName( TDataSetDesigner.TDataSetDesignerClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassName(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static bool ClassNameIs( TDataSetDesigner.TDataSetDesignerClass Self,
      [ In ] String Name ) { return Elrevia.Delphi.TObjectHelper.ClassNameIs(Self, Name); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static TClass ClassParent( TDataSetDesigner.TDataSetDesignerClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassParent(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static Type ClassInfo( TDataSetDesigner.TDataSetDesignerClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassInfo(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static bool InheritsFrom( TDataSetDesigner.TDataSetDesignerClass Self,
      TClass AClass ) { return Elrevia.Delphi.TObjectHelper.InheritsFrom(Self, AClass); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static MemberInfo MethodAddress( TDataSetDesigner.TDataSetDesignerClass Self,
      [ In ] String AName ) { return Elrevia.Delphi.TObjectHelper.MethodAddress(Self, AName); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static String MethodName( TDataSetDesigner.TDataSetDesignerClass Self,
      MemberInfo ACode ) { return Elrevia.Delphi.TObjectHelper.MethodName(Self, ACode); }
	public object FieldAddress( [ In ] String AName ) { return Elrevia.Delphi.TObjectHelper.FieldAddress(this, AName); }
	public void Dispatch( ref object Message ) { Elrevia.Delphi.TObjectHelper.Dispatch(this, ref Message); }
}
public partial class TLookupList : TObjectList
{
    /// <summary>
    /// Wraps the pair in a new entry and appends it; keys are not checked, so the same key can be
    /// added more than once.
    /// </summary>
    public void Add([In] Variants AKey,
      [ In ] Variants AValue)
    {
        TLookupListEntry Result = new TLookupListEntry(AKey, AValue);
        base.Add(Result);
    }
    public TLookupList() {
    }
    public TLookupList(bool AOwnsObjects) :
         base(AOwnsObjects) {
    }
}
public partial class TLookupListEntry
{
    internal Variants FKey;
    internal Variants FValue;
    public TLookupListEntry([In] Variants AKey,
      [ In ] Variants AValue)
    {
        FKey = AKey;
        FValue = AValue;
    }
    [Browsable(false)]
    public Variants Key
    {
        get { Variants result = FKey; return result; }
        set { FKey = value; }
    }
    [Browsable(false)]
    public Variants Value
    {
        get { Variants result = FValue; return result; }
        set { FValue = value; }
    }
	public void Free() { Elrevia.Delphi.TObjectHelper.Free(this); }
	public TClass ClassType() { return Elrevia.Delphi.TObjectHelper.ClassType(this); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static String ClassName( TLookupListEntry.TLookupListEntryClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassName(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static bool ClassNameIs( TLookupListEntry.TLookupListEntryClass Self,
      [ In ] String Name ) { return Elrevia.Delphi.TObjectHelper.ClassNameIs(Self, Name); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static TClass ClassParent( TLookupListEntry.TLookupListEntryClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassParent(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static Type ClassInfo( TLookupListEntry.TLookupListEntryClass Self ) { return Elrevia.Delphi.TObjectHelper.ClassInfo(Self); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static bool InheritsFrom( TLookupListEntry.TLookupListEntryClass Self,
      TClass AClass ) { return Elrevia.Delphi.TObjectHelper.InheritsFrom(Self, AClass); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static MemberInfo MethodAddress( TLookupListEntry.TLookupListEntryClass Self,
      [ In ] String AName ) { return Elrevia.Delphi.TObjectHelper.MethodAddress(Self, AName); }
	[Elrevia.Delphi.TMethod(Elrevia.Delphi.TMethodKind.Class)]
	public static String MethodName( TLookupListEntry.TLookupListEntryClass Self,
      MemberInfo ACode ) { return Elrevia.Delphi.TObjectHelper.MethodName(Self, ACode); }
	public object FieldAddress( [ In ] String AName ) { return Elrevia.Delphi.TObjectHelper.FieldAddress(this, AName); }
	public void Dispatch( ref object Message ) { Elrevia.Delphi.TObjectHelper.Dispatch(this, ref Message); }
}
public abstract partial class TFlatList : TStringList
{
    /// <summary>
    /// While true, any change routed through OnChanging to ListChanging raises a read-only error;
    /// Update clears it only during a rebuild.
    /// </summary>
    internal bool FLocked;
    /// <summary>
    /// False means the contents are stale; the next read through FindItem, GetCount or GetField
    /// rebuilds them.
    /// </summary>
    internal bool FUpdated;
    protected internal abstract void UpdateList();
    protected internal void ListChanging(object Sender)
    {
        if (Locked)
            Units.Db.DatabaseError(Elrevia.Delphi.Units.System.LoadResString(typeof(Units.RTLConsts), "Elrevia.Vcl.RTLConsts:SReadOnlyProperty"), DataSet);
    }
    /// <summary>
    /// Refreshes stale contents, then looks the name up with IndexOf. A missing name raises
    /// SFieldNotFound when MustExist is true and returns null otherwise.
    /// </summary>
    protected internal virtual object FindItem([ In ] String Name,
      bool MustExist)
    {
        if (!Updated)
            Update();
        int I = IndexOf(Name);
        object result;
        if (I > -1)
            result = GetObject(I);
        else
        {
            if (MustExist)
                Units.Db.DatabaseErrorFmt(Elrevia.Delphi.Units.System.LoadResString(typeof(Units.DBConsts), "Elrevia.Vcl.DBConsts:SFieldNotFound"), new object[] { Name }, DataSet);
            result = null;
        }
        return result;
    }
    /// <summary>
    /// Refreshes first, so Count always reflects the rebuilt contents.
    /// </summary>
    protected internal override int GetCount()
    {
        if (!Updated)
            Update();
        return base.GetCount();
    }
    /// <summary>
    /// Virtual so subclasses can report the list as stale for reasons beyond FUpdated.
    /// </summary>
    protected internal virtual bool GetUpdated()
    {
        return FUpdated;
    }
    protected internal bool Updated
    {
        get { bool result = GetUpdated(); return result; }
        set { FUpdated = value; }
    }
    protected internal bool Locked
    {
        get { bool result = FLocked; return result; }
        set { FLocked = value; }
    }
    /// <summary>
    /// Starts locked and not updated, so the first read builds the list.
    /// </summary>
    public TFlatList(TDataSet ADataSet)
    {
        FDataSet = ADataSet;
        OnChanging = ListChanging;
        FLocked = true;
    }
    /// <summary>
    /// Unlocks only for the rebuild: it clears the list and calls UpdateList inside
    /// BeginUpdate/EndUpdate. FUpdated is set only if UpdateList finishes, so a failed rebuild is
    /// retried on the next access. The finally block ends the update and relocks the list either
    /// way.
    /// </summary>
    public void Update()
    {
        if (!Updated)
        {
            Locked = false;
            BeginUpdate();
            try
            {
                Clear();
                UpdateList();
                FUpdated = true;
            }
            finally
            {
                EndUpdate();
                Locked = true;
            }
        }
    }
    [Browsable(false)]
    public TDataSet DataSet
    {
        get { TDataSet result = FDataSet; return result; }
    }
}
public partial class TFieldList : TFlatList
{
    internal TField GetField(int Index)
    {
        if (!Updated)
            Update();
        return (get_Objects(Index)) as TField;
    }
    protected internal override void UpdateList()
    {
        // Rebuilds from the dataset's top-level fields; AddFields adds the nested ones.
        AddFields(this, DataSet.FFields);
    }
    /// <summary>
    /// Throws for an unknown name, whereas Find returns null.
    /// </summary>
    public TField FieldByName([ In ] String Name)
    {
        return (TField)FindItem(Name, true);
    }
    public TField Find([In] String Name)
    {
        return (TField)FindItem(Name, false);
    }
    [IndexerName("Fields")]
    [Browsable(false)]
    public TField this[int Index]
    {
        get { TField result = GetField(Index); return result; }
    }

    public TFieldList(TDataSet ADataSet) :
        base(ADataSet)
    {
    }
    /// <summary>
    /// Adds every field keyed by FullName and descends depth-first into the owned fields of ADT and
    /// array fields, so each nested field directly follows its parent. For example, an ADT field
    /// with two children produces three entries: the ADT field and then its two children.
    /// </summary>
    private static void AddFields(
        [In] TFieldList Self,
        [ In ] TFields AFields)
    {
        int FieldCount = AFields.FList.Count;
        for (int I = 0; I < FieldCount; I++)
        {
            TField Field = AFields[I];
            Self.AddObject(Field.FullName, Field);
            if (Field.DataType == TFieldType.ftADT || Field.DataType == TFieldType.ftArray)
                AddFields(Self, (Field as TObjectField).FOwnedFields);
        }
    }
}
}
