using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Elrevia.Delphi;

namespace Elrevia.Vcl
{
    /// <summary>What the DBCommon unit knows of a field's origin: table and original field name.</summary>
    public struct TFieldInfo
    {
        public string DatabaseName;
        public string TableName;
        public string OriginalFieldName;
    }
}

namespace Elrevia.Vcl.Units
{
    /// <summary>The DB unit's routines and tables: errors, the default classes and the field types' sizes and names.</summary>
    public sealed class Db
    {
        public static TField.ad[] DefaultFieldClasses;
        public static int[] TypeSizes;
        public static string[] FieldTypeNames;
        public static TFieldType[] BaseFieldTypes;
        public static TFieldDefs.aj DefaultFieldDefsClass;
        public static TFieldDefList.aq DefaultFieldDefListClass;
        public static TFields.af DefaultFieldsClass;
        public static TFieldList.at DefaultFieldListClass;
        public static TCheckConstraints.ax DefaultCheckConstraintsClass;
        public static TParams.az DefaultParamsClass;
        public static TIndexDefs.bf DefaultIndexDefsClass;

        static Db()
        {
            int Count = Enum.GetValues(typeof(TFieldType)).Length;
            FieldTypeNames = new string[Count];
            BaseFieldTypes = new TFieldType[Count];
            TypeSizes = new int[Count];
            for (int I = 0; I < Count; I++)
            {
                FieldTypeNames[I] = ((TFieldType) I).ToString().Substring(2);
                BaseFieldTypes[I] = (TFieldType) I;
            }
            BaseFieldTypes[(int) TFieldType.ftFixedChar] = TFieldType.ftString;
            BaseFieldTypes[(int) TFieldType.ftWideString] = TFieldType.ftString;
            BaseFieldTypes[(int) TFieldType.ftAutoInc] = TFieldType.ftInteger;
            BaseFieldTypes[(int) TFieldType.ftMemo] = TFieldType.ftBlob;
            BaseFieldTypes[(int) TFieldType.ftGraphic] = TFieldType.ftBlob;
            BaseFieldTypes[(int) TFieldType.ftWideMemo] = TFieldType.ftBlob;
            TypeSizes[(int) TFieldType.ftString] = 20;
            TypeSizes[(int) TFieldType.ftFixedChar] = 20;
            TypeSizes[(int) TFieldType.ftWideString] = 20;
            TypeSizes[(int) TFieldType.ftBCD] = 4;
            TypeSizes[(int) TFieldType.ftBytes] = 16;
            TypeSizes[(int) TFieldType.ftVarBytes] = 16;
            TypeSizes[(int) TFieldType.ftArray] = 10;
            TypeSizes[(int) TFieldType.ftGuid] = 38;

            DefaultFieldClasses = new TField.ad[Count];
            DefaultFieldClasses[(int) TFieldType.ftString] = new TStringField.ap();
            DefaultFieldClasses[(int) TFieldType.ftFixedChar] = new TStringField.ap();
            DefaultFieldClasses[(int) TFieldType.ftInteger] = new TIntegerField.MetaTIntegerField();
            DefaultFieldClasses[(int) TFieldType.ftWord] = new TWordField.MetaTWordField();
            DefaultFieldClasses[(int) TFieldType.ftBoolean] = new TBooleanField.MetaTBooleanField();
            DefaultFieldClasses[(int) TFieldType.ftFloat] = new TFloatField.MetaTFloatField();
            DefaultFieldClasses[(int) TFieldType.ftCurrency] = new TCurrencyField.MetaTCurrencyField();
            DefaultFieldClasses[(int) TFieldType.ftDate] = new TDateField.MetaTDateField();
            DefaultFieldClasses[(int) TFieldType.ftTime] = new TTimeField.bz();
            DefaultFieldClasses[(int) TFieldType.ftDateTime] = new TDateTimeField.MetaTDateTimeField();
            DefaultFieldClasses[(int) TFieldType.ftAutoInc] = new TAutoIncField.ca();
            DefaultFieldClasses[(int) TFieldType.ftBlob] = new TBlobField.bp();
            DefaultFieldClasses[(int) TFieldType.ftMemo] = new TMemoField.cb();
            DefaultFieldClasses[(int) TFieldType.ftGraphic] = new TGraphicField.cc();
            DefaultFieldClasses[(int) TFieldType.ftLargeint] = new TLargeintField.cd();
            DefaultFieldClasses[(int) TFieldType.ftADT] = new TADTField.ce();
            DefaultFieldClasses[(int) TFieldType.ftArray] = new TArrayField.cf();
            DefaultFieldClasses[(int) TFieldType.ftReference] = new TReferenceField.cg();
            DefaultFieldClasses[(int) TFieldType.ftDataSet] = new TDataSetField.aw();
            DefaultFieldClasses[(int) TFieldType.ftGuid] = new TGuidField.ch();
            DefaultFieldClasses[(int) TFieldType.ftTimeStamp] = new TSQLTimeStampField.ci();
            DefaultFieldClasses[(int) TFieldType.ftWideMemo] = new TWideMemoField.cj();
            DefaultFieldClasses[(int) TFieldType.ftLongWord] = new TLongWordField.ck();
            DefaultFieldClasses[(int) TFieldType.ftShortint] = new TShortintField.cl();
            DefaultFieldClasses[(int) TFieldType.ftByte] = new TByteField.cm();
            DefaultFieldClasses[(int) TFieldType.ftTimeStampOffset] = new TSQLTimeStampOffsetField.cn();
            DefaultFieldClasses[(int) TFieldType.ftSingle] = new TSingleField.co();

            DefaultFieldDefsClass = new TFieldDefs.aj();
            DefaultFieldDefListClass = new TFieldDefList.aq();
            DefaultFieldsClass = new TFields.af();
            DefaultFieldListClass = new TFieldList.at();
            DefaultCheckConstraintsClass = new TCheckConstraints.ax();
            DefaultParamsClass = new TParams.az();
            DefaultIndexDefsClass = new TIndexDefs.bf();
        }

