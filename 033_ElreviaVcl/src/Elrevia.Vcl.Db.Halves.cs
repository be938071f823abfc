using System;
using System.Collections.Generic;
using System.ComponentModel;
using Elrevia.Delphi;
using Elrevia.Vcl.Units;

namespace Elrevia.Vcl
{
    /// <summary>TFields: the fields of a data set (or of an object field), in order.</summary>
    public partial class TFields : IDisposable
    {
        internal readonly TList FList = new TList();
        internal TDataSet FDataSet;
        internal TObjectField FParentField;
        internal int FSparseFields;
        internal TNotifyEvent FOnChange;
        internal TFieldKinds FValidFieldKinds = TFieldKinds.fkData | TFieldKinds.fkCalculated | TFieldKinds.fkLookup | TFieldKinds.fkInternalCalc | TFieldKinds.fkAggregate;
        protected internal bool Disposed_;

        public TFields(TDataSet ADataSet)
        {
            FDataSet = ADataSet;
        }

        public TNotifyEvent OnChange { get { return FOnChange; } set { FOnChange = value; } }

        public TFieldKinds ValidFieldKinds { get { return FValidFieldKinds; } set { FValidFieldKinds = value; } }

        public int Count { get { return FList.Count; } }

        public TField this[int Index] { get { return (TField) FList.get_Items(Index); } }

        public TDataSet DataSet { get { return FDataSet; } }

        internal void Changed()
        {
            if (FDataSet != null && (TComponentHelper.get_ComponentState(FDataSet) & TComponentState.csDestroying) == 0)
                FDataSet.DataEvent(TDataEvent.deFieldListChange, 0);
            if (FOnChange != null)
                FOnChange(this);
        }

        /// <summary>Takes Field in (a field of a kind the list takes), kept in field-number order where it has one.</summary>
        public void Add(TField Field)
        {
            if ((FValidFieldKinds & (TFieldKinds) (1 << (int) Field.FieldKind)) == 0)
                Db.DatabaseErrorFmt(DBConsts.SInvalidFieldKind, new object[] { Field.DisplayName }, FDataSet);
            FList.Add(Field);
            if (FDataSet != null)
                Field.FDataSet = FDataSet;
            Changed();
        }

        public void Remove(TField Field)
        {
            if (FList.Remove(Field) >= 0)
                Changed();
        }

        public int IndexOf(TField Field) { return FList.IndexOf(Field); }

        /// <summary>Frees every field in the list.</summary>
        public void Clear()
        {
            while (FList.Count > 0)
            {
                TField F = (TField) FList.get_Items(FList.Count - 1);
                FList.Delete(FList.Count - 1);
                F.FDataSet = null;
                F.FParentField = null;
                F.Free();
            }
            Changed();
        }

        public TField FindField(string FieldName)
        {
            for (int I = 0; I < FList.Count; I++)
            {
                TField F = (TField) FList.get_Items(I);
                if (SysUtils.SameText(F.FFieldName, FieldName))
                    return F;
            }
            return null;
        }

        public TField FieldByName(string FieldName)
        {
            TField Result = FindField(FieldName);
            if (Result == null)
                Db.DatabaseErrorFmt(DBConsts.SFieldNotFound, new object[] { FieldName }, FDataSet);
            return Result;
        }

        public TField FieldByNumber(int FieldNo)
        {
            for (int I = 0; I < FList.Count; I++)
            {
                TField F = (TField) FList.get_Items(I);
                if (F.FFieldNo == FieldNo)
                    return F;
            }
            return null;
        }

        public TFieldsEnumerator GetEnumerator() { return new TFieldsEnumerator(this); }

        public void Dispose()
        {
            if (!Disposed_)
            {
                Clear();
                Disposed_ = true;
            }
        }

        public void Free() { Dispose(); }

        public partial class MetaTFields
        {
            public static MetaTFields fj;
        }

        public class af : MetaTFields { }
    }

    public partial class TFieldsEnumerator
    {

        public partial class MetaTFieldsEnumerator
        {
            public static MetaTFieldsEnumerator fm;
        }

        public class TFieldsEnumeratorClass : MetaTFieldsEnumerator { }
    }

    /// <summary>TNamedItem: a collection item known by its name.</summary>
    public partial class TNamedItem : TCollectionItem
    {
        internal string FName = "";
        protected internal bool Disposed_;

        public TNamedItem(TCollection Collection) : base(Collection) { }

        public string Name { get { return FName; } set { SetName(value); } }

