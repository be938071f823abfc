/*
 * Holds the Delphi keywords and section headers that this Delphi code writes and parses, plus
 * helpers converting between SciProperty flags and their Delphi spelling. The section constants
 * end with a newline, and the Extract methods rely on that. They test the start of a text against
 * a constant, cut exactly that many characters off through the ref parameter, and return the
 * matched kind. GetVisibilityPrefix and ExtractVisibilityPrefix work in opposite directions over
 * the same visibility headers. RemoveComentToken is a character state machine that keeps only the
 * text of "///" comments.
 */
using Elrevia.SCI;
using Elrevia.Studio.ToolsAPI;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Elrevia.SCI.Impl.Delphi
{
    class DelphiStrings
    {
        public const String getAccessor = "Get";
        public const String setAccessor = "Set";
        public const String memberPrefix = "F";

        public const String DefaultUnitName = "Unit1";

        public const String FQN_unitclass_postfix = ".@unitclass";
        public const String UnitClass_name_prefix = "globals ";

        public const String VarSection = "var\n";
        public const String ClassVarSection = "class var\n";
        public const String ConstSection = "const\n";
        public const String ThreadVarSection = "threadvar\n";
        public const String ResStringSection = "resourcestring\n";
        public const String TypeSection = "type\n";

        public const String TObject = "TObject";
        public const String TInterfacedObject = "TInterfacedObject";

        public const String PrivateSection = "private\n";
        public const String ProtectedSection = "protected\n";
        public const String StrictProtectedSection = "strict protected\n";
        public const String StrictPrivateSection = "strict private\n";
        public const String PublicSection = "public\n";
        public const String PublishedSection = "published\n";
        public const String ImplicitVisibilitySection = "\n";

        /// <summary>
        /// Order decides precedence in PropertiesToVisibility: the first set flag wins, so a member
        /// holding both Protected and StrictProtected, as transformForStruct can leave it, is
        /// written as strict protected.
        /// </summary>
        private static SciProperty[] visibility_props = { SciProperty.StrictProtected, SciProperty.Protected, SciProperty.StrictPrivate, SciProperty.Private,
                                                              SciProperty.Public, SciProperty.Published, SciProperty.ImplicitVisibility };

        public const Char DOT = '.';
        public const String NAMESPACE_NAME_SEPARATOR = ".";

        public const String OPTION_IDE_DEFAULTNAMESPACE = "DefaultNamespace";
        public const String OPTION_PROJECT_ISDELPHIDOTNET = "IsDelphiDotNet";
        public const String OPTION_USE_TABS = "!UseTabCharacter";
        public const String OPTION_INDENT_SIZE = "!BlockIndent";
        public const String OPTION_TABSIZE = "!TabStops";

        public const string EmptyBody = "begin\nend;\n";

        public const String PrefixProcedure = "procedure ";
        public const String PrefixFunction = "function ";
        public const String PrefixCtor = "constructor ";
        public const String PrefixDtor = "destructor ";
        public const String PrefixOperator = "operator ";

        public const String Procedure = "procedure";
        public const String Function = "function";

        // params types separator, like in: "procedure DoIt( a: Integer; b: String);"
        public const String ParametersSeparator = "; ";

        /// <summary>
        /// Delphi .NET projects get TObject as root class; all others get TInterfacedObject.
        /// </summary>
        public static String GetRootObjectName(DelphiProject p)
        {
           if (p.IsDelphiDotNet) {
               return TObject;
           }
           else {
               return TInterfacedObject;
           }
        }

        /// <summary>
        /// Null gives false; any dot anywhere counts, so "System.SysUtils" gives true and "Unit1"
        /// false.
        /// </summary>
        public static bool IsDottedName(String name)
        {
            if (name == null)
            {
                return false;
            }
            else
            {
                return (name.IndexOf(NAMESPACE_NAME_SEPARATOR)) != -1;
            }
        }

        /// <summary>
        /// The is_member flag picks "final" or "sealed" for Final, and is_field picks "class var"
        /// or "class" for Classmethod. NonEmpty and ImplicitVisibility give an empty string, while
        /// flags with no Delphi text give null, so callers can tell "print nothing" from "not
        /// printable".
        /// </summary>
        public static String GetPropertyText(SciProperty p, bool is_member, bool is_field)
        {
            switch (p)
            {
                case SciProperty.Public: return "public";
                case SciProperty.Published: return "published";
                case SciProperty.Private: return "private";
                case SciProperty.Protected: return "protected";
                case SciProperty.StrictProtected: return "strict protected";
                case SciProperty.StrictPrivate: return "strict private";

                case SciProperty.Virtual: return "virtual";
                case SciProperty.VirtualDynamic: return "dynamic";
                case SciProperty.Override: return "override";
                case SciProperty.Abstract: return "abstract";

                case SciProperty.Static: return "static";
                case SciProperty.Classmethod: return is_field?"class var":"class";
                case SciProperty.Final: return is_member ? "final" : "sealed";

                case SciProperty.Reintroduce: return "reintroduce";
                case SciProperty.Overload: return "overload";

                case SciProperty.Pascal: return "pascal";
                case SciProperty.Stdcall: return "stdcall";
                case SciProperty.Safecall: return "safecall";

                case SciProperty.NonEmpty: return string.Empty;
                case SciProperty.ImplicitVisibility: return string.Empty;
                case SciProperty.Message: return "message";
                default:
                      return null;
            }
        }

        private static SciProperty PropertiesToVisibility(SciProperties prop)
        {
            // first choice visibilities must be first
            foreach (SciProperty p in visibility_props)
            {
                if (prop[p])
                {
                    return p;
                }
            }
            // With no visibility flag set, the member counts as public.
            return SciProperty.Public;
        }

        public static String GetVisibilityPrefix(SciProperties prop, bool is_member)
        {
            // Private yields "private\n"; ImplicitVisibility yields "" plus '\n', which equals
            // ImplicitVisibilitySection, so ExtractVisibilityPrefix reads it back as
            // ImplicitVisibility.
            return GetPropertyText(PropertiesToVisibility(prop), is_member, false) + '\n';
        }

        public static SciProperty ExtractVisibilityPrefix(ref String text)
        {
            // Each header is matched together with its newline, so "privateX" does not match;
            // "strict protected\n" starts with "strict" and cannot be mistaken for the plain
            // protected header.
            if (text.StartsWith(PrivateSection))
            {
                text = text.Substring(PrivateSection.Length);
                return SciProperty.Private;
            }
            else if (text.StartsWith(ProtectedSection))
            {
                text = text.Substring(ProtectedSection.Length);
                return SciProperty.Protected;
            }
            else if (text.StartsWith(StrictProtectedSection))
            {
                text = text.Substring(StrictProtectedSection.Length);
                return SciProperty.StrictProtected;
            }
            else if (text.StartsWith(StrictPrivateSection))
            {
                text = text.Substring(StrictPrivateSection.Length);
                return SciProperty.StrictPrivate;
            }
            else if (text.StartsWith(PublicSection))
            {
                text = text.Substring(PublicSection.Length);
                return SciProperty.Public;
            }
            else if (text.StartsWith(PublishedSection))
            {
                text = text.Substring(PublishedSection.Length);
                return SciProperty.Published;
            }
            else if (text.StartsWith("\n"))
            {
               text = text.Substring("\n".Length);
               return SciProperty.ImplicitVisibility;
            }

            // Public is also returned when no header matches, with text left unchanged; only a
            // changed text shows that an explicit header was present.
            return SciProperty.Public;
        }

        internal static bool startsWithKw(String kw, String text)
        {
            // The trimmed keyword must be followed by a whitespace character, so "var\n" becomes
            // the pattern "^var\s.*", which matches "var X" but not "variant". The keyword is
            // inserted unescaped, which works for these constants since they hold no regex
            // metacharacters.
            return Regex.IsMatch(text, "^" + kw.Trim() + @"\s.*");
        }

        internal static Elrevia.Delphi.SectionType ExtractSectionPrefix(ref String text)
        {
           // Since startsWithKw accepts any whitespace after the keyword, the cut removes the
           // keyword plus one following character of any kind. "var X: Integer;" becomes "X:
           // Integer;" and returns Var.
           if (startsWithKw(VarSection, text))
            {
                text = text.Substring(VarSection.Length);
                return Elrevia.Delphi.SectionType.Var;
            }
            else if (startsWithKw(ClassVarSection, text))
            {
                text = text.Substring(ClassVarSection.Length);
                return Elrevia.Delphi.SectionType.ClassVar;
            }
            else if (startsWithKw(ConstSection, text))
            {
                text = text.Substring(ConstSection.Length);
                return Elrevia.Delphi.SectionType.Const;
            }
            else if (startsWithKw(ThreadVarSection, text))
            {
                text = text.Substring(ThreadVarSection.Length);
                return Elrevia.Delphi.SectionType.ThreadVar;
            }
            else if (startsWithKw(ResStringSection, text))
            {
                text = text.Substring(ResStringSection.Length);
                return Elrevia.Delphi.SectionType.ResString;
            }

            // With no section keyword, text is left unchanged and None is returned.
            return Elrevia.Delphi.SectionType.None;
        }

        internal static String SectionToString(Elrevia.Delphi.SectionType s)
        {
            // Inverse of ExtractSectionPrefix: None gives an empty string, and an unlisted value
            // gives null.
            switch (s)
            {
                case Elrevia.Delphi.SectionType.Var: return VarSection;
                case Elrevia.Delphi.SectionType.ClassVar: return ClassVarSection;
                case Elrevia.Delphi.SectionType.Const: return ConstSection;
                case Elrevia.Delphi.SectionType.ThreadVar: return ThreadVarSection;
                case Elrevia.Delphi.SectionType.ResString: return ResStringSection;
                case Elrevia.Delphi.SectionType.None: return string.Empty;
                default: return null;
            }
        }

        internal static String AddComentToken(String str)
        {
            StringBuilder sb = new StringBuilder();
            // Every line, including an empty last one, gets "///" and a newline: "a\nb" becomes
            // "///a\n///b\n", and "a\n" becomes "///a\n///\n".
            foreach (String s in str.Split('\n'))
            {
                sb.Append("///").Append(s).Append('\n');
            }
            return sb.ToString();
        }

        internal static String RemoveComentToken(String s)
        {
            StringBuilder commentText = new StringBuilder(s.Length);
            // States: 0 code, 1 after one slash, 2 after two, 3 inside a "///" comment and
            // copying, 4 inside braces, 5 inside a skipped "//" comment, 6 after '(', 7 inside a
            // paren-star comment, 8 after a '*' there.
            int state = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];

                switch (state)
                {
                    case 0:
                        switch (c)
                        {
                            case '{': state = 4; break;
                            case '/': state++; break;
                            case '(': state = 6; break;
                            default: break;
                        }
                        break;
                    case 1:
                    case 2:
                        if (c == '/')
                        {
                            state++;
                        }
                        else
                        {
                            // A third character that is not a slash makes this a plain "//"
                            // comment, skipped up to the newline; a single slash falls back to
                            // code.
                            state = state == 1 ? 0 : (5);
                        }
                        break;
                    case 3:
                        // Copying starts right after the third slash and includes the newline, so
                        // "///a\n///b" yields "a\nb"; code outside comments is dropped.
                        commentText.Append(c);
                        if (c == '\n')
                        {
                            state = 0;
                        }
                        break;
                    case 4:
                        if (c == '}')
                        {
                            state = 0;
                        }
                        break;
                    case 5:
                        if (c == '\n')
                        {
                            state = 0;
                        }
                        break;
                    case 6:
                        if (c == '*')
                        {
                            state = 7;
                        }
                        else
                        {
                            // A '(' not followed by '*' is ordinary code.
                            state = 0;
                        }
                        break;
                    case 7:
                        if (c == '*')
                        {
                            state = 8;
                        }
                        break;
                    case 8:
                        if (c == ')')
                        {
                            state = 0;
                        }
                        else if (c != '*')
                        {
                            // Any character other than ')' or '*' after '*' continues the block
                            // comment; a further '*' keeps waiting for ')', so "**)" ends it.
                            state = 7;
                        }
                        break;
                }
            }
            return commentText.ToString();
        }

    }
}
