/*
 * Reads and writes typed values for integer, 16-bit word, boolean, floating, currency, date and
 * date-time dataset fields. Accessors that touch storage branch on the managed mode. In managed
 * mode, values pass through GetData/SetData as boxed objects. Otherwise a short-lived unmanaged
 * buffer is allocated, read or written with Marshal, and freed in a finally block. Conversions
 * funnel into one core read and one core write per family, so range checks and formatting live in
 * one place. Each field class has a nested metaclass whose singleton Instance points at its
 * parent's metaclass and can create the field, and every static constructor forces Db's class
 * constructor to run first.
 */
namespace Elrevia.Vcl
{
    using Elrevia.Delphi;
    using Elrevia.Vcl.Units;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using DelphiSystem = Elrevia.Delphi.Units.System;

    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TIntegerField : TNumericField
    {
        /// <summary>
        /// Reports through RangeError when Value falls outside the inclusive bounds, so with Min 0
        /// and Max 100 both 0 and 100 pass and 101 is reported.
        /// </summary>
        internal void CheckRange(int Value, int Min, int Max)
        {
            if ((Value < Min) || (Value > Max))
                RangeError(Value, Min, Max);
        }

        /// <summary>
        /// The new bound is validated against the type's own range FMinRange..FMaxRange before it
        /// is stored.
        /// </summary>
        internal void SetMaxValue(int Value)
        {
            CheckRange(Value, FMinRange, FMaxRange);
            FMaxValue = Value;
        }

        /// <summary>
        /// Validated the same way as SetMaxValue, against FMinRange..FMaxRange.
        /// </summary>
        internal void SetMinValue(int Value)
        {
            CheckRange(Value, FMinRange, FMaxRange);
            FMinValue = Value;
        }

        /// <summary>
        /// Widens the int from GetAsInteger, so an empty field reads as 0.0 rather than as a null.
        /// </summary>
        protected internal override double GetAsFloat()
        {
            return GetAsInteger();
        }

        /// <summary>
        /// GetValue leaves Result untouched when there is no data, and the reset makes a null field
        /// read as 0. A null therefore looks like a stored zero here; GetAsVariant and GetAsString
        /// keep the difference.
        /// </summary>
        protected internal override int GetAsInteger()
        {
            int Result = default(int);
            if (!GetValue(ref Result))
                Result = 0;
            return Result;
        }

        /// <summary>
        /// Widens GetAsInteger, so a null field reads as 0 here too.
        /// </summary>
        protected internal override long GetAsLargeInt()
        {
            return GetAsInteger();
        }

        /// <summary>
        /// An empty field gives "" rather than "0", unlike GetAsInteger.
        /// </summary>
        protected internal override string GetAsString()
        {
            string Result = "";
            int Foo = default(int);
            if (GetValue(ref Foo))
                Result = SysUtils.IntToStr(Foo);
            else
                Result = "";
            return Result;
        }

        /// <summary>
        /// Returns the boxed int when data is present and Variants.Null() otherwise, so callers can
        /// tell a null field from a stored 0.
        /// </summary>
        [return:Variant]
        protected internal override object GetAsVariant()
        {
            object Result = null;
            int Foo = default(int);
            if (GetValue(ref Foo))
                Result = Foo;
            else
                Result = Variants.Null();
            return Result;
        }

        /// <summary>
        /// Four bytes match the Int32 that the unmanaged paths of GetValue and SetAsInteger read
        /// and write.
        /// </summary>
        protected internal override int GetDataSize()
        {
            return 4;
        }

        /// <summary>
        /// FDisplayFormat is used for display text, and also for edit text when FEditFormat is
        /// empty; otherwise FEditFormat applies. An empty chosen pattern falls back to IntToStr.
        /// Any other pattern goes through FormatFloat, so "0.00" renders 7 as "7.00". A missing
        /// value gives "".
        /// </summary>
        protected internal override void GetText(ref string Text, bool DisplayText)
        {
            int Value = default(int);
            if (GetValue(ref Value))
            {
                string FormatStr = null;
                if (DisplayText || DelphiSystem.WStrCmp(FEditFormat, "") == 0)
                    FormatStr = FDisplayFormat;
                else
                    FormatStr = FEditFormat;
                if (DelphiSystem.WStrCmp(FormatStr, "") == 0)
                    Text = SysUtils.IntToStr(Value);
                else
                    Text = SysUtils.FormatFloat(FormatStr, Value);
            }
            else
                Text = "";
        }

        /// <summary>
        /// Core read behind every getter in this class, overridden by TWordField. It returns false
        /// when GetData has no value and leaves Value as passed in. Managed datasets hand back an
        /// object that Convert.ToInt32 turns into the int. Otherwise a 4-byte unmanaged buffer
        /// receives the raw value.
        /// </summary>
        protected internal virtual bool GetValue(ref int Value)
        {
            bool Result = false;
            IntPtr Buffer = IntPtr.Zero;
            if (IsManaged)
            {
                object Value_ = null;
                Result = GetData(out Value_, true);
                if (Result)
                    Value = Convert.ToInt32(Value_);
            }
            else
            {
                // Each call allocates its own 4-byte buffer, and the finally block releases it
                // even when GetData throws.
                Buffer = Marshal.AllocHGlobal(sizeof(Int32));
                try
                {
                    Result = GetData(Buffer, true);
                    if (Result)
                        Value = Marshal.ReadInt32(Buffer);
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }

        protected internal override void SetAsFloat(double Value)
        {
            // Math.Round uses banker's rounding by default, so 2.5 stores 2 and 3.5 stores 4. A
            // value outside the long range throws OverflowException from the checked conversion;
            // SetAsLargeInt then range-checks the long, so it is never wrapped.
            SetAsLargeInt(checked((long) System.Math.Round(Value)));
        }

        /// <summary>
        /// A user range applies as soon as either MinValue or MaxValue is non-zero; when both are
        /// 0, the type's FMinRange..FMaxRange is used. For example, MinValue 0 with MaxValue 100
        /// reports 150, while MinValue 0 with MaxValue 0 only enforces the type range.
        /// </summary>
        protected internal override void SetAsInteger(int Value)
        {
            if ((FMinValue != 0) || (FMaxValue != 0))
                CheckRange(Value, FMinValue, FMaxValue);
            else
                CheckRange(Value, FMinRange, FMaxRange);
            // Storage follows the dataset's mode: a managed dataset receives the boxed int, and
            // any other gets a 4-byte buffer written with WriteInt32.
            if (DataSet.IsManaged)
            {
                SetData(Value, true);
            }
            else
            {
                IntPtr Buffer = Marshal.AllocHGlobal(4);
                try
                {
                    Marshal.WriteInt32(Buffer, Value);
                    SetData(Buffer, true);
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }

        protected internal override void SetAsLargeInt(long Value)
        {
            // A long outside the int range is rejected before the cast, which keeps the low 32 bits.
            if ((Value < int.MinValue) || (Value > int.MaxValue))
                RangeError(Value, int.MinValue, int.MaxValue);
            SetAsInteger((int) Value);
        }

        /// <summary>
        /// An empty string clears the field to null instead of storing 0. Any other text must parse
        /// with TryStrToInt. A failure is reported through DatabaseErrorFmt with the text and
        /// DisplayName, and a parsed value still goes through SetAsInteger's range check.
        /// </summary>
        protected internal override void SetAsString([In] string Value)
        {
            if (DelphiSystem.WStrCmp(Value, "") == 0)
                Clear();
            else
            {
                int Temp = 0;
                if (!SysUtils.TryStrToInt(Value, out Temp))
                    Db.DatabaseErrorFmt(DelphiSystem.LoadResString(typeof(DBConsts), "Elrevia.Vcl.DBConsts:SInvalidIntegerValue"), new object[] { Value, DisplayName }, null);
                SetAsInteger(Temp);
            }
        }

        /// <summary>
        /// For a boxed double, Convert.ToInt32 rounds to the nearest even integer, so 2.5 stores 2.
        /// It throws OverflowException beyond the int range before any range check here runs.
        /// </summary>
        protected internal override void SetVarValue([In] [Variant] object Value)
        {
            SetAsInteger(Convert.ToInt32(Value));
        }

        /// <summary>
        /// Reads see a null field as 0, and every write goes through SetAsInteger's range
        /// selection.
        /// </summary>
        [Browsable(false)]
        public int Value
        {
            get
            {
                return GetAsInteger();
            }
            set
            {
                SetAsInteger(value);
            }
        }

        /// <summary>
        /// MaxValue 0 together with MinValue 0 means no user range, and SetAsInteger then falls
        /// back to FMinRange..FMaxRange.
        /// </summary>
        [DefaultValue(0)]
        [Browsable(true)]
        public int MaxValue
        {
            get
            {
                return FMaxValue;
            }
            set
            {
                SetMaxValue(value);
            }
        }

        /// <summary>
        /// Setting MinValue goes through SetMinValue, which checks it against the type's range.
        /// </summary>
        [DefaultValue(0)]
        [Browsable(true)]
        public int MinValue
        {
            get
            {
                return FMinValue;
            }
            set
            {
                SetMinValue(value);
            }
        }
        /// <summary>
        /// Forces Db's class constructor to run before this class is first used.
        /// </summary>
        static TIntegerField()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTIntegerField : TNumericField.MetaTNumericField
        {
            public MetaTIntegerField()
            {
                FInstanceTypeHandle = typeof(TIntegerField).TypeHandle;
                FClassParent = TNumericField.MetaTNumericField.Instance;
            }

            protected static readonly new TIntegerField.MetaTIntegerField Instance;

            /// <summary>
            /// Instance is built first, and then TIntegerField's own static constructor is forced,
            /// which in turn initializes Db.
            /// </summary>
            static MetaTIntegerField()
            {
                Instance = new TIntegerField.MetaTIntegerField();
                RuntimeHelpers.RunClassConstructor(typeof(TIntegerField).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TIntegerField(AOwner);
            }
        }

    }
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TWordField : TIntegerField
    {
        /// <summary>
        /// Two bytes: the unmanaged paths below store the value as a 16-bit word.
        /// </summary>
        protected internal override int GetDataSize()
        {
            return 2;
        }

        /// <summary>
        /// Uses the same range selection as TIntegerField.SetAsInteger; only the unmanaged write
        /// differs, storing 2 bytes instead of 4.
        /// </summary>
        protected internal override void SetAsInteger(int Value)
        {
            if ((FMinValue != 0) || (FMaxValue != 0))
                CheckRange(Value, FMinValue, FMaxValue);
            else
                CheckRange(Value, FMinRange, FMaxRange);
            if (DataSet.IsManaged)
            {
                SetData(Value, true);
            }
            else
            {
                IntPtr Buffer = Marshal.AllocHGlobal(2);
                try
                {
                    // Casting through UInt16 keeps the low 16 bits. For example, 40000 becomes the
                    // bit pattern 0x9C40, which WriteInt16 sees as -25536.
                    Marshal.WriteInt16(Buffer, (Int16)(UInt16)Value);
                    SetData(Buffer, true);
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }

        /// <summary>
        /// Overriding only the core read makes every inherited getter (GetAsInteger, GetAsString,
        /// GetText, GetAsVariant) pick up the 16-bit storage without being overridden itself.
        /// </summary>
        protected internal override bool GetValue(ref int Value)
        {
            bool Result = false;
            if (IsManaged)
            {
                object Value_ = null;
                Result = GetData(out Value_, true);
                if (Result)
                    Value = Convert.ToInt32(Value_);
            }
            else
            {
                IntPtr Buffer = Marshal.AllocHGlobal(2);
                try
                {
                    Result = GetData(Buffer, true);
                    // Reading as Int16 and then casting to UInt16 undoes the write, so 0x9C40
                    // comes back as 40000 rather than -25536, and unmanaged reads stay within
                    // 0..65535.
                    if (Result)
                        Value = (UInt16)Marshal.ReadInt16(Buffer);
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }

        static TWordField()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTWordField : TIntegerField.MetaTIntegerField
        {
            public MetaTWordField()
            {
                FInstanceTypeHandle = typeof(TWordField).TypeHandle;
                FClassParent = TIntegerField.MetaTIntegerField.Instance;
            }

            protected static readonly new TWordField.MetaTWordField Instance;

            static MetaTWordField()
            {
                Instance = new TWordField.MetaTWordField();
                RuntimeHelpers.RunClassConstructor(typeof(TWordField).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TWordField(AOwner);
            }
        }

    }
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TBooleanField : TField
    {
        /// <summary>
        /// FTextValues holds the false text at index 0 and the true text at index 1. This method
        /// reloads both from the DBConsts resources, which is the state whenever DisplayValues is
        /// empty.
        /// </summary>
        internal void LoadTextValues()
        {
            FTextValues[0] = DelphiSystem.LoadResString(typeof(DBConsts), "Elrevia.Vcl.DBConsts:STextFalse");
            FTextValues[1] = DelphiSystem.LoadResString(typeof(DBConsts), "Elrevia.Vcl.DBConsts:STextTrue");
        }

        /// <summary>
        /// DisplayValues has the form "true text;false text", and unchanged input returns without
        /// calling PropertyChanged. Pos is 1-based and 0 without a ';', so "Yes;No" gives i = 4,
        /// false text Copy(Value, 5, 255) = "No" and true text Copy(Value, 1, 3) = "Yes". Without a
        /// separator, i becomes 256: the string up to 255 characters becomes the true text, and the
        /// false text is empty for such short strings.
        /// </summary>
        internal void SetDisplayValues([In] string Value)
        {
            if (DelphiSystem.WStrCmp(FDisplayValues, Value) != 0)
            {
                FDisplayValues = Value;
                if (DelphiSystem.WStrCmp(Value, "") == 0)
                    LoadTextValues();
                else
                {
                    int i = DelphiSystem.Pos(";", Value);
                    if (i == 0)
                        i = 256;
                    FTextValues[0] = DelphiSystem.Copy(Value, i + 1, 255);
                    FTextValues[1] = DelphiSystem.Copy(Value, 1, i - 1);
                }
                PropertyChanged(true);
            }
        }

        /// <summary>
        /// In the unmanaged 2-byte form any non-zero value reads as true, and when GetData reports
        /// no value the result is false.
        /// </summary>
        protected internal override bool GetAsBoolean()
        {
            bool Result = false;
            IntPtr Temp = IntPtr.Zero;

            if (IsManaged)
            {
                object Value = null;
                GetData(out Value, true);
                Result = Convert.ToBoolean(Value);
            }
            else
            {
                Temp = Marshal.AllocHGlobal(2);
                try
                {
                    if (GetData(Temp, true))
                        Result = (Marshal.ReadInt16(Temp) != 0);
                    else
                        Result = false;
                }
                finally
                {
                    Marshal.FreeHGlobal(Temp);
                }
            }
            return Result;
        }

        /// <summary>
        /// Unmanaged storage is rendered through FTextValues, so DisplayValues controls the text. A
        /// boxed bool from a managed dataset goes through Convert.ToString instead, giving "True"
        /// or "False".
        /// </summary>
        protected internal override string GetAsString()
        {
            string Result = "";
            IntPtr Buffer = IntPtr.Zero;
            object Value = null;

            if (IsManaged)
            {
                GetData(out Value, true);
                Result = Convert.ToString(Value);
            }
            else
            {
                Buffer = Marshal.AllocHGlobal(2);
                try
                {
                    if (GetData(Buffer, true))
                        Result = FTextValues[Marshal.ReadInt16(Buffer) != 0 ? 1 : 0];
                    else
                        Result = "";
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }

        /// <summary>
        /// On the unmanaged path a missing value gives a null variant and anything else a boxed
        /// bool; the managed path returns whatever GetData produced.
        /// </summary>
        [return:Variant]
        protected internal override object GetAsVariant()
        {
            object Result = null;
            IntPtr Buffer = IntPtr.Zero;
            if (IsManaged)
                GetData(out Result, true);
            else
            {
                Buffer = Marshal.AllocHGlobal(2);
                try
                {
                    if (GetData(Buffer, true))
                        Result = Marshal.ReadInt16(Buffer) != 0;
                    else
                        Result = Variants.Null();
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }

        protected internal override int GetDataSize()
        {
            return 2;
        }

        /// <summary>
        /// Returns the length of the longer of the two texts, counting a null text as 0; on a tie
        /// the true text is measured. With "Yes;No" the result is 3.
        /// </summary>
        protected internal override int GetDefaultWidth()
        {
            int Result = 0;
            string FalseText = FTextValues[0];
            string TrueText = FTextValues[1];
            if (((FalseText != null) ? FalseText.Length : 0) > ((TrueText != null) ? TrueText.Length : 0))
            {
                string LongerText = FTextValues[0];
                Result = ((LongerText != null) ? LongerText.Length : 0);
            }
            else
            {
                string LongerText = FTextValues[1];
                Result = ((LongerText != null) ? LongerText.Length : 0);
            }
            return Result;
        }

        /// <summary>
        /// true is written as 1 and false as 0, matching the non-zero test in the getters.
        /// </summary>
        protected internal override void SetAsBoolean(bool Value)
        {
            if (DataSet.IsManaged)
            {
                SetData(Value, true);
            }
            else
            {
                IntPtr Buffer = Marshal.AllocHGlobal(2);
                try
                {
                    if (Value)
                        Marshal.WriteInt16(Buffer, 1);
                    else
                        Marshal.WriteInt16(Buffer, 0);
                    SetData(Buffer, true);
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }

        /// <summary>
        /// Input matches a text when it is a case-insensitive prefix of it, so with "Yes;No", "y"
        /// and "YE" store true and "n" stores false. The false text is tested first, so input that
        /// prefixes both texts stores false. Empty input stores false if the false text is empty,
        /// else true if the true text is empty, and otherwise clears the field to null. Any other
        /// input is reported through DatabaseErrorFmt.
        /// </summary>
        protected internal override void SetAsString([In] string Value)
        {
            int l = ((Value != null) ? Value.Length : 0);
            if (l == 0)
            {
                string FalseText = FTextValues[0];
                if (((FalseText != null) ? FalseText.Length : 0) == 0)
                    SetAsBoolean(false);
                else
                {
                    string TrueText = FTextValues[1];
                    if (((TrueText != null) ? TrueText.Length : 0) == 0)
                        SetAsBoolean(true);
                    else
                        Clear();
                }
            }
            else if (SysUtils.SameText(Value, DelphiSystem.Copy(FTextValues[0], 1, l)))
                SetAsBoolean(false);
            else if (SysUtils.SameText(Value, DelphiSystem.Copy(FTextValues[1], 1, l)))
                SetAsBoolean(true);
            else
                Db.DatabaseErrorFmt(DelphiSystem.LoadResString(typeof(DBConsts), "Elrevia.Vcl.DBConsts:SInvalidBoolValue"), new object[] { Value, DisplayName }, null);
        }

        /// <summary>
        /// Convert.ToBoolean accepts a boxed bool, a number (non-zero is true) or the strings
        /// "True" and "False", not the DisplayValues texts.
        /// </summary>
        protected internal override void SetVarValue([In] [Variant] object Value)
        {
            SetAsBoolean(Convert.ToBoolean(Value));
        }

        public TBooleanField(Component AOwner)
            : base(AOwner)
        {
            // The array must exist before LoadTextValues fills both slots.
            FTextValues = new string[2];
            SetDataType(TFieldType.ftBoolean);
            LoadTextValues();
        }

        [Browsable(false)]
        public bool Value
        {
            get
            {
                return GetAsBoolean();
            }
            set
            {
                SetAsBoolean(value);
            }
        }

        [Browsable(true)]
        public string DisplayValues
        {
            get
            {
                return FDisplayValues;
            }
            [param:In]
            set
            {
                SetDisplayValues(value);
            }
        }
        static TBooleanField()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }


        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTBooleanField : TField.MetaTField
        {
            public MetaTBooleanField()
            {
                FInstanceTypeHandle = typeof(TBooleanField).TypeHandle;
                FClassParent = TField.MetaTField.Instance;
            }

            protected static readonly new TBooleanField.MetaTBooleanField Instance;

            static MetaTBooleanField()
            {
                Instance = new TBooleanField.MetaTBooleanField();
                RuntimeHelpers.RunClassConstructor(typeof(TBooleanField).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TBooleanField(AOwner);
            }
        }

    }
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TFloatField : TNumericField
    {
        /// <summary>
        /// PropertyChanged fires only on an actual change. FCurrency is later passed to
        /// Db.FormatFloatText when text is built.
        /// </summary>
        internal void SetCurrency(bool Value)
        {
            if (FCurrency != Value)
            {
                FCurrency = Value;
                PropertyChanged(false);
            }
        }

        /// <summary>
        /// Storing a bound also recomputes FCheckRange, so setting both bounds back to 0 turns
        /// range checking off.
        /// </summary>
        internal void SetMaxValue(double Value)
        {
            FMaxValue = (double)Value;
            UpdateCheckRange();
        }

        internal void SetMinValue(double Value)
        {
            FMinValue = (double)Value;
            UpdateCheckRange();
        }

        /// <summary>
        /// The value is clamped to 2..15 before the comparison, so 1 becomes 2 and 20 becomes 15.
        /// PropertyChanged runs only when the clamped value differs from FPrecision.
        /// </summary>
        internal void SetPrecision(int Value)
        {
            if (Value < 2)
                Value = 2;
            if (Value > 15)
                Value = 15;
            if (FPrecision != Value)
            {
                FPrecision = Value;
                PropertyChanged(false);
            }
        }

        /// <summary>
        /// Range checking is on whenever either bound is non-zero. MinValue 0 with MaxValue 100
        /// checks 0..100, while 0 and 0 checks nothing.
        /// </summary>
        internal void UpdateCheckRange()
        {
            TFloatField Self = this;
            Self.FCheckRange = ((FMinValue != (0)) || (FMaxValue != (0)));
        }

        /// <summary>
        /// The unmanaged path reads 8 bytes as one Int64 and reinterprets the bits as a double, and
        /// a missing value reads as 0.0.
        /// </summary>
        protected internal override double GetAsFloat()
        {
            double Result = default(double);
            if (IsManaged)
            {
                object Value = null;
                GetData(out Value, true);
                Result = Convert.ToDouble(Value);
            }
            else
            {
                IntPtr Buffer = Marshal.AllocHGlobal(8);
                try
                {
                    if (GetData(Buffer, true))
                        Result = System.BitConverter.Int64BitsToDouble(Marshal.ReadInt64(Buffer));
                    else
                        Result = 0.0;
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }

        /// <summary>
        /// Math.Round's default rounds to even, so 2.5 gives 2 and 3.5 gives 4. The checked cast
        /// throws OverflowException for NaN or values beyond the long range.
        /// </summary>
        protected internal override int GetAsInteger()
        {
            return (int) checked((long) System.Math.Round((double) GetAsFloat()));
        }

        /// <summary>
        /// Uses the same rounding and checked cast as GetAsInteger, without the narrowing to int.
        /// </summary>
        protected internal override long GetAsLargeInt()
        {
            return checked((long) System.Math.Round((double) GetAsFloat()));
        }

        /// <summary>
        /// Managed values go through Convert.ToString and unmanaged ones through FloatToStr. A
        /// missing unmanaged value yields "".
        /// </summary>
        protected internal override string GetAsString()
        {
            string Result = "";
            IntPtr Buffer = IntPtr.Zero;
            object Value = null;
            if (IsManaged)
            {
                GetData(out Value, true);
                Result = Convert.ToString(Value);
            }
            else
            {
                Buffer = Marshal.AllocHGlobal(8);
                try
                {
                    if (GetData(Buffer, true))
                        Result = SysUtils.FloatToStr(System.BitConverter.Int64BitsToDouble(Marshal.ReadInt64(Buffer)));
                    else
                        Result = "";
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }

        /// <summary>
        /// The null variant lets callers tell a missing value from 0.0, which GetAsFloat cannot.
        /// </summary>
        [return:Variant]
        protected internal override object GetAsVariant()
        {
            object Result = null;
            IntPtr Buffer = IntPtr.Zero;
            if (IsManaged)
                GetData(out Result, true);
            else
            {
                Buffer = Marshal.AllocHGlobal(8);
                try
                {
                    if (GetData(Buffer, true))
                        Result = System.BitConverter.Int64BitsToDouble(Marshal.ReadInt64(Buffer));
                    else
                        Result = Variants.Null();
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }

        protected internal override int GetDataSize()
        {
            return 8;
        }

        /// <summary>
        /// Display text, or edit text when EditFormat is empty, uses FDisplayFormat; otherwise
        /// FEditFormat applies. The chosen pattern, FPrecision, FCurrency and DisplayText all go to
        /// Db.FormatFloatText. A missing value gives "".
        /// </summary>
        protected internal override void GetText(ref string Text, bool DisplayText)
        {
            double TestFloat = default(double);
            IntPtr Buffer = IntPtr.Zero;
            string FormatStr = null;
            object TestFloat_ = null;
            if (DisplayText || DelphiSystem.WStrCmp(EditFormat, "") == 0)
                FormatStr = FDisplayFormat;
            else
                FormatStr = FEditFormat;
            if (IsManaged)
            {
                if (GetData(out TestFloat_, true))
                {
                    TestFloat = Convert.ToDouble(TestFloat_);
                    Text = Db.FormatFloatText(TestFloat, FormatStr, FPrecision, FCurrency, DisplayText);
                }
                else
                    Text = "";
            }
            else
            {
                Buffer = Marshal.AllocHGlobal(8);
                try
                {
                    if (GetData(Buffer, true))
                    {
                        TestFloat = System.BitConverter.Int64BitsToDouble(Marshal.ReadInt64(Buffer));
                        Text = Db.FormatFloatText(TestFloat, FormatStr, FPrecision, FCurrency, DisplayText);
                    }
                    else
                        Text = "";
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }

        /// <summary>
        /// Bounds are inclusive and only enforced when FCheckRange is set. With a range of 0..100,
        /// 100.0 passes and 100.5 is reported through RangeError.
        /// </summary>
        protected internal override void SetAsFloat(double Value)
        {
            if (FCheckRange && ((Value < FMinValue) || (Value > FMaxValue)))
                RangeError((double)Value, (double)FMinValue, (double)FMaxValue);
            if (DataSet.IsManaged)
            {
                SetData(Value, true);
            }
            else
            {
                IntPtr Buffer = Marshal.AllocHGlobal(8);
                try
                {
                    // The double's bit pattern is written as one Int64, the inverse of the read in
                    // GetAsFloat.
                    Marshal.WriteInt64(Buffer, System.BitConverter.DoubleToInt64Bits(Value));
                    SetData(Buffer, true);
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }

        /// <summary>
        /// Integers go through SetAsFloat so they share its range check and storage.
        /// </summary>
        protected internal override void SetAsInteger(int Value)
        {
            SetAsFloat(Value);
        }

        /// <summary>
        /// The long becomes a double, which loses precision above 2^53 in magnitude, and then
        /// passes through SetAsFloat's range check.
        /// </summary>
        protected internal override void SetAsLargeInt(long Value)
        {
            double Temp = 0.0;
            if (!double.IsInfinity(Temp = Value))
            	SetAsFloat(Temp);
            else
            	throw new OverflowException();
        }

        /// <summary>
        /// Empty text clears the field to null. Any other text must parse with TryStrToFloat, with
        /// a failure reported through DatabaseErrorFmt, and a parsed value goes through
        /// SetAsFloat's range check.
        /// </summary>
        protected internal override void SetAsString([In] string Value)
        {
            if (DelphiSystem.WStrCmp(Value, "") == 0)
                Clear();
            else
            {
                double Temp = 0;
                if (!SysUtils.TryStrToFloat(Value, out Temp))
                    Db.DatabaseErrorFmt(DelphiSystem.LoadResString(typeof(DBConsts), "Elrevia.Vcl.DBConsts:SInvalidFloatValue"), new object[] { Value, DisplayName }, null);
                SetAsFloat(Temp);
            }
        }

        protected internal override void SetVarValue([In] [Variant] object Value)
        {
            SetAsFloat(Convert.ToDouble(Value));
        }

        /// <summary>
        /// Adds the current DecimalSeparator to the characters the base class accepts, so
        /// fractional numbers can be typed.
        /// </summary>
        public override bool IsValidChar(char InputChar)
        {
            bool Result = base.IsValidChar(InputChar);
            if (!Result)
                Result = DelphiSystem.WStrCmp(char.ToString(InputChar), SysUtils.DecimalSeparator) == 0;
            return Result;
        }

        [Browsable(false)]
        public double Value
        {
            get
            {
                return GetAsFloat();
            }
            set
            {
                SetAsFloat(value);
            }
        }

		/// <summary>
		/// Stored in FCurrency through SetCurrency and passed to Db.FormatFloatText whenever text
		/// is built.
		/// </summary>
		[DefaultValue((short)0)]
        [Browsable(true)]
        public bool currency
        {
            get
            {
                return FCurrency;
            }
            set
            {
                SetCurrency(value);
            }
        }

        /// <summary>
        /// Both bound setters recompute FCheckRange, so MaxValue affects checking only while it or
        /// MinValue is non-zero.
        /// </summary>
        [Browsable(true)]
        public double MaxValue
        {
            get
            {
                return FMaxValue;
            }
            set
            {
                SetMaxValue(value);
            }
        }

        [Browsable(true)]
        public double MinValue
        {
            get
            {
                return FMinValue;
            }
            set
            {
                SetMinValue(value);
            }
        }

        /// <summary>
        /// The setter clamps to 2..15 through SetPrecision.
        /// </summary>
        [DefaultValue(15)]
        [Browsable(true)]
        public int Precision
        {
            get
            {
                return FPrecision;
            }
            set
            {
                SetPrecision(value);
            }
        }
		
        static TFloatField()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTFloatField : TNumericField.MetaTNumericField
        {
            public MetaTFloatField()
            {
                FInstanceTypeHandle = typeof(TFloatField).TypeHandle;
                FClassParent = TNumericField.MetaTNumericField.Instance;
            }

            protected static readonly new TFloatField.MetaTFloatField Instance;

            static MetaTFloatField()
            {
                Instance = new TFloatField.MetaTFloatField();
                RuntimeHelpers.RunClassConstructor(typeof(TFloatField).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TFloatField(AOwner);
            }
        }

    }
    /// <summary>
    /// A TFloatField typed ftCurrency whose currency flag starts out true; storage, range checks
    /// and conversions are all inherited.
    /// </summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TCurrencyField : TFloatField
    {
        /// <summary>
        /// FCurrency is set directly rather than through SetCurrency, so construction does not call
        /// PropertyChanged.
        /// </summary>
        public TCurrencyField(Component AOwner)
            : base(AOwner)
        {
            SetDataType(TFieldType.ftCurrency);
            FCurrency = true;
        }

        /// <summary>
        /// Redeclared with new so it can carry its own DefaultValue attribute for the designer; get
        /// and set forward to TFloatField's property.
        /// </summary>
        [Browsable(true)]
        [DefaultValue((short)(-1))]
        public new bool currency
        {
            get
            {
                return base.currency;
            }
            set
            {
                base.currency = value;
            }
        }
        static TCurrencyField()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTCurrencyField : TFloatField.MetaTFloatField
        {
            public MetaTCurrencyField()
            {
                FInstanceTypeHandle = typeof(TCurrencyField).TypeHandle;
                FClassParent = TFloatField.MetaTFloatField.Instance;
            }

            protected static new readonly TCurrencyField.MetaTCurrencyField Instance;

            static MetaTCurrencyField()
            {
                Instance = new TCurrencyField.MetaTCurrencyField();
                RuntimeHelpers.RunClassConstructor(typeof(TCurrencyField).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TCurrencyField(AOwner);
            }
        }
    }
    /// <summary>
    /// A date-time field typed ftDate, so GetText defaults to ShortDateFormat and SetAsString
    /// parses with StrToDate. Reads and writes go through TDateTimeField's methods.
    /// </summary>
    [TUnitName("Elrevia.Vcl.Db")]
    public class TDateField : TDateTimeField
    {
        /// <summary>
        /// Through GetDefaultWidth this size gives (4 &lt;&lt; 1) + 2 = 10 characters.
        /// </summary>
        protected internal override int GetDataSize()
        {
            return 4;
        }

        public TDateField(Component AOwner)
            : base(AOwner)
        {
            SetDataType(TFieldType.ftDate);
        }

        static TDateField()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTDateField : TDateTimeField.MetaTDateTimeField
        {
            public MetaTDateField()
            {
                FInstanceTypeHandle = typeof(TDateField).TypeHandle;
                FClassParent = TDateTimeField.MetaTDateTimeField.Instance;
            }

            protected static readonly new TDateField.MetaTDateField Instance;

            static MetaTDateField()
            {
                Instance = new TDateField.MetaTDateField();
                RuntimeHelpers.RunClassConstructor(typeof(TDateField).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TDateField(AOwner);
            }
        }

    }

    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TDateTimeField : TField
    {
        /// <summary>
        /// Core read behind every getter in this class. Managed data is converted with
        /// VarToDateTime. Otherwise an Int64 is read from a sizeof(TDateTime) buffer and
        /// reinterpreted as a double. The method returns false and leaves Value unchanged when
        /// GetData has no value.
        /// </summary>
        internal unsafe bool GetValue(ref TDateTime Value)
        {
            bool Result = false;
            IntPtr Buffer = IntPtr.Zero;
            if (IsManaged)
            {
                object Value_ = null;
                Result = GetData(out Value_, true);
                if (Result)
                    Value = Variants.VarToDateTime(Value_);
            }
            else
            {
                Buffer = Marshal.AllocHGlobal(sizeof(TDateTime));
                try
                {
                    Result = GetData(Buffer, false);
                    if (Result)
                        Value = (TDateTime) System.BitConverter.Int64BitsToDouble(Marshal.ReadInt64(Buffer));
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }

        /// <summary>
        /// PropertyChanged runs only when the format actually changes.
        /// </summary>
        internal void SetDisplayFormat([In] string Value)
        {
            if (DelphiSystem.WStrCmp(FDisplayFormat, Value) != 0)
            {
                FDisplayFormat = Value;
                PropertyChanged(false);
            }
        }

        /// <summary>
        /// Copies exactly 8 bytes from Source to Dest, the width that SetAsDateTime writes.
        /// </summary>
        protected internal override void CopyData(IntPtr Source, IntPtr Dest)
        {
            Marshal.WriteInt64(Dest, Marshal.ReadInt64(Source));
        }

        /// <summary>
        /// A missing value becomes TDateTime 0 instead of an error, so it cannot be told apart from
        /// a stored zero here.
        /// </summary>
        protected internal override TDateTime GetAsDateTime()
        {
            TDateTime Result = default(TDateTime);
            if (!GetValue(ref Result))
                Result = (TDateTime) 0;
            return Result;
        }

        protected internal override double GetAsFloat()
        {
            return (double) GetAsDateTime();
        }

        /// <summary>
        /// GetText is called in edit mode, so DisplayFormat never applies and the result follows
        /// the data-type defaults.
        /// </summary>
        protected internal override string GetAsString()
        {
            string Result = "";
            GetText(ref Result, false);
            return Result;
        }

        /// <summary>
        /// Returns a null variant for a missing value, unlike GetAsDateTime.
        /// </summary>
        [return:Variant]
        protected internal override object GetAsVariant()
        {
            object Result = null;
            TDateTime Value = default(TDateTime);
            if (GetValue(ref Value))
                Result = Value;
            else
                Result = Variants.Null();
            return Result;
        }

        protected internal override unsafe int GetDataSize()
        {
            return sizeof(TDateTime);
        }

        /// <summary>
        /// Returns twice DataSize plus 2 characters; a DataSize of 8 gives 18.
        /// </summary>
        protected internal override int GetDefaultWidth()
        {
            return (DataSize << 1) + 2;
        }

        /// <summary>
        /// DisplayFormat is used only for display text and only when it is non-empty. Otherwise
        /// ftDate uses ShortDateFormat and ftTime uses LongTimeFormat. ftDateTime uses
        /// ShortDateFormat only when the time part is zero, as at midnight, and otherwise leaves
        /// the format empty for DateTimeToString, as it does for any other data type. A missing
        /// value gives "".
        /// </summary>
        protected internal override void GetText(ref string Text, bool DisplayText)
        {
            TDateTime Value = default(TDateTime);
            string TempFormat = "";
            if (GetValue(ref Value))
            {
                if (DisplayText && (DelphiSystem.WStrCmp(FDisplayFormat, "") != 0))
                    TempFormat = FDisplayFormat;
                else
                {
                    switch (DataType)
                    {
                        case TFieldType.ftDate:
                        {
                            TempFormat = SysUtils.ShortDateFormat;
                            break;
                        }
                        case TFieldType.ftTime:
                        {
                            TempFormat = SysUtils.LongTimeFormat;
                            break;
                        }
                        case TFieldType.ftDateTime:
                        {
                            if (Value.Time() == (TDateTime) 0)
                                TempFormat = SysUtils.ShortDateFormat;
                            break;
                        }
                    }
                }
                SysUtils.DateTimeToString(ref Text, TempFormat, Value);
            }
            else
                Text = "";
        }

        /// <summary>
        /// Managed datasets get the TDateTime itself; others get its double value written as 8 raw
        /// bytes through DoubleToInt64Bits.
        /// </summary>
        protected internal override unsafe void SetAsDateTime(TDateTime Value)
        {
            if (DataSet.IsManaged)
            {
                SetData(Value, true);
            }
            else
            {
                IntPtr Buffer = Marshal.AllocHGlobal(sizeof(TDateTime));
                try
                {
                    Marshal.WriteInt64(Buffer, System.BitConverter.DoubleToInt64Bits((double)Value));
                    SetData(Buffer, false);
                }
                finally
                {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }

        /// <summary>
        /// The double is taken as a date-time number, the same form that GetAsFloat returns.
        /// </summary>
        protected internal override void SetAsFloat(double Value)
        {
            SetAsDateTime((TDateTime) Value);
        }

        /// <summary>
        /// Empty text clears the field to null. Parsing follows DataType: StrToDate for ftDate,
        /// StrToTime for ftTime and StrToDateTime for every other type, and the result is stored
        /// through SetAsDateTime.
        /// </summary>
        protected internal override void SetAsString([In] string Value)
        {
            TDateTime TempDateTime = default(TDateTime);
            if (DelphiSystem.WStrCmp(Value, "") == 0)
                Clear();
            else
            {
                switch (DataType)
                {
                    case TFieldType.ftDate:
                    {
                        TempDateTime = SysUtils.StrToDate(Value);
                        break;
                    }
                    case TFieldType.ftTime:
                    {
                        TempDateTime = SysUtils.StrToTime(Value);
                        break;
                    }
                    default:
                    {
                        TempDateTime = SysUtils.StrToDateTime(Value);
                        break;
                    }
                }
                SetAsDateTime(TempDateTime);
            }
        }

        /// <summary>
        /// VarToDateTime converts the variant before it is stored through SetAsDateTime.
        /// </summary>
        protected internal override void SetVarValue([In] [Variant] object Value)
        {
            SetAsDateTime(Variants.VarToDateTime(Value));
        }

        public TDateTimeField(Component AOwner)
            : base(AOwner)
        {
            SetDataType(TFieldType.ftDateTime);
        }

        [Browsable(false)]
        public TDateTime Value
        {
            get
            {
                return GetAsDateTime();
            }
            set
            {
                SetAsDateTime(value);
            }
        }

        [Browsable(true)]
        public string DisplayFormat
        {
            get
            {
                return FDisplayFormat;
            }
            [param:In]
            set
            {
                SetDisplayFormat(value);
            }
        }

		/// <summary>
		/// Redeclared with new so the getter and setter carry the TEditMask attribute; both forward
		/// to the base property.
		/// </summary>
		[TEditMask]
        [Browsable(true)]
        public new string EditMask
        {
            [return:TEditMask]
            get
            {
                return base.EditMask;
            }
            [param:In]
            [param:TEditMask]
            set
            {
                base.EditMask = value;
            }
        }
        static TDateTimeField()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }

        /// <summary>
        /// Chains to TField's metaclass, and TDateField's metaclass chains to this one.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTDateTimeField : TField.MetaTField
        {
            public MetaTDateTimeField()
            {
                FInstanceTypeHandle = typeof(TDateTimeField).TypeHandle;
                FClassParent = TField.MetaTField.Instance;
            }

            protected static readonly new TDateTimeField.MetaTDateTimeField Instance;

            static MetaTDateTimeField()
            {
                Instance = new TDateTimeField.MetaTDateTimeField();
                RuntimeHelpers.RunClassConstructor(typeof(TDateTimeField).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TDateTimeField(AOwner);
            }
        }

    }
}