        protected internal virtual void SetName(string Value)
        {
            if (SysUtils.SameText(FName, Value))
            {
                FName = Value ?? "";
                return;
            }
            TFieldDefs Defs = Collection as TFieldDefs;
            if (Defs != null && Defs.IndexOf(Value) >= 0)
                Db.DatabaseErrorFmt(DBConsts.SDuplicateName, new object[] { Value, "" }, Defs.DataSet);
            FName = Value ?? "";
            Changed(false);
        }

        public partial class MetaTNamedItem
        {
            public static MetaTNamedItem fk;

            /// <summary>An item named Name added to Owner (the other arguments are the subclasses' to take).</summary>
            public virtual object __n44d8890f883820620ec58307(TFieldDefs Owner, string Name, TFieldType DataType, int Size, bool Required, int FieldNo)
            {
                TNamedItem Result = (TNamedItem) __n44d8890f883820620ec58307(Owner);
                Result.Name = Name;
                return Result;
            }
        }
    }

    public partial class TFieldDef
    {
        internal TFieldDefs FChildDefs;

        public partial class MetaTFieldDef
        {
            public static MetaTFieldDef fo;
        }
    }

    /// <summary>TFieldDefs: the field definitions of a data set (or the children of one definition).</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TFieldDefs : TCollection
    {
        internal TDataSet FDataSet;
        internal TFieldDef FParentDef;
        internal bool FUpdated;
        internal bool FHiddenFields;
        internal int FInternalUpdateCount;

        public TFieldDefs(MarshalByRefObject AOwner) : base(new TFieldDef.MetaTFieldDef())
        {
            FParentDef = AOwner as TFieldDef;
            if (FParentDef != null)
                FDataSet = FParentDef.Collection is TFieldDefs ? ((TFieldDefs) FParentDef.Collection).DataSet : null;
            else
                FDataSet = AOwner as TDataSet;
        }

        public TDataSet DataSet { get { return FDataSet; } }
        public TFieldDef ParentDef { get { return FParentDef; } }
        public bool HiddenFields { get { return FHiddenFields; } set { FHiddenFields = value; FUpdated = false; } }
        public bool Updated { get { return FUpdated; } set { FUpdated = value; } }

        public new TFieldDef this[int Index] { get { return (TFieldDef) GetItem(Index); } }

        public TFieldDef AddFieldDef() { return (TFieldDef) Add(); }

        public TFieldDef Add(string Name, TFieldType DataType, int Size, bool Required)
        {
            TFieldDef Def = AddFieldDef();
            BeginUpdate();
            try
            {
                Def.Name = Name;
                Def.DataType = DataType;
                Def.Size = Size;
                Def.Required = Required;
            }
            finally
            {
                EndUpdate();
            }
            return Def;
        }

        public int IndexOf(string Name)
        {
            for (int I = 0; I < Count; I++)
                if (SysUtils.SameText(this[I].Name, Name))
                    return I;
            return -1;
        }

        public TFieldDef Find(string Name)
        {
            int I = IndexOf(Name);
            if (I < 0)
                Db.DatabaseErrorFmt(DBConsts.SFieldNotFound, new object[] { Name }, FDataSet);
            return this[I];
        }

        /// <summary>Brings the definitions up to date from the data set (InitFieldDefs) unless they are.</summary>
        public void Update()
        {
            if (!FUpdated && FDataSet != null)
            {
                FDataSet.InitFieldDefs();
                FUpdated = true;
            }
        }

        protected internal override void Update(TCollectionItem Item)
        {
            if (FInternalUpdateCount == 0)
            {
                FUpdated = false;
                if (FDataSet != null)
                    FDataSet.DataEvent(TDataEvent.deFieldListChange, 0);
            }
        }

        public class TFieldDefsClass : __n9b6f30f05d18bef4c68d63d9
        {
            public TFieldDefsClass()
            {
                FInstanceTypeHandle = typeof(TFieldDefs).TypeHandle;
                FClassParent = __n9b6f30f05d18bef4c68d63d9.__nb235c1e93c71e7796b98d39c;
            }

            public object Create(MarshalByRefObject AOwner)
            {
                return __n44d8890f883820620ec58307(AOwner);
            }

            public override object __n44d8890f883820620ec58307(MarshalByRefObject AOwner)
            {
                return new TFieldDefs(AOwner);
            }
        }

        public class aj : TFieldDefsClass { }
    }

