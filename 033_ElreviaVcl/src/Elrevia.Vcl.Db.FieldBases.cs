using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using Elrevia.Delphi;
using Elrevia.Vcl.Units;
using DelphiSystem = Elrevia.Delphi.Units.System;

namespace Elrevia.Vcl
{
    /// <summary>TNumericField: numbers shown and edited through display and edit formats, right aligned.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TNumericField : TField
    {
        internal string FEditFormat = "";

        public TNumericField(Component AOwner) : base(AOwner)
        {
        }

        internal void SetDisplayFormat(string Value)
        {
            if (DelphiSystem.WStrCmp(FDisplayFormat, Value) != 0)
            {
                FDisplayFormat = Value ?? "";
                PropertyChanged(false);
            }
        }

        internal void SetEditFormat(string Value)
        {
            if (DelphiSystem.WStrCmp(FEditFormat, Value) != 0)
            {
                FEditFormat = Value ?? "";
                PropertyChanged(false);
            }
        }

        public string DisplayFormat { get { return FDisplayFormat; } set { SetDisplayFormat(value); } }

        public string EditFormat { get { return FEditFormat; } set { SetEditFormat(value); } }

        /// <summary>Digits, signs and the exponent mark; the decimal separator where the subclass allows one.</summary>
        public override bool IsValidChar(char InputChar)
        {
            return char.IsDigit(InputChar) || InputChar == '+' || InputChar == '-' || InputChar == 'e' || InputChar == 'E';
        }

        public class MetaTNumericField : TField.MetaTField
        {
            protected static readonly new TNumericField.MetaTNumericField Instance;

            public MetaTNumericField()
            {
                FInstanceTypeHandle = typeof(TNumericField).TypeHandle;
                FClassParent = TField.MetaTField.Instance;
            }

            static MetaTNumericField()
            {
                Instance = new TNumericField.MetaTNumericField();
            }
        }

        public class bl : TField.ad
        {
            public static bl go;

            public bl()
            {
                FInstanceTypeHandle = typeof(TNumericField).TypeHandle;
                FClassParent = TField.ad.fh;
            }

            static bl()
            {
                go = new bl();
            }
        }
    }

