using System;
using System.ComponentModel;
using Elrevia.Delphi;
using Elrevia.Vcl.Units;

namespace Elrevia.Vcl
{
    public partial class TIntegerField
    {
        internal int FMinValue;
        internal int FMaxValue;
        internal int FMinRange;
        internal int FMaxRange;

        public TIntegerField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftInteger);
            FMinRange = int.MinValue;
            FMaxRange = int.MaxValue;
        }
    }

    public partial class TWordField
    {
        public TWordField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftWord);
            FMinRange = 0;
            FMaxRange = 65535;
        }
    }

    public partial class TBooleanField
    {
        internal string[] FTextValues = new string[2];
        internal string FDisplayValues = "";
    }

    public partial class TFloatField
    {
        internal bool FCheckRange;
        internal bool FCurrency;
        internal int FPrecision = 15;
        internal double FMinValue;
        internal double FMaxValue;

        public TFloatField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftFloat);
        }
    }

    public partial class TSingleField
    {
        internal bool FCheckRange;
        internal bool FCurrency;
        internal int FPrecision = 7;
        internal float FMinValue;
        internal float FMaxValue;

        public TSingleField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftSingle);
        }
    }

    public partial class TLongWordField
    {
        internal uint FMinValue;
        internal uint FMaxValue;
        internal uint FMinRange = uint.MinValue;
        internal uint FMaxRange = uint.MaxValue;

        public TLongWordField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftLongWord);
        }
    }

    public partial class TAggregateField
    {
        internal string FExpression = "";
        internal int FPrecision;
        internal bool FCurrency;
        internal TFieldType FResultType;
        internal string FDisplayName = "";
        internal bool FActive;
        internal object FHandle;
        internal int FGroupingLevel;
        internal string FIndexName = "";
    }

    public partial class TMasterDataLink
    {
        internal TDataSet FDataSet;
        internal TObjectList FFields = new TObjectList(false);
        internal string FFieldNames = "";
        internal TNotifyEvent FOnMasterChange;
        internal TNotifyEvent FOnMasterDisable;
    }

    public abstract partial class TDataSet
    {
        internal TDataSetState FState;
        internal TDataSetState FDisableState;
        internal bool FFound;
        internal int FBookmarkSize;
        internal object FReserved;
        protected internal bool Disposed_;
        internal int FActiveRecord;
        internal int FRecordCount;
        internal int FBufferCount;
        internal int FCurrentRecord;
        internal IntPtr[] FBuffers;
        internal IntPtr FCalcBuffer;
        internal bool FBOF;
        internal bool FEOF;
        internal bool FModified;
        internal bool FDefaultFields;
        internal int FDisableCount;
        internal TDataEvent FEnableEvent;
        internal int FFieldNoOfs;
        internal int FBlockReadSize;
        internal int FBlobFieldCount;
        internal int FCalcFieldsSize;
        internal bool FInternalCalcFields;
        internal bool FAutoCalcFields = true;
        internal bool FStreamedActive;
        internal bool FInternalOpenComplete;
        internal bool FObjectView;
        internal bool FSparseArrays;
        internal bool FIsManaged;
        internal bool FIsUniDirectional;
        internal string FFilterText = "";
        internal bool FFiltered;
        internal TFilterOptions FFilterOptions;
        internal TObjectList FDataSources;
        internal TObjectList FNestedDataSets;
        internal TDataLink FFirstDataLink;
        internal TDataSetDesigner FDesigner;
        internal TDataSetField FDataSetField;
        internal TDataSet.ae FNestedDatasetClass;
        internal TFields FFields;
        internal TFields FAggFields;
        internal TFieldList FFieldList;
        internal TFieldDefs FFieldDefs;
        internal TFieldDefList FFieldDefList;
        internal TCheckConstraints FConstraints;
        internal TDataSetNotifyEvent FAfterCancel, FAfterClose, FAfterDelete, FAfterEdit, FAfterInsert, FAfterOpen, FAfterPost, FAfterRefresh, FAfterScroll;
        internal TDataSetNotifyEvent FBeforeCancel, FBeforeClose, FBeforeDelete, FBeforeEdit, FBeforeInsert, FBeforeOpen, FBeforePost, FBeforeRefresh, FBeforeScroll;
        internal TDataSetNotifyEvent FOnCalcFields, FOnNewRecord;
        internal TDataSetErrorEvent FOnDeleteError, FOnEditError, FOnPostError;
        internal TFilterRecordEvent FOnFilterRecord;

        // What a data set's cursor does: a concrete data set (its driver) supplies these.
        protected internal abstract TGetResult GetRecord(IntPtr Buffer, TGetMode GetMode, bool DoCheck);
        protected internal abstract void InternalClose();
        protected internal abstract void InternalInitFieldDefs();
        protected internal abstract void InternalOpen();
        protected internal abstract bool IsCursorOpen();

        public partial class ae
        {
            public static ae fi;
        }
    }

    public partial class TDataSource
    {
        internal TDataSet FDataSet;
        internal TObjectList FDataLinks;
        internal bool FEnabled = true;
        internal bool FAutoEdit = true;
        internal TDataSetState FState;
        internal TNotifyEvent FOnStateChange;
        internal TDataChangeEvent FOnDataChange;
        internal TNotifyEvent FOnUpdateData;
        protected internal bool Disposed_;

        public partial class av
        {
            public static av fy;
        }
    }

    public partial class TDataSetField
    {
        internal TDataSet FNestedDataSet;
        internal TDataSet FOwnedDataSet;
        internal bool FIncludeObjectField;

        public partial class aw
        {
            public static aw fz;
        }
    }

    public partial class TDataLink
    {
        internal TDataSource FDataSource;
        internal TDataLink FNext;
        internal int FFirstRecord;
        internal int FBufferCount = 1;
        internal bool FActive;
        internal bool FEditing;
        internal bool FReadOnly;
        internal bool FUpdating;
        internal bool FVisualControl;
        internal bool FDataSourceFixed;

        internal static MetaTDataLink fx;
    }

    public partial class TCustomConnection
    {
        protected internal bool Disposed_;

        public partial class MetaClass
        {
            protected static TCustomConnection.MetaClass Instance;
        }

        internal TObjectList FClients;
        internal TObjectList FDataSets;
        internal bool FStreamedConnected;
        internal bool FLoginPrompt;
        internal TNotifyEvent FAfterConnect, FAfterDisconnect, FBeforeConnect, FBeforeDisconnect;
        internal TLoginEvent FOnLogin;
    }

    /// <summary>A client registered with a connection, and the handler it is told of connects and disconnects with.</summary>
    internal class TClientEntry
    {
        internal readonly object FClient;
        internal readonly TConnectChangeEvent FConnectChangeEvent;

        public TClientEntry(object Client, TConnectChangeEvent Event)
        {
            FClient = Client;
            FConnectChangeEvent = Event;
        }

        public object Client { get { return FClient; } }

        public TConnectChangeEvent get_ConnectChangeEvent() { return FConnectChangeEvent; }
    }

    public partial class TUnsignedAutoIncField
    {
        public partial class MetaClass
        {
            protected static new TUnsignedAutoIncField.MetaClass Instance;
        }
    }

    public partial class TByteField
    {
        public TByteField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftByte);
            FMinRange = 0;
            FMaxRange = 255;
        }

        public partial class cm
        {
            public static cm ho;
        }
    }

    public partial class TShortintField
    {
        public partial class cl
        {
            public static cl hn;
        }
    }

    public partial class TSingleField
    {
        public partial class co
        {
            public static co hq;
        }
    }

    public partial class TSQLTimeStampOffsetField
    {
        public partial class cn
        {
            public static cn hp;
        }
    }

    public partial class TLargeintField
    {
        internal long FMinValue;
        internal long FMaxValue;

        public TLargeintField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftLargeint);
        }
    }

    public partial class TReferenceField
    {
        internal string FReferenceTableName = "";
    }

    public partial class TFieldDef
    {
        public TFieldDef(TFieldDefs Owner, string Name, TFieldType DataType, int Size, bool Required, int FieldNo) : base(Owner)
        {
            Owner.BeginUpdate();
            try
            {
                this.Name = Name;
                this.DataType = DataType;
                this.Size = Size;
                this.Required = Required;
                FFieldNo = FieldNo;
            }
            finally
            {
                Owner.EndUpdate();
            }
        }
    }

    public partial class TParamObject
    {
        public partial class MetaTParamObject
        {
            public static MetaTParamObject ge;
        }
    }

    public partial class TFilterExpr
    {
        internal TDataSet FDataSet;
    }

    [Flags]
    public enum TFieldKinds { fkData = 1, fkCalculated = 2, fkLookup = 4, fkInternalCalc = 8, fkAggregate = 16 }

    [Flags]
    public enum TProviderFlags { pfInUpdate = 1, pfInWhere = 2, pfInKey = 4, pfHidden = 8 }

    /// <summary>TBCDField: a binary coded decimal with Precision digits.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TBCDField : TNumericField
    {
        internal int FPrecision;

        public TBCDField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftBCD);
            FSize = 4;
        }

        public int Precision { get { return FPrecision; } set { FPrecision = value; PropertyChanged(false); } }
    }

    /// <summary>TFMTBCDField: a formatted binary coded decimal with Precision digits.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TFMTBCDField : TNumericField
    {
        internal int FPrecision;

        public TFMTBCDField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftFMTBcd);
            FSize = 8;
        }

        public int Precision { get { return FPrecision; } set { FPrecision = value; PropertyChanged(false); } }
    }

    /// <summary>TVarBytesField: bytes of varying length, at most Size; FActualSize is the length held.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TVarBytesField : TField
    {
        internal int FActualSize;

        public TVarBytesField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftVarBytes);
            FSize = 16;
        }

        protected internal override int GetDataSize() { return Size + 2; }
    }
}
