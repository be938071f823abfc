using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Vcl.Units;
using DelphiSystem = Elrevia.Delphi.Units.System;

namespace Elrevia.Vcl
{
    /// <summary>
    /// TField: one column of a data set. Its value is read and written through the data set's record buffer
    /// (GetFieldData/SetFieldData); the typed accessors convert, and raise a database error for a type the field
    /// can't take.
    /// </summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TField : Component
    {
        internal TDataSet FDataSet;
        internal string FFieldName = "";
        internal string FOrigin = "";
        internal int FSize;
        internal TFieldType FDataType;
        internal TFieldKind FFieldKind;
        internal int FFieldNo;
        internal int FOffset;
        internal bool FReadOnly;
        internal bool FRequired;
        internal bool FVisible = true;
        internal TObjectField FParentField;
        internal string FKeyFields = "";
        internal string FLookupKeyFields = "";
        internal string FLookupResultField = "";
        internal TDataSet FLookupDataSet;
        internal TLookupList FLookupList;
        internal string FEditMask = "";
        internal string FDisplayFormat = "";
        internal TProviderFlags FProviderFlags = TProviderFlags.pfInUpdate | TProviderFlags.pfInWhere;
        internal bool FTransliterate;
        internal TFieldNotifyEvent FOnChange;
        protected internal bool Disposed_;

        public TField(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
        }

        static TField()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }

        /// <summary>Leaves its data set, then goes.</summary>
        [TIdentifier("Destroy")]
        public new virtual void Dispose()
        {
            if (!Disposed_)
            {
                if (FDataSet != null)
                {
                    FDataSet.Close();
                    if (FDataSet.FFields != null)
                        FDataSet.FFields.Remove(this);
                    FDataSet = null;
                }
                if (FParentField != null)
                    FParentField.FFields.Remove(this);
                Disposed_ = true;
                base.Dispose();
            }
        }

        public void Free()
        {
            Dispose();
        }

        internal bool IsManaged { get { return FDataSet != null && FDataSet.IsManaged; } }

        // ---- data access through the data set ----

        internal void CheckDataSet()
        {
            if (FDataSet == null)
                Db.DatabaseErrorFmt(DBConsts.SDataSetMissing, new object[] { DisplayName }, null);
        }

        public virtual bool GetData(out object Buffer, bool NativeFormat)
        {
            CheckDataSet();
            return FDataSet.GetFieldData(this, out Buffer, NativeFormat);
        }

        public bool GetData(out object Buffer)
        {
            return GetData(out Buffer, true);
        }

        public virtual bool GetData(IntPtr Buffer, bool NativeFormat)
        {
            CheckDataSet();
            return FDataSet.GetFieldData(this, Buffer, NativeFormat);
        }

        public bool GetData(IntPtr Buffer)
        {
            return GetData(Buffer, true);
        }

        public virtual void SetData(object Buffer, bool NativeFormat)
        {
            CheckDataSet();
            FDataSet.SetFieldData(this, Buffer, NativeFormat);
        }

        public void SetData(object Buffer)
        {
            SetData(Buffer, true);
        }

        public virtual void SetData(IntPtr Buffer, bool NativeFormat)
        {
            CheckDataSet();
            FDataSet.SetFieldData(this, Buffer, NativeFormat);
        }

        public void SetData(IntPtr Buffer)
        {
            SetData(Buffer, true);
        }

        /// <summary>Copies the field's native value from Source to Dest (DataSize bytes).</summary>
        protected internal virtual void CopyData(IntPtr Source, IntPtr Dest)
        {
            int Size = DataSize;
            for (int I = 0; I < Size; I++)
                Marshal.WriteByte(Dest, I, Marshal.ReadByte(Source, I));
        }

        public virtual void Clear()
        {
            if (IsManaged)
                SetData(null, true);
            else
                SetData(IntPtr.Zero, true);
        }

        [Browsable(false)]
        public bool IsNull
        {
            get
            {
                if (IsManaged)
                {
                    object Value;
                    return !GetData(out Value, true);
                }
                return !GetData(IntPtr.Zero, true);
            }
        }

        public virtual void Change()
        {
            if (FOnChange != null)
                FOnChange(this);
        }

        protected internal void PropertyChanged(bool LayoutAffected)
        {
            if (FDataSet != null && FDataSet.Active)
                FDataSet.DataEvent(LayoutAffected ? TDataEvent.deLayoutChange : TDataEvent.deDataSetChange, 0);
        }

        // ---- errors ----