        /// <summary>Raises a database error; with a component, its name goes first.</summary>
        public static void DatabaseError(string Message, Component Component)
        {
            string Name = Component == null ? "" : TComponentHelper.GetName(Component);
            if (Name != "")
                throw new EDatabaseError(SysUtils.Format("%s: %s", new object[] { Name, Message }));
            throw new EDatabaseError(Message);
        }

        public static void DatabaseErrorFmt(string Message, object[] Args, Component Component)
        {
            DatabaseError(SysUtils.Format(Message, Args), Component);
        }

        /// <summary>Makes sure the unit is set up (the data set and data source constructors ask).</summary>
        public static void RPR()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }

        /// <summary>The next name of a ';'-separated field list from Pos (1-based); Pos moves past it.</summary>
        public static string ExtractFieldName(string Fields, ref int Pos)
        {
            int I = Pos;
            while (I <= Fields.Length && Fields[I - 1] != ';')
                I++;
            string Result = Fields.Substring(Pos - 1, I - Pos).Trim();
            if (I <= Fields.Length && Fields[I - 1] == ';')
                I++;
            Pos = I;
            return Result;
        }

        public static void StrDelete(ref string S, int Index, int Count)
        {
            Elrevia.Delphi.Units.System.__n69a0037439630d3c9fbaef53(ref S, Index, Count);
        }

        public static void StrInsert(string Source, ref string S, int Index)
        {
            S = S.Insert(Math.Max(0, Math.Min(Index - 1, S.Length)), Source);
        }

        /// <summary>A float as text: by Format if given, else by precision (as currency where Currency).</summary>
        public static string FormatFloatText(double Value, string Format, int Precision, bool Currency, bool DisplayText)
        {
            if (!string.IsNullOrEmpty(Format))
                return SysUtils.FormatFloat(Format, Value);
            if (Currency)
                return SysUtils.FloatToStrF(Value, DisplayText ? TFloatFormat.ffCurrency : TFloatFormat.ffFixed, Precision, SysUtils.CurrencyDecimals);
            return SysUtils.FloatToStrF(Value, TFloatFormat.ffGeneral, Precision, 0);
        }

        /// <summary>The unmanaged memory the data sets' bookmarks live in.</summary>
        public static TNativeBuffers NativeBuffers()
        {
            return TNativeBuffers.Instance;
        }

        public sealed class TNativeBuffers
        {
            internal static readonly TNativeBuffers Instance = new TNativeBuffers();

            public IntPtr AllocHGlobal(int Size) { return Marshal.AllocHGlobal(Size); }