    /// <summary>TFieldDefList: the names of every field definition, nested ones by their full names.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TFieldDefList : TFlatList
    {
        public TFieldDefList(TDataSet ADataSet) : base(ADataSet) { }

        public TFieldDef this[int Index]
        {
            get
            {
                if (!Updated)
                    Update();
                return (TFieldDef) get_Objects(Index);
            }
        }

        public TFieldDef FieldByName(string Name) { return (TFieldDef) FindItem(Name, true); }

        public TFieldDef Find(string Name) { return (TFieldDef) FindItem(Name, false); }

        protected internal override bool GetUpdated() { return FUpdated && DataSet.FieldDefs.Updated; }

        protected internal override void UpdateList()
        {
            DataSet.FieldDefs.Update();
            AddDefs(DataSet.FieldDefs, "");
        }

        void AddDefs(TFieldDefs Defs, string Prefix)
        {
            for (int I = 0; I < Defs.Count; I++)
            {
                TFieldDef Def = Defs[I];
                string Name = Prefix + Def.Name;
                AddObject(Name, Def);
                if (Def.HasChildDefs())
                    AddDefs(Def.get_ChildDefs(), Name + ".");
            }
        }

        public class aq : TFlatList.MetaTFlatList
        {
            public aq()
            {
                FInstanceTypeHandle = typeof(TFieldDefList).TypeHandle;
            }

            public override object __n44d8890f883820620ec58307(TDataSet ADataSet)
            {
                return new TFieldDefList(ADataSet);
            }
        }
    }

    /// <summary>TIndexDef: one index of a data set: its name, fields and options.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TIndexDef : TNamedItem
    {
        internal string FFields = "";
        internal TIndexOptions FOptions;

        public TIndexDef(TCollection Collection) : base(Collection) { }

        public string Fields { get { return FFields; } set { FFields = value ?? ""; Changed(false); } }
        public TIndexOptions Options { get { return FOptions; } set { FOptions = value; Changed(false); } }

        public override void Assign(MarshalByRefObject Source)
        {
            TIndexDef Other = Source as TIndexDef;
            if (Other == null)
            {
                base.Assign(Source);
                return;
            }
            Name = Other.Name;
            FFields = Other.FFields;
            FOptions = Other.FOptions;
        }

        public class be : TCollectionItem.__n60825413b35711fca7359582
        {
            public be()
            {
                FInstanceTypeHandle = typeof(TIndexDef).TypeHandle;
            }

            public override object __n44d8890f883820620ec58307(TCollection Collection)
            {
                return new TIndexDef(Collection);
            }
        }
    }

    /// <summary>TIndexDefs: the index definitions of a data set.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TIndexDefs : TCollection
    {
        internal TDataSet FDataSet;
        internal bool FUpdated;

        public TIndexDefs(TDataSet ADataSet) : base(new TIndexDef.be())
        {
            FDataSet = ADataSet;
        }

        public TIndexDef this[int Index] { get { return (TIndexDef) GetItem(Index); } }

        public bool Updated { get { return FUpdated; } set { FUpdated = value; } }

        /// <summary>Asks the data set for its indexes unless they are up to date.</summary>
        public void Update()
        {
            if (!FUpdated && FDataSet != null)
            {
                FDataSet.UpdateIndexDefs();
                FUpdated = true;
            }
        }

        public class bf : __n9b6f30f05d18bef4c68d63d9
        {
            public bf()
            {
                FInstanceTypeHandle = typeof(TIndexDefs).TypeHandle;
            }

            public virtual object __n44d8890f883820620ec58307(TDataSet ADataSet)
            {
                return new TIndexDefs(ADataSet);
            }
        }
    }

    /// <summary>A node of a filter expression: a field, a constant, an operator or a function, with its operands.</summary>
    public class TExprNode
    {
        public void Free() { }

        internal TExprNode FNext;
        internal TExprNodeKind FKind;
        internal bool FPartial;
        internal TCANOperator FOperator;
        internal object FData;
        internal TExprNode FLeft;
        internal TExprNode FRight;
        internal TFieldType FDataType;
        internal int FDataSize;
        internal TList FArgs;
    }

    /// <summary>TDetailDataLink: a data link that has a detail data set.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TDetailDataLink : TDataLink
    {
        protected internal virtual TDataSet GetDetailDataSet() { return null; }

        public TDataSet DetailDataSet { get { return GetDetailDataSet(); } }

        public class bo : TDataLink.MetaTDataLink
        {
            public static bo gr;

            public bo()
            {
                FInstanceTypeHandle = typeof(TDetailDataLink).TypeHandle;
            }

            static bo()
            {
                gr = new bo();
            }
        }
    }