        /// <summary>The field can't be read or written as TypeName.</summary>
        protected internal void AccessError(string TypeName)
        {
            Db.DatabaseErrorFmt(DBConsts.SFieldAccessError, new object[] { DisplayName, TypeName }, null);
        }

        protected internal void RangeError(double Value, double Min, double Max)
        {
            Db.DatabaseErrorFmt(DBConsts.SFieldRangeError, new object[] { Value, DisplayName, Min, Max }, null);
        }

        protected internal void CheckInactive()
        {
            if (FDataSet != null)
                FDataSet.CheckInactive();
        }

        // ---- typed accessors: the base refuses each type ----

        protected internal virtual bool GetAsBoolean() { AccessError("Boolean"); return false; }
        protected internal virtual void SetAsBoolean(bool Value) { AccessError("Boolean"); }
        protected internal virtual TDateTime GetAsDateTime() { AccessError("DateTime"); return default(TDateTime); }
        protected internal virtual void SetAsDateTime(TDateTime Value) { AccessError("DateTime"); }
        protected internal virtual double GetAsFloat() { AccessError("Float"); return 0; }
        protected internal virtual void SetAsFloat(double Value) { AccessError("Float"); }
        protected internal virtual float GetAsSingle() { return (float) GetAsFloat(); }
        protected internal virtual void SetAsSingle(float Value) { SetAsFloat(Value); }
        protected internal virtual int GetAsInteger() { AccessError("Integer"); return 0; }
        protected internal virtual void SetAsInteger(int Value) { AccessError("Integer"); }
        protected internal virtual long GetAsLargeInt() { AccessError("LargeInt"); return 0; }
        protected internal virtual void SetAsLargeInt(long Value) { AccessError("LargeInt"); }
        protected internal virtual TSQLTimeStamp GetAsSqlTimeStamp() { AccessError("SQLTimeStamp"); return default(TSQLTimeStamp); }
        protected internal virtual void SetAsSQLTimeStamp(TSQLTimeStamp Value) { AccessError("SQLTimeStamp"); }
        protected internal virtual TSQLTimeStampOffset GetAsSqlTimeStampOffset() { AccessError("SQLTimeStampOffset"); return default(TSQLTimeStampOffset); }
        protected internal virtual void SetAsSQLTimeStampOffset(TSQLTimeStampOffset Value) { AccessError("SQLTimeStampOffset"); }
        protected internal virtual string GetAsString() { return GetClassDesc(); }
        protected internal virtual void SetAsString(string Value) { AccessError("String"); }
        protected internal virtual object GetAsVariant() { AccessError("Variant"); return null; }
        protected internal virtual void SetVarValue(object Value) { AccessError("Variant"); }

        protected internal virtual void SetAsVariant(object Value)
        {
            if (Value == null || Value is DBNull)
                Clear();
            else
                SetVarValue(Value);
        }

        /// <summary>The field's type in parentheses: upper case when it holds a value.</summary>
        protected internal virtual string GetClassDesc()
        {
            string Result = SysUtils.Format("(%s)", new object[] { Db.FieldTypeNames[(int) DataType] });
            if (!IsNull)
                Result = SysUtils.WideUpperCase(Result);
            return Result;
        }

        protected internal virtual void GetText(ref string Text, bool DisplayText)
        {
            Text = GetAsString();
        }

        protected internal virtual void SetText(string Value)
        {
            SetAsString(Value);
        }

        protected internal virtual int GetDataSize() { return 0; }
        protected internal virtual int GetDefaultWidth() { return 10; }
        protected internal virtual int GetSize() { return FSize; }

        protected internal virtual void SetSize(int Value)
        {
            CheckInactive();
            ((TFieldClass) TObjectHelper.ClassType(this) ?? new TFieldClass(GetType())).CheckTypeSize(Value);
            FSize = Value;
        }

        protected internal virtual bool GetCanModify()
        {
            if (FReadOnly || FDataSet == null || FFieldKind == TFieldKind.fkCalculated || FFieldKind == TFieldKind.fkLookup)
                return false;
            return FDataSet.CanModify;
        }

        protected internal virtual void SetFieldType(TFieldType Value) { }

        protected internal void SetDataType(TFieldType Value)
        {
            FDataType = Value;
        }

        protected internal virtual void Bind(bool Binding) { }

        public virtual bool IsValidChar(char InputChar)
        {
            return true;
        }

        internal virtual void SaveToStrings(TStrings Strings)
        {
            Strings.Clear();
            Strings.Add(GetAsString());
        }

        public virtual void Assign(MarshalByRefObject Source)
        {
            TField Other = Source as TField;
            if (Other == null)
            {
                TPersistentHelper.Assign(this, Source);
                return;
            }
            Value = Other.Value;
        }

