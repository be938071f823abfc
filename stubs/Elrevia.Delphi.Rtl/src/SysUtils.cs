// Stand-in for the host's Delphi runtime library, SysUtils, Variants, SqlTimSt, FMTBcd, MaskUtils and TypInfo units
// (Elrevia.Vcl.Units / Elrevia.Vcl): the routines and types 033 (Elrevia.Vcl) calls, on .NET's own formatting.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Elrevia.Delphi;

namespace Elrevia.Vcl
{
    public struct TTimeStamp
    {
        public int Time;
        public int Date;
    }

    public struct TSysLocale
    {
        public bool FarEast;
        public bool MiddleEast;
    }

    /// <summary>A SQL time stamp, field by field.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TSQLTimeStamp
    {
        public short Year;
        public ushort Month;
        public ushort Day;
        public ushort Hour;
        public ushort Minute;
        public ushort Second;
        public uint Fractions;

        public static TSQLTimeStamp Empty() { return new TSQLTimeStamp(); }

        public static explicit operator TDateTime(TSQLTimeStamp Value) { return Value.Year == 0 ? new TDateTime(0) : TDateTime.FromDateTime(Value.ToDateTime()); }
        public static explicit operator TSQLTimeStamp(TDateTime Value) { return FromDateTime(Value.ToDateTime()); }

        /// <summary>The 16 bytes of the stamp, field by field.</summary>
        public static byte[] ToBytes(TSQLTimeStamp Value)
        {
            byte[] Result = new byte[16];
            Array.Copy(BitConverter.GetBytes(Value.Year), 0, Result, 0, 2);
            Array.Copy(BitConverter.GetBytes(Value.Month), 0, Result, 2, 2);
            Array.Copy(BitConverter.GetBytes(Value.Day), 0, Result, 4, 2);
            Array.Copy(BitConverter.GetBytes(Value.Hour), 0, Result, 6, 2);
            Array.Copy(BitConverter.GetBytes(Value.Minute), 0, Result, 8, 2);
            Array.Copy(BitConverter.GetBytes(Value.Second), 0, Result, 10, 2);
            Array.Copy(BitConverter.GetBytes(Value.Fractions), 0, Result, 12, 4);
            return Result;
        }

        public string ToString(string Format)
        {
            if (Year == 0)
                return "";
            return string.IsNullOrEmpty(Format) ? ToString() : ToDateTime().ToString(Format, CultureInfo.CurrentCulture);
        }

        public static TSQLTimeStamp op_Implicit(object Value)
        {
            if (Value is TSQLTimeStamp)
                return (TSQLTimeStamp) Value;
            return FromDateTime(Convert.ToDateTime(Value, CultureInfo.CurrentCulture));
        }

        public static TSQLTimeStamp FromDateTime(DateTime Value)
        {
            TSQLTimeStamp Result = new TSQLTimeStamp();
            Result.Year = (short) Value.Year;
            Result.Month = (ushort) Value.Month;
            Result.Day = (ushort) Value.Day;
            Result.Hour = (ushort) Value.Hour;
            Result.Minute = (ushort) Value.Minute;
            Result.Second = (ushort) Value.Second;
            Result.Fractions = (uint) Value.Millisecond;
            return Result;
        }

        public DateTime ToDateTime()
        {
            if (Year == 0)
                return DateTime.MinValue;
            return new DateTime(Year, Month, Day, Hour, Minute, Second, (int) Fractions);
        }

        public static TSQLTimeStamp Parse(string Value)
        {
            return FromDateTime(DateTime.Parse(Value, CultureInfo.CurrentCulture));
        }

        public override string ToString() { return Year == 0 ? "" : ToDateTime().ToString(CultureInfo.CurrentCulture); }
    }