    /// <summary>TStringField: text of at most Size characters.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TStringField : TField
    {
        internal bool FFixedChar;

        public TStringField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftString);
            FSize = 20;
            FTransliterate = true;
        }

        public bool FixedChar { get { return FFixedChar; } set { FFixedChar = value; PropertyChanged(false); } }

        internal bool GetValue(ref string Value)
        {
            if (IsManaged)
            {
                object Data;
                if (!GetData(out Data, true))
                    return false;
                Value = Convert.ToString(Data);
            }
            else
            {
                IntPtr Buffer = Marshal.AllocHGlobal(Size + 1);
                try
                {
                    if (!GetData(Buffer, true))
                        return false;
                    Value = Marshal.PtrToStringAnsi(Buffer) ?? "";
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            if (FFixedChar)
                Value = Value.TrimEnd(' ');
            return true;
        }

        protected internal override string GetAsString()
        {
            string Result = "";
            if (!GetValue(ref Result))
                Result = "";
            return Result;
        }

        /// <summary>Text longer than Size is cut to Size characters.</summary>
        protected internal override void SetAsString(string Value)
        {
            Value = Value ?? "";
            if (Size > 0 && Value.Length > Size)
                Value = Value.Substring(0, Size);
            if (IsManaged)
                SetData(Value, true);
            else
            {
                byte[] Bytes = Encoding.Default.GetBytes(Value + "\0");
                IntPtr Buffer = Marshal.AllocHGlobal(Bytes.Length);
                try
                {
                    Marshal.Copy(Bytes, 0, Buffer, Bytes.Length);
                    SetData(Buffer, true);
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }

        protected internal override bool GetAsBoolean()
        {
            string S = GetAsString();
            return S.Length > 0 && "TtYy".IndexOf(S[0]) >= 0;
        }

        protected internal override void SetAsBoolean(bool Value)
        {
            SetAsString(Value ? "T" : "F");
        }

        protected internal override TDateTime GetAsDateTime() { return SysUtils.StrToDateTime(GetAsString()); }
        protected internal override void SetAsDateTime(TDateTime Value) { SetAsString(Value.ToString()); }

        protected internal override double GetAsFloat()
        {
            double Result;
            if (!SysUtils.TryStrToFloat(GetAsString(), out Result))
                Db.DatabaseErrorFmt(DBConsts.SInvalidFloatValue, new object[] { GetAsString(), DisplayName }, null);
            return Result;
        }

        protected internal override void SetAsFloat(double Value) { SetAsString(SysUtils.FloatToStr(Value)); }

        protected internal override int GetAsInteger()
        {
            int Result;
            if (!SysUtils.TryStrToInt(GetAsString(), out Result))
                Db.DatabaseErrorFmt(DBConsts.SInvalidIntegerValue, new object[] { GetAsString(), DisplayName }, null);
            return Result;
        }

        protected internal override void SetAsInteger(int Value) { SetAsString(SysUtils.IntToStr(Value)); }
        protected internal override long GetAsLargeInt() { return GetAsInteger(); }
        protected internal override void SetAsLargeInt(long Value) { SetAsString(SysUtils.IntToStr(Value)); }

        protected internal override object GetAsVariant()
        {
            string Result = "";
            if (GetValue(ref Result))
                return Result;
            return Variants.Null();
        }

        protected internal override void SetVarValue(object Value) { SetAsString(Variants.VarToStr(Value)); }

        protected internal override int GetDataSize() { return Size + 1; }
        protected internal override int GetDefaultWidth() { return Size; }

        public string Value { get { return GetAsString(); } set { SetAsString(value); } }

        public class ap : TField.ad
        {
            public static ap ft;

            public ap()
            {
                FInstanceTypeHandle = typeof(TStringField).TypeHandle;
                FClassParent = TField.ad.fh;
            }

            static ap()
            {
                ft = new ap();
            }

            protected internal override void CheckTypeSize(int Value)
            {
                if (Value < 0)
                    Db.DatabaseError(DBConsts.SInvalidFieldSize, null);
            }

            public override object __n44d8890f883820620ec58307(Component AOwner)
            {
                return new TStringField(AOwner);
            }
        }
    }

    /// <summary>TBlobField: a value of any length, read and written through the data set's blob stream.</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TBlobField : TField
    {
        public TBlobField(Component AOwner) : base(AOwner)
        {
            SetDataType(TFieldType.ftBlob);
        }

        internal byte[] GetAsBytes()
        {
            TStream Stream = DataSet.CreateBlobStream(this, TBlobStreamMode.bmRead);
            try
            {
                byte[] Result = new byte[Stream.Size];
                Stream.ReadBuffer(Result, Result.Length);
                return Result;
            }
            finally
            {
                Stream.Free();
            }
        }

        internal void SetAsBytes(byte[] Value)
        {
            TStream Stream = DataSet.CreateBlobStream(this, TBlobStreamMode.bmWrite);
            try
            {
                Stream.WriteBuffer(Value, Value.Length);
            }
            finally
            {
                Stream.Free();
            }
        }

        protected internal override string GetAsString() { return Encoding.Default.GetString(GetAsBytes()); }
        protected internal override void SetAsString(string Value) { SetAsBytes(Encoding.Default.GetBytes(Value ?? "")); }

        protected internal override object GetAsVariant()
        {
            if (IsNull)
                return Variants.Null();
            return GetAsBytes();
        }

        protected internal override void SetVarValue(object Value)
        {
            byte[] Bytes = Value as byte[];
            if (Bytes != null)
                SetAsBytes(Bytes);
            else
                SetAsString(Variants.VarToStr(Value));
        }

        internal override void SaveToStrings(TStrings Strings)
        {
            TStream Stream = DataSet.CreateBlobStream(this, TBlobStreamMode.bmRead);
            try
            {
                Strings.LoadFromStream(Stream);
            }
            finally
            {
                Stream.Free();
            }
        }

        public class bp : TField.ad
        {
            public static bp gs;

            public bp()
            {
                FInstanceTypeHandle = typeof(TBlobField).TypeHandle;
                FClassParent = TField.ad.fh;
            }

            static bp()
            {
                gs = new bp();
            }

            protected internal override void CheckTypeSize(int Value)
            {
                if (Value < 0)
                    Db.DatabaseError(DBConsts.SInvalidFieldSize, null);
            }

            protected internal override bool IsBlob() { return true; }

            public override object __n44d8890f883820620ec58307(Component AOwner)
            {
                return new TBlobField(AOwner);
            }
        }
    }

    /// <summary>TObjectField: a field made of child fields (ADT, array, nested data set).</summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TObjectField : TField
    {
        internal TFields FOwnedFields;
        internal TFields FFields;
        internal int FTotalSize;
        internal bool FUnNamed;

        public TObjectField(Component AOwner) : base(AOwner)
        {
            FOwnedFields = new TFields(null);
            FOwnedFields.FParentField = this;
            FFields = FOwnedFields;
        }

        protected internal virtual TFields GetFields() { return FFields; }

        public TFields Fields { get { return GetFields(); } }

        internal void SetUnNamed(bool Value) { FUnNamed = Value; }

        public bool UnNamed { get { return FUnNamed; } }

        protected internal override object GetAsVariant()
        {
            object[] Result = new object[FFields.Count];
            for (int I = 0; I < FFields.Count; I++)
                Result[I] = FFields[I].Value;
            return Result;
        }

        protected internal override void SetVarValue(object Value)
        {
            object[] Values = Value as object[];
            if (Values == null)
                AccessError("Variant");
            for (int I = 0; I < FFields.Count && I < Values.Length; I++)
                FFields[I].Value = Values[I];
        }

        public class al : TField.ad
        {
            public static al fp;

            public al()
            {
                FInstanceTypeHandle = typeof(TObjectField).TypeHandle;
                FClassParent = TField.ad.fh;
            }

            static al()
            {
                fp = new al();
            }
        }
    }
}