        public virtual void AssignValue(object Value)
        {
            SetAsVariant(Value);
        }

        // ---- properties ----

        [Browsable(false)]
        public TDataSet DataSet
        {
            get { return FDataSet; }
            set { SetDataSet(value); }
        }

        /// <summary>Moves the field from its data set's field list to Value's; both must be closed.</summary>
        protected internal virtual void SetDataSet(TDataSet Value)
        {
            if (Value == FDataSet)
                return;
            if (FDataSet != null)
            {
                FDataSet.CheckInactive();
                FDataSet.FFields.Remove(this);
            }
            if (Value != null)
            {
                Value.CheckInactive();
                Value.FFields.Add(this);
            }
            FDataSet = Value;
        }

        public string FieldName
        {
            get { return FFieldName; }
            set
            {
                CheckInactive();
                FFieldName = value ?? "";
                if (FDataSet != null)
                    FDataSet.FFields.Changed();
            }
        }

        [Browsable(false)]
        public string FullName
        {
            get { return FParentField == null ? FFieldName : FParentField.FullName + "." + FFieldName; }
        }

        [Browsable(false)]
        public string DisplayName
        {
            get { return FFieldName != "" ? FFieldName : TComponentHelper.GetName(this); }
        }

        public TFieldType DataType { get { return FDataType; } }

        [Browsable(false)]
        public int DataSize { get { return GetDataSize(); } }

        public int Size
        {
            get { return GetSize(); }
            set { SetSize(value); }
        }

        public TFieldKind FieldKind
        {
            get { return FFieldKind; }
            set
            {
                if (FFieldKind != value)
                {
                    CheckInactive();
                    FFieldKind = value;
                }
            }
        }

        [Browsable(false)]
        public bool Calculated
        {
            get { return FFieldKind == TFieldKind.fkCalculated; }
            set { FieldKind = value ? TFieldKind.fkCalculated : TFieldKind.fkData; }
        }

        [Browsable(false)]
        public int FieldNo { get { return FFieldNo; } }

        /// <summary>The field's place in its data set's fields; setting it moves the field there.</summary>
        [Browsable(false)]
        public int Index
        {
            get { return FDataSet == null ? -1 : FDataSet.FFields.IndexOf(this); }
            set
            {
                if (FDataSet == null)
                    return;
                TList List = FDataSet.FFields.FList;
                int Current = List.IndexOf(this);
                if (Current < 0 || value == Current)
                    return;
                if (value < 0)
                    value = 0;
                if (value >= List.Count)
                    value = List.Count - 1;
                List.FList.RemoveAt(Current);
                List.FList.Insert(value, this);
                FDataSet.FFields.Changed();
            }
        }

        /// <summary>The field's component name.</summary>
        [Browsable(false)]
        public string Name
        {
            get { return TComponentHelper.GetName(this); }
            set { TComponentHelper.SetName(this, value); }
        }

        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        /// <summary>Asks the data set's links to focus the control showing this field.</summary>
        public void FocusControl()
        {
            if (FDataSet != null && FDataSet.Active)
                FDataSet.DataEvent(TDataEvent.deFocusControl, this);
        }

        /// <summary>A lookup field's value: the result field of the lookup data set's record matching the key fields.</summary>
        internal void CalcLookupValue()
        {
            object Value = null;
            if (FLookupDataSet != null && FLookupDataSet.Active && FDataSet != null)
                Value = FLookupDataSet.Lookup(FLookupKeyFields, FDataSet.get_FieldValues(FKeyFields), FLookupResultField);
            SetAsVariant(Value);
        }

        /// <summary>Frees what the field holds outside the record buffers (a plain field holds nothing there).</summary>
        internal virtual void FreeBuffers()
        {
        }

        /// <summary>The value as bytes (null when empty).</summary>
        protected internal virtual object GetAsByteArray()
        {
            object Value;
            if (!GetData(out Value, true))
                return null;
            return Value as byte[];
        }

        protected internal virtual void SetAsByteArray(object Value)
        {
            SetData(Value, true);
        }

        public bool ReadOnly { get { return FReadOnly; } set { FReadOnly = value; PropertyChanged(true); } }

        public bool Required { get { return FRequired; } set { FRequired = value; } }

        public bool Visible { get { return FVisible; } set { FVisible = value; PropertyChanged(true); } }

        [Browsable(false)]
        public bool CanModify { get { return GetCanModify(); } }

        public string Origin { get { return FOrigin; } set { FOrigin = value ?? ""; } }