    public abstract partial class TFlatList
    {
        internal TDataSet FDataSet;

        public partial class MetaTFlatList
        {
            public static MetaTFlatList fv;
        }
    }

    public partial class TFieldList
    {
        public partial class MetaTFieldList
        {
            public static MetaTFieldList fw;
        }

        public class at : MetaTFieldList { }
    }

    public partial class TCheckConstraints
    {
        public partial class MetaTCheckConstraints
        {
            public static MetaTCheckConstraints ga;
        }

        public class ax : MetaTCheckConstraints { }
    }

    public partial class TParams
    {
        public partial class MetaTParams
        {
            public static MetaTParams gc;
        }

        public class az : MetaTParams { }
    }

    public partial class TIntegerField
    {
        public class br : TIntegerField.MetaTIntegerField
        {
            public static br gu;

            static br()
            {
                gu = new br();
            }
        }
    }

    public partial class TDateTimeField
    {
        public class bx : TDateTimeField.MetaTDateTimeField
        {
            public static bx ha;

            static bx()
            {
                ha = new bx();
            }
        }
    }

    public partial class TLongWordField
    {
        public partial class ck
        {
            public static ck hm;
        }

        public class MetaClass : TNumericField.MetaTNumericField
        {
            protected static readonly new TLongWordField.MetaClass Instance;

            public MetaClass()
            {
                FInstanceTypeHandle = typeof(TLongWordField).TypeHandle;
                FClassParent = TNumericField.MetaTNumericField.Instance;
            }

            static MetaClass()
            {
                Instance = new TLongWordField.MetaClass();
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TLongWordField(AOwner);
            }
        }
    }

    public partial class TLookupListEntry
    {
        public partial class MetaTLookupListEntry
        {
            public static MetaTLookupListEntry fs;
        }

        public class TLookupListEntryClass : MetaTLookupListEntry { }
    }

    public partial class TLookupList
    {
        public partial class MetaTLookupList
        {
            public static MetaTLookupList fr;
        }
    }

    public partial class TDataSetDesigner
    {
        internal TDataSet FDataSet;

        public partial class MetaTDataSetDesigner
        {
            public static MetaTDataSetDesigner fq;
        }

        public class TDataSetDesignerClass : MetaTDataSetDesigner { }
    }

    /// <summary>The class reference of TFilterExpr.</summary>
    public class cx : __na21253d601aa31a4612b438b
    {
        public cx()
        {
            FInstanceTypeHandle = typeof(TFilterExpr).TypeHandle;
        }
    }

    public abstract partial class TDataSet
    {
        // The frames the nested routines of BindFields, DataEvent and SetName share with them.
        internal struct g
        {
            public bool Binding;
        }

        internal struct h
        {
            public TDataEvent Event;
            public object Info;
        }

        internal struct i
        {
            public string Value;
            public string OldName;
        }
    }
}

namespace DBPlatform.Units
{
    /// <summary>The DBPlatform unit: nothing to set up on this platform.</summary>
    public sealed class DBPlatform
    {
    }
}

namespace DBPlatform
{
    using Elrevia.Delphi;

    // The class references of the DBPlatform unit's classes.
    public class TPlatformBytesClass : __na21253d601aa31a4612b438b
    {
        public TPlatformBytesClass() { FInstanceTypeHandle = typeof(TPlatformBytes).TypeHandle; }
    }

    public class TPlatformRecordBufferClass : __na21253d601aa31a4612b438b
    {
        public TPlatformRecordBufferClass() { FInstanceTypeHandle = typeof(TPlatformRecordBuffer).TypeHandle; }
    }

    public class TPlatformValueBufferClass : __na21253d601aa31a4612b438b
    {
        public TPlatformValueBufferClass() { FInstanceTypeHandle = typeof(TPlatformValueBuffer).TypeHandle; }
    }

    public class TPlatformPSResultClass : __na21253d601aa31a4612b438b
    {
        public TPlatformPSResultClass() { FInstanceTypeHandle = typeof(TPlatformPSResult).TypeHandle; }
    }

    public class TPlatformFieldClass : __na21253d601aa31a4612b438b
    {
        public TPlatformFieldClass() { FInstanceTypeHandle = typeof(TPlatformField).TypeHandle; }
    }
}