            public void FreeHGlobal(IntPtr Buffer)
            {
                if (Buffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(Buffer);
            }
        }
    }

    /// <summary>The DB unit's resource strings.</summary>
    public sealed class DBConsts
    {
        public const string SCircularDataLink = "Circular datalinks are not allowed";
        public const string SDataSetClosed = "Cannot perform this operation on a closed dataset";
        public const string SDataSetEmpty = "Cannot perform this operation on an empty dataset";
        public const string SDataSetMissing = "Field '%s' has no dataset";
        public const string SDataSetOpen = "Cannot perform this operation on an open dataset";
        public const string SDataSetReadOnly = "Cannot modify a read-only dataset";
        public const string SDataSetUnidirectional = "Operation not allowed on a unidirectional dataset";
        public const string SDataSourceChange = "DataSource cannot be changed";
        public const string SDuplicateName = "Duplicate name '%s' in %s";
        public const string SExprBadConst = "Constant is not correct type %s";
        public const string SExprBadField = "Field '%s' cannot be used in a filter expression";
        public const string SExprBadNullTest = "NULL only allowed with '=' and '<>'";
        public const string SExprNoAggOnCalcs = "Field '%s' is not the correct type of calculated field to be used in an aggregate";
        public const string SExprRangeError = "Constant out of range";
        public const string SFieldAccessError = "Cannot access field '%s' as type %s";
        public const string SFieldNotFound = "Field '%s' not found";
        public const string SFieldRangeError = "%g is not a valid value for field '%s'. The allowed range is %g to %g";
        public const string SFieldRequired = "Field '%s' must have a value";
        public const string SFieldSizeMismatch = "Size mismatch for field '%s', expecting: %d actual: %d";
        public const string SFieldTypeMismatch = "Type mismatch for field '%s', expecting: %s actual: %s";
        public const string SInvalidBoolValue = "'%s' is not a valid boolean value for field '%s'";
        public const string SInvalidCalcType = "Field '%s' cannot be a calculated or lookup field";
        public const string SInvalidFieldKind = "Invalid FieldKind";
        public const string SInvalidFieldSize = "Invalid field size";
        public const string SInvalidFloatValue = "'%s' is not a valid floating point value for field '%s'";
        public const string SInvalidIntegerValue = "'%s' is not a valid integer value for field '%s'";
        public const string SInvalidVarByteArray = "Invalid variant type or value for byte array";
        public const string SNestedDataSetClass = "Nested dataset must inherit from %s";
        public const string SNotEditing = "Dataset not in edit or insert mode";
        public const string SProviderExecuteNotSupported = "Provider execute not supported";
        public const string SProviderSQLNotSupported = "SQL not supported";
        public const string SRecordNotFound = "Record not found";
        public const string STextFalse = "False";
        public const string STextTrue = "True";
        public const string SUnassignedVar = "Unassigned variant value";
        public const string SUnknownFieldType = "Field '%s' is of an unknown type";
    }

    /// <summary>The DBCommon unit's helpers of the filter expressions.</summary>
    public sealed class DBCommon
    {
        public const short BoolFalse = 0;

        /// <summary>The operator with its operands swapped, for coEQ..coLE (from coEQ on).</summary>
        public static readonly TCANOperator[] ReverseOperator = { TCANOperator.coEQ, TCANOperator.coNE, TCANOperator.coLT, TCANOperator.coGT, TCANOperator.coLE, TCANOperator.coGE };

        public static void InitializeBuffer(IntPtr Buffer, int Size, byte InitValue)
        {
            for (int I = 0; I < Size; I++)
                Marshal.WriteByte(Buffer, I, InitValue);
        }

        /// <summary>Reads an origin "table.field" (quotes allowed) into FieldInfo; false when it names no field.</summary>
        public static bool GetFieldInfo(string Origin, ref TFieldInfo FieldInfo)
        {
            if (string.IsNullOrEmpty(Origin))
                return false;
            string S = Origin.Replace("\"", "");
            int Dot = S.LastIndexOf('.');
            FieldInfo.TableName = Dot < 0 ? "" : S.Substring(0, Dot);
            FieldInfo.OriginalFieldName = Dot < 0 ? S : S.Substring(Dot + 1);
            FieldInfo.DatabaseName = "";
            return FieldInfo.OriginalFieldName != "";
        }
    }
}