        public string EditMask { get { return FEditMask; } set { FEditMask = value ?? ""; PropertyChanged(false); } }

        public TProviderFlags ProviderFlags { get { return FProviderFlags; } set { FProviderFlags = value; } }


        public bool Transliterate { get { return FTransliterate; } set { FTransliterate = value; } }

        [Browsable(false)]
        public TObjectField ParentField
        {
            get { return FParentField; }
            set
            {
                if (FParentField == value)
                    return;
                if (FParentField != null)
                    FParentField.FFields.Remove(this);
                if (value != null)
                    value.FFields.Add(this);
                FParentField = value;
            }
        }

        public string KeyFields { get { return FKeyFields; } set { FKeyFields = value ?? ""; } }
        public string LookupKeyFields { get { return FLookupKeyFields; } set { FLookupKeyFields = value ?? ""; } }
        public string LookupResultField { get { return FLookupResultField; } set { FLookupResultField = value ?? ""; } }
        public TDataSet LookupDataSet { get { return FLookupDataSet; } set { FLookupDataSet = value; } }

        [Browsable(false)]
        public bool AsBoolean { get { return GetAsBoolean(); } set { SetAsBoolean(value); } }
        [Browsable(false)]
        public TDateTime AsDateTime { get { return GetAsDateTime(); } set { SetAsDateTime(value); } }
        [Browsable(false)]
        public double AsFloat { get { return GetAsFloat(); } set { SetAsFloat(value); } }
        [Browsable(false)]
        public float AsSingle { get { return GetAsSingle(); } set { SetAsSingle(value); } }
        [Browsable(false)]
        public int AsInteger { get { return GetAsInteger(); } set { SetAsInteger(value); } }
        [Browsable(false)]
        public long AsLargeInt { get { return GetAsLargeInt(); } set { SetAsLargeInt(value); } }
        [Browsable(false)]
        public string AsString { get { return GetAsString(); } set { SetAsString(value); } }
        [Browsable(false)]
        public TSQLTimeStamp AsSQLTimeStamp { get { return GetAsSqlTimeStamp(); } set { SetAsSQLTimeStamp(value); } }
        [Browsable(false)]
        public object AsVariant { get { return GetAsVariant(); } set { SetAsVariant(value); } }
        [Browsable(false)]
        public object Value { get { return GetAsVariant(); } set { SetAsVariant(value); } }

        [Browsable(false)]
        public string Text
        {
            get
            {
                string Result = "";
                GetText(ref Result, false);
                return Result;
            }
            set { SetText(value); }
        }

        [Browsable(false)]
        public string DisplayText
        {
            get
            {
                string Result = "";
                GetText(ref Result, true);
                return Result;
            }
        }

        public event TFieldNotifyEvent OnChange { add { FOnChange += value; } remove { FOnChange -= value; } }

        /// <summary>
        /// The class reference of the field classes: makes a field of its class and checks a size for it.
        /// </summary>
        public class TFieldClass : __na21253d601aa31a4612b438b
        {
            // The class references of the field classes whose own class declares none.
            protected internal static TClass hb, hc, hd, he, hf, hg, hh, hi, hj, hk, hl;

            public TFieldClass() { }

            public TFieldClass(Type FieldType)
            {
                FInstanceTypeHandle = FieldType.TypeHandle;
            }

            /// <summary>The virtual constructor: a field of this class owned by AOwner.</summary>
            public virtual object __n44d8890f883820620ec58307(Component AOwner)
            {
                return CreateInstance(AOwner);
            }

            public object Create(Component AOwner)
            {
                return __n44d8890f883820620ec58307(AOwner);
            }

            /// <summary>Whether the class's fields keep their values out of the record (in the blob stream).</summary>
            protected internal virtual bool IsBlob() { return false; }

            /// <summary>A field class without a size refuses any size but 0.</summary>
            protected internal virtual void CheckTypeSize(int Value)
            {
                if (Value != 0)
                    Db.DatabaseError(DBConsts.SInvalidFieldSize, null);
            }
        }

        public class MetaTField : ad
        {
            protected static readonly TField.MetaTField Instance;

            public MetaTField()
            {
                FInstanceTypeHandle = typeof(TField).TypeHandle;
            }

            static MetaTField()
            {
                Instance = new TField.MetaTField();
            }
        }

        public class ad : TFieldClass
        {
            public static ad fh;

            public ad()
            {
                FInstanceTypeHandle = typeof(TField).TypeHandle;
            }

            static ad()
            {
                fh = new ad();
            }
        }
    }
}
