// Stand-in for the host's Delphi runtime library, the System unit's routines (Elrevia.Delphi.Units.System): string
// compare, copy and delete, resource strings, byte conversions and the current exception object, as 033 calls them.
using System.Reflection;
using System.Text;

namespace Elrevia.Delphi.Units
{
    public sealed class System
    {
        /// <summary>The exception being handled, for ExceptObject.</summary>
        public static object CurrentExceptObject;

        public static object __n27183e02080b4dd4d85181a9
        {
            get { return CurrentExceptObject; }
            set { CurrentExceptObject = value; }
        }

        public static object ExceptObject()
        {
            return CurrentExceptObject;
        }

        /// <summary>Ordinal compare of two strings, null read as empty: below, at or above zero.</summary>
        public static int WStrCmp(string Left, string Right)
        {
            return string.CompareOrdinal(Left ?? "", Right ?? "");
        }

        public static int __n5c13c701d68c16d38d30a747(string Left, string Right)
        {
            return WStrCmp(Left, Right);
        }

        public static string __n52585a4b315c98648166f32b(char Value)
        {
            return Value.ToString();
        }

        public static string __nab6c5ba10483b66f2ce26dfd(long Value)
        {
            return Value.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The resource string Ident ("Unit:Name") declared by the resource type ResType.</summary>
        public static string LoadResString(global::System.Type ResType, string Ident)
        {
            string Name = Ident.Substring(Ident.LastIndexOf(':') + 1);
            FieldInfo Field = ResType.GetField(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return Field == null ? Ident : (string) Field.GetValue(null);
        }

        public static string __n1ed976cf218efd4876055e6d(global::System.Type ResType, string Ident)
        {
            return LoadResString(ResType, Ident);
        }

        /// <summary>Count characters of S from the 1-based Index; out of range parts are left out.</summary>
        public static string Copy(string S, int Index, int Count)
        {
            S = S ?? "";
            if (Index < 1)
                Index = 1;
            if (Index > S.Length || Count <= 0)
                return "";
            if (Count > S.Length - Index + 1)
                Count = S.Length - Index + 1;
            return S.Substring(Index - 1, Count);
        }

        public static string __n96faef23f3f411bd0cf79c45(string S, int Index, int Count)
        {
            return Copy(S, Index, Count);
        }

        /// <summary>Removes Count characters of S from the 1-based Index.</summary>
        public static void __n69a0037439630d3c9fbaef53(ref string S, int Index, int Count)
        {
            if (S == null || Index < 1 || Index > S.Length || Count <= 0)
                return;
            if (Count > S.Length - Index + 1)
                Count = S.Length - Index + 1;
            S = S.Remove(Index - 1, Count);
        }

        /// <summary>1-based place of SubStr in S, 0 when absent.</summary>
        public static int Pos(string SubStr, string S)
        {
            if (string.IsNullOrEmpty(SubStr) || S == null)
                return 0;
            return S.IndexOf(SubStr, global::System.StringComparison.Ordinal) + 1;
        }

        public static byte[] BytesOf(string Value)
        {
            return Encoding.Default.GetBytes(Value ?? "");
        }

        public static byte[] WideBytesOf(string Value)
        {
            return Encoding.Unicode.GetBytes(Value ?? "");
        }

        public static string WideStringOf(byte[] Value)
        {
            return Value == null ? "" : Encoding.Unicode.GetString(Value);
        }
    }

}