    /// <summary>A SQL time stamp with its offset from UTC.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TSQLTimeStampOffset
    {
        public short Year;
        public ushort Month;
        public ushort Day;
        public ushort Hour;
        public ushort Minute;
        public ushort Second;
        public uint Fractions;
        public short TimeZoneHour;
        public short TimeZoneMinute;

        public static TSQLTimeStampOffset Empty() { return new TSQLTimeStampOffset(); }

        DateTimeOffset ToDateTimeOffset() { return new DateTimeOffset(Year, Month, Day, Hour, Minute, Second, (int) Fractions, new TimeSpan(TimeZoneHour, TimeZoneMinute, 0)); }

        public static explicit operator TDateTime(TSQLTimeStampOffset Value) { return Value.Year == 0 ? new TDateTime(0) : TDateTime.FromDateTime(Value.ToDateTimeOffset().DateTime); }
        public static explicit operator TSQLTimeStampOffset(TDateTime Value) { return op_Implicit(new DateTimeOffset(Value.ToDateTime())); }

        public string ToString(string Format)
        {
            if (Year == 0)
                return "";
            return string.IsNullOrEmpty(Format) ? ToString() : ToDateTimeOffset().ToString(Format, CultureInfo.CurrentCulture);
        }

        public static TSQLTimeStampOffset op_Implicit(object Value)
        {
            if (Value is TSQLTimeStampOffset)
                return (TSQLTimeStampOffset) Value;
            DateTimeOffset D = Value is DateTimeOffset ? (DateTimeOffset) Value : DateTimeOffset.Parse(Convert.ToString(Value, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
            TSQLTimeStampOffset Result = new TSQLTimeStampOffset();
            Result.Year = (short) D.Year;
            Result.Month = (ushort) D.Month;
            Result.Day = (ushort) D.Day;
            Result.Hour = (ushort) D.Hour;
            Result.Minute = (ushort) D.Minute;
            Result.Second = (ushort) D.Second;
            Result.Fractions = (uint) D.Millisecond;
            Result.TimeZoneHour = (short) D.Offset.Hours;
            Result.TimeZoneMinute = (short) D.Offset.Minutes;
            return Result;
        }

        public static TSQLTimeStampOffset Parse(string Value) { return op_Implicit(Value); }

        public override string ToString()
        {
            if (Year == 0)
                return "";
            return ToDateTimeOffset().ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>A binary coded decimal, held as a decimal.</summary>
    public struct TBcd
    {
        decimal FValue;

        public TBcd(decimal Value) { FValue = Value; }

        /// <summary>Value with at most Precision digits, Scale of them decimals.</summary>
        public TBcd(Currency Value, int Precision, int Scale) : this((decimal) Value) { this = Normalize(Precision, (ushort) Scale); }

        public void __Initialize__() { FValue = 0m; }

        public TBcd Normalize(int Precision, ushort Scale)
        {
            return new TBcd(decimal.Round(FValue, Math.Min((int) Scale, 28), MidpointRounding.AwayFromZero));
        }

        public static explicit operator Currency(TBcd Value) { return new Currency(Value.FValue); }

        /// <summary>Brings the value to its normal form (trailing zeros of the fraction dropped).</summary>
        public void ee() { FValue = FValue / 1.0000000000000000000000000000m; }

        public static byte[] ToBytes(TBcd Value)
        {
            int[] Bits = decimal.GetBits(Value.FValue);
            byte[] Result = new byte[16];
            for (int I = 0; I < 4; I++)
                Array.Copy(BitConverter.GetBytes(Bits[I]), 0, Result, I * 4, 4);
            return Result;
        }

        public static TBcd FromBytes(byte[] Value)
        {
            int[] Bits = new int[4];
            for (int I = 0; I < 4; I++)
                Bits[I] = BitConverter.ToInt32(Value, I * 4);
            return new TBcd(new decimal(Bits));
        }

        public static TBcd op_Implicit(object Value) { return new TBcd(Convert.ToDecimal(Value, CultureInfo.CurrentCulture)); }

        public static explicit operator decimal(TBcd Value) { return Value.FValue; }
        public static explicit operator double(TBcd Value) { return (double) Value.FValue; }

        public override string ToString() { return FValue.ToString(CultureInfo.CurrentCulture); }
    }

    [Flags]
    public enum TTypeKinds { tkUnknown = 0, tkInteger = 1, tkChar = 2, tkEnumeration = 4, tkFloat = 8, tkString = 16 }

    /// <summary>Marks a string that holds an edit mask.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TEditMaskAttribute : Attribute { }
}

namespace Elrevia.Vcl.Units
{
    public sealed class SysUtils
    {
        static NumberFormatInfo Numbers { get { return CultureInfo.CurrentCulture.NumberFormat; } }
        static DateTimeFormatInfo Dates { get { return CultureInfo.CurrentCulture.DateTimeFormat; } }

        public static string DecimalSeparator { get { return Numbers.NumberDecimalSeparator; } }
        public static int CurrencyDecimals { get { return Numbers.CurrencyDecimalDigits; } }
        public static string ShortDateFormat { get { return Dates.ShortDatePattern; } }
        public static string LongTimeFormat { get { return Dates.LongTimePattern; } }
        public static TSysLocale SysLocale;

        const double MSecsPerDay = 86400000.0;
        const int DateDelta = 693594;

        public static void FreeAndNil(ref object Obj)
        {
            object Temp = Obj;
            Obj = null;
            TObjectHelper.Free(Temp);
        }

        public static void Abort()
        {
            throw new EAbort("Operation aborted");
        }

        public static string IntToStr(int Value) { return Value.ToString(CultureInfo.InvariantCulture); }
        public static string IntToStr(long Value) { return Value.ToString(CultureInfo.InvariantCulture); }

        public static bool TryStrToInt(string S, out int Value)
        {
            return int.TryParse((S ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out Value);
        }

        public static bool TryStrToFloat(string S, out float Value)
        {
            return float.TryParse((S ?? "").Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out Value);
        }

        public static bool TryStrToFloat(string S, out double Value)
        {
            return double.TryParse((S ?? "").Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out Value);
        }

        public static string FloatToStr(double Value) { return Value.ToString("G15", CultureInfo.CurrentCulture); }

        public static string FloatToStrF(double Value, TFloatFormat Format, int Precision, int Digits)
        {
            switch (Format)
            {
                case TFloatFormat.ffFixed:
                    return Value.ToString("F" + Digits, CultureInfo.CurrentCulture);
                case TFloatFormat.ffNumber:
                    return Value.ToString("N" + Digits, CultureInfo.CurrentCulture);
                case TFloatFormat.ffCurrency:
                    return Value.ToString("C" + Digits, CultureInfo.CurrentCulture);
                case TFloatFormat.ffExponent:
                    return Value.ToString("E" + Digits, CultureInfo.CurrentCulture);
                default:
                    return Value.ToString("G" + Precision, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>Formats by a Delphi float format (0, #, ., ',' and literal text; sections split by ;).</summary>
        public static string FormatFloat(string Format, double Value)
        {
            return Value.ToString(Format, CultureInfo.CurrentCulture);
        }

        /// <summary>Delphi's Format: %s, %d, %f, %g and %% take the arguments in turn.</summary>
        public static string Format(string Format, object[] Args)
        {
            StringBuilder Result = new StringBuilder();
            int Arg = 0;
            for (int I = 0; I < Format.Length; I++)
            {
                char C = Format[I];
                if (C != '%' || I + 1 >= Format.Length)
                {
                    Result.Append(C);
                    continue;
                }
                char Kind = char.ToLowerInvariant(Format[++I]);
                if (Kind == '%')
                {
                    Result.Append('%');
                    continue;
                }
                if (Arg >= Args.Length)
                    throw new EConvertError("Format '" + Format + "' invalid or incompatible with argument");
                object A = Args[Arg++];
                if (Kind == 'f')
                    Result.Append(Convert.ToDouble(A, CultureInfo.CurrentCulture).ToString("F2", CultureInfo.CurrentCulture));
                else
                    Result.Append(Convert.ToString(A, CultureInfo.CurrentCulture));
            }
            return Result.ToString();
        }

        public static bool SameText(string S1, string S2) { return string.Equals(S1 ?? "", S2 ?? "", StringComparison.OrdinalIgnoreCase); }
        public static int CompareText(string S1, string S2) { return string.Compare(S1 ?? "", S2 ?? "", StringComparison.OrdinalIgnoreCase); }
        public static int WideCompareText(string S1, string S2) { return string.Compare(S1 ?? "", S2 ?? "", StringComparison.CurrentCultureIgnoreCase); }
        public static int AnsiCompareStr(string S1, string S2) { return string.Compare(S1 ?? "", S2 ?? "", StringComparison.CurrentCulture); }
        public static string WideUpperCase(string S) { return (S ?? "").ToUpper(CultureInfo.CurrentCulture); }

        public static TTimeStamp DateTimeToTimeStamp(TDateTime DateTime)
        {
            double Value = DateTime;
            long MSecs = (long) Math.Round(Value * MSecsPerDay);
            TTimeStamp Result;
            Result.Date = DateDelta + (int) (MSecs / 86400000L);
            Result.Time = (int) Math.Abs(MSecs % 86400000L);
            return Result;
        }

        public static TDateTime TimeStampToDateTime(TTimeStamp TimeStamp)
        {
            double Days = TimeStamp.Date - DateDelta;
            double Time = TimeStamp.Time / MSecsPerDay;
            return new TDateTime(Days < 0 ? Days - Time : Days + Time);
        }

        public static long TimeStampToMSecs(TTimeStamp TimeStamp)
        {
            return TimeStamp.Date * 86400000L + TimeStamp.Time;
        }

        public static TTimeStamp MSecsToTimeStamp(long MSecs)
        {
            TTimeStamp Result;
            Result.Date = (int) (MSecs / 86400000L);
            Result.Time = (int) (MSecs % 86400000L);
            return Result;
        }

        /// <summary>Formats DateTime by a Delphi date format ("c" or empty: short date and long time).</summary>
        public static void DateTimeToString(ref string Result, string Format, TDateTime DateTime)
        {
            DateTime D = DateTime.ToDateTime();
            if (string.IsNullOrEmpty(Format) || Format == "c")
                Result = D.TimeOfDay == TimeSpan.Zero ? D.ToString(ShortDateFormat, CultureInfo.CurrentCulture) : D.ToString(ShortDateFormat + " " + LongTimeFormat, CultureInfo.CurrentCulture);
            else
                Result = D.ToString(Format.Replace("nn", "mm").Replace("hh", "HH"), CultureInfo.CurrentCulture);
        }

        public static TDateTime StrToDate(string S) { return TDateTime.FromDateTime(DateTime.Parse(S, CultureInfo.CurrentCulture).Date); }
        public static TDateTime StrToDateTime(string S) { return TDateTime.FromDateTime(DateTime.Parse(S, CultureInfo.CurrentCulture)); }
        public static TDateTime StrToTime(string S) { return new TDateTime(DateTime.Parse(S, CultureInfo.CurrentCulture).TimeOfDay.TotalDays); }

        public static Guid StringToGUID(string S) { return new Guid(S); }
        public static string GUIDToString(Guid G) { return G.ToString("B").ToUpperInvariant(); }

        /// <summary>Without an application's message box, the exception's message goes to the error output.</summary>
        public static void ShowException(object ExceptObject, IntPtr ExceptAddr)
        {
            Exception E = ExceptObject as Exception;
            Console.Error.WriteLine(E == null ? Convert.ToString(ExceptObject) : E.Message);
        }
    }

    public enum TFloatFormat { ffGeneral, ffExponent, ffFixed, ffNumber, ffCurrency }

    public class EAbort : Exception
    {
        public EAbort(string Message) : base(Message) { }
    }

    /// <summary>Variants: a Variant is an object; Null is DBNull, Unassigned is null.</summary>
    public sealed class Variants
    {
        public static object Null() { return DBNull.Value; }
        public static object Unassigned() { return null; }
        public static bool VarIsNull(object V) { return V is DBNull; }
        public static bool VarIsClear(object V) { return V == null; }
        public static string VarToStr(object V) { return V == null || V is DBNull ? "" : Convert.ToString(V, CultureInfo.CurrentCulture); }

        public static TDateTime VarToDateTime(object V)
        {
            if (V is TDateTime)
                return (TDateTime) V;
            if (V is double)
                return new TDateTime((double) V);
            return TDateTime.FromDateTime(Convert.ToDateTime(V, CultureInfo.CurrentCulture));
        }

        /// <summary>The Variant type code: 0 empty, 1 null, 2 smallint, 3 integer, 4 single, 5 double, 6 currency, 7 date, 8 string, 11 boolean, 17 byte, 19 longword, 20 int64.</summary>
        public static int VarType(object V)
        {
            if (V == null)
                return 0;
            if (V is DBNull)
                return 1;
            if (V is TDateTime || V is DateTime)
                return 7;
            if (V is Currency)
                return 6;
            switch (Type.GetTypeCode(V.GetType()))
            {
                case TypeCode.Int16: return 2;
                case TypeCode.Int32: return 3;
                case TypeCode.Single: return 4;
                case TypeCode.Double: return 5;
                case TypeCode.Decimal: return 6;
                case TypeCode.String: return 8;
                case TypeCode.Boolean: return 11;
                case TypeCode.Byte: return 17;
                case TypeCode.UInt32: return 19;
                case TypeCode.Int64: return 20;
                default: return 12;
            }
        }
    }

    public sealed class SqlTimSt
    {
        public static object VarSQLTimeStampCreate(TSQLTimeStamp Value) { return Value; }
        public static object VarSQLTimeStampOffsetCreate(TSQLTimeStampOffset Value) { return Value; }
    }

    /// <summary>TypInfo: published properties through reflection.</summary>
    public sealed class TypInfo
    {
        public static MemberInfo GetPropInfo(object Instance, string PropName, TTypeKinds AKinds)
        {
            return Instance.GetType().GetProperty(PropName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        public static void SetOrdProp(object Instance, MemberInfo PropInfo, long Value)
        {
            PropertyInfo P = (PropertyInfo) PropInfo;
            P.SetValue(Instance, Convert.ChangeType(Value, P.PropertyType, CultureInfo.InvariantCulture), null);
        }
    }


    public sealed class RTLConsts
    {
        public const string SReadOnlyProperty = "Property is read-only";
    }
}

namespace Elrevia.Delphi
{
    /// <summary>The Variant conversions: values in and out of a Variant (an object).</summary>
    public static class VariantHelper
    {
        public struct TVariantValue
        {
            readonly object FValue;
            public TVariantValue(object Value) { FValue = Value; }
            public static implicit operator float(TVariantValue V) { return Convert.ToSingle(V.FValue, CultureInfo.CurrentCulture); }
            public static implicit operator double(TVariantValue V) { return Convert.ToDouble(V.FValue, CultureInfo.CurrentCulture); }
            public static implicit operator uint(TVariantValue V) { return Convert.ToUInt32(V.FValue, CultureInfo.CurrentCulture); }
            public static implicit operator int(TVariantValue V) { return Convert.ToInt32(V.FValue, CultureInfo.CurrentCulture); }
            public static implicit operator long(TVariantValue V) { return Convert.ToInt64(V.FValue, CultureInfo.CurrentCulture); }
            public static implicit operator short(TVariantValue V) { return Convert.ToInt16(V.FValue, CultureInfo.CurrentCulture); }
            public static implicit operator bool(TVariantValue V) { return Convert.ToBoolean(V.FValue, CultureInfo.CurrentCulture); }
            public static implicit operator TDateTime(TVariantValue V) { return Elrevia.Vcl.Units.Variants.VarToDateTime(V.FValue); }
            public static implicit operator string(TVariantValue V) { return Convert.ToString(V.FValue, CultureInfo.CurrentCulture); }
        }

        public static TVariantValue op_Implicit(object Value) { return new TVariantValue(Value); }
        public static object op_Implicit(bool Value) { return Value; }
        public static object op_Implicit(uint Value) { return Value; }
        public static object op_Implicit(float Value) { return Value; }
        public static object op_Implicit(string Value) { return Value; }

        public static object get_Items(object V, int[] Indices) { return ((Array) V).GetValue(Indices); }
        public static void set_Items(object V, int[] Indices, object Value) { ((Array) V).SetValue(Value, Indices); }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TIdentifierAttribute : Attribute
    {
        public TIdentifierAttribute(string Name) { this.Name = Name; }
        public string Name { get; private set; }
    }

    public enum TMethodKind { Procedure, Function, Constructor, Destructor, Class }
}
