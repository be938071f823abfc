/*
 * Reads and writes the "$Body" property of operation-like entities through the SCI code element
 * that SciModelBridge finds for them. For a method, the whole value is one code block. For a
 * compound member (property, indexer, event), GetProperty joins each accessor's text into one
 * string. SetProperty cuts such a string back into per-accessor sections with getAccessor, which
 * uses a brace scanner for C# and Delphi text and an "End <keyword>" line scanner for VB.NET.
 * Interface members are left untouched: setting reports success and getting returns null.
 * PropertyFactory registers an instance under each listed metaclass.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;

namespace Elrevia.Together.DesignPatterns.Core.Code
{
    public class MethodBody : PropertyProvider
    {
        /// <summary>
        /// Each name here is joined with PropertyName to form a registry key in PropertyFactory,
        /// e.g. "rc:Operation-$Body".
        /// </summary>
        public override String[] Metaclasses
        {
            get
            {
                return new String[] { "rc:Operation", "rc:design:Operation20", "rc:Operator", "rc:Constructor", "rc:Destructor", "rc:Property", "rc:Indexer", "rc:Event" };
            }
        }

        public override String PropertyName
        {
            get { return "$Body"; }
        }

        public override Boolean SetProperty(Entity entity, String propertyValue)
        {
            // If no SCI element exists, the method falls through to return false, unless the
            // interface check below returns first.
            SciElement sci = SciModelBridge.FindSciElement(entity);
            // Members whose parent is registered as "rc:Interface" are reported as set without any
            // code change; this requires getParent() to be non-null.
            if ("rc:Interface" == entity.getParent().getPropertyValue("$registrationClass")) return true;
            if (sci != null)
            {
                if (sci is SciMethod)
                {
                    SciMethod sciM = sci as SciMethod;
                    SciGenericFactory factory = sciM.Project.GetGenericFactory();
                    // The whole property value replaces the method body as one parsed code block.
                    sciM.Body = factory.NewCodeBlock(propertyValue);
                    return true;
                }
                else if (sci is SciCompoundMember)
                {
                    // Delphi compound members are reported as set without any accessor being
                    // changed.
                    if ("delphi".Equals(sci.Language))
                    {
                        return true;
                    }
                    SciCompoundMember sciCM = sci as SciCompoundMember;
                    SciGenericFactory factory = sciCM.Project.GetGenericFactory();

                    // Each accessor takes only its own section of the value, found by keyword. A
                    // missing section (null) leaves that accessor as it was, and accessor kinds
                    // not matched below are never touched.
                    System.Collections.IEnumerator enumA = sciCM.Accessors.GetEnumerator();
                    while (enumA.MoveNext())
                    {
                        SciAccessor sciA = enumA.Current as SciAccessor;
                        if (sciA != null)
                        {
                            if (sciA.Kind.Equals(SciElementKind.Getter))
                            {
                                // For a language other than csharp, delphi or vbnet, getAccessor
                                // yields "" rather than null, so the accessor is still rewritten
                                // from empty text.
                                String body = getAccessor(sci.Language, propertyValue, "get");
                                if (body != null)
                                {
                                    if ("delphi".Equals(sci.Language))
                                    {
                                        if (sciA is SciReference)
                                        {
                                            (sciA as SciReference).ReferenceText = body;                                        
                                        }
                                    }
                                    else
                                    {
                                        // The section is first parsed as a full accessor and only
                                        // its body is taken. If the factory returns null, the
                                        // section is parsed as a bare code block. If both return
                                        // null, the old body stays.
                                        SciAccessor accessor = factory.NewAccessor(body);
                                        if (accessor != null)
                                        {
                                            sciA.Body = accessor.Body;
                                        }
                                        else
                                        {
                                            SciCodeBlock block = factory.NewCodeBlock(body);
                                            if (block != null)
                                            {
                                                sciA.Body = block;
                                            }
                                        }

                                    }

                                }
                            }
                            else if (sciA.Kind.Equals(SciElementKind.Setter))
                            {
                                // Same two-step parse as the getter, using the "set" section.
                                String body = getAccessor(sci.Language, propertyValue, "set");
                                if (body != null)
                                {

                                    if ("delphi".Equals(sci.Language))
                                    {
                                        if (sciA is SciReference)
                                        {
                                            (sciA as SciReference).ReferenceText = body;                                        
                                        }
                                    }
                                    else
                                    {

                                        SciAccessor accessor = factory.NewAccessor(body);
                                        if (accessor != null)
                                        {
                                            sciA.Body = accessor.Body;
                                        }
                                        else
                                        {
                                            SciCodeBlock block = factory.NewCodeBlock(body);
                                            if (block != null)
                                            {
                                                sciA.Body = block;
                                            }
                                        }

                                    }
                                }
                            }
                            else if (sciA.Kind.Equals(SciElementKind.AddAccessor))
                            {
                                // Event accessors use the "add" and "remove" sections and have no
                                // Delphi branch; the parse is the same as for the getter.
                                String body = getAccessor(sci.Language, propertyValue, "add");
                                if (body != null)
                                {
                                    SciAccessor accessor = factory.NewAccessor(body);
                                    if (accessor != null)
                                    {
                                        sciA.Body = accessor.Body;
                                    }
                                    else
                                    {
                                        SciCodeBlock block = factory.NewCodeBlock(body);
                                        if (block != null)
                                        {
                                            sciA.Body = block;
                                        }
                                    }

                                }
                            }
                            else if (sciA.Kind.Equals(SciElementKind.RemoveAccessor))
                            {
                                String body = getAccessor(sci.Language, propertyValue, "remove");
                                if (body != null)
                                {
                                    SciAccessor accessor = factory.NewAccessor(body);
                                    if (accessor != null)
                                    {
                                        sciA.Body = accessor.Body;
                                    }
                                    else
                                    {
                                        SciCodeBlock block = factory.NewCodeBlock(body);
                                        if (block != null)
                                        {
                                            sciA.Body = block;
                                        }
                                    }

                                }
                            }
                        }

                    }

                    // Returns true for compound members even if no accessor matched a section.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the section scanner by language; Delphi text goes through the C# brace scanner, so
        /// its sections must have the form keyword{...}.
        /// </summary>
        private String getAccessor(String lang, String body, string type)
        {
            if ("csharp".Equals(lang))
            {
                return getCsharpAccessor(body, type);
            }
            else if ("delphi".Equals(lang))
            {
                return getCsharpAccessor(body, type);
            }
            else if ("vbnet".Equals(lang))
            {
                return getVBAccessor(body, type);
            }
            // An unknown language gives an empty string, not null, so callers treat it as a found
            // but empty section.
            return "";
        }

        /// <summary>
        /// Takes the lines between a line starting with the keyword and the next "End
        /// &lt;keyword&gt;" line, matched case-insensitively. For "Get\n  Return x\nEnd Get" it
        /// returns "  Return x\n". Returns null when no pair is found.
        /// </summary>
        private String getVBAccessor(string body, string type)
        {
            string[] lines = body.Split('\n');

            for (int i = 0; i < lines.Length; i++)
            {
                // Lower-casing and trimming let "Get", "GET" and indented lines all match the
                // lowercase keyword passed in.
                string line = lines[i].ToLower().Trim();

                if (line.StartsWith(type))
                {
                    //look for the matching end line
                    for (int j = i + 1; j < lines.Length; j++)
                    {

                        string endline = lines[j].ToLower().Trim();
                        // Only an "End" line whose remainder starts with the same keyword closes
                        // the section; other End lines such as "End If" are passed over.
                        if (endline.StartsWith("end"))
                        {

                             string str = endline.Substring(3).Trim();
                             if (str.StartsWith(type))
                            {
                                StringBuilder buffer = new StringBuilder();
                                // The lines between the opening and closing lines are copied in
                                // their original case with '\n' added back; a '\r' left from CRLF
                                // text stays at the end of each line.
                                for (int k = i + 1; k <= j - 1; k++)
                                {
                                    buffer.Append(lines[k]);
                                    buffer.Append('\n');
                                }
                                return buffer.ToString();
                            }
                        }

                    }

                }

            }

            // Null when there is no opening line, or no matching End line after it.
            return null;
        }

        /// <summary>
        /// Tracks brace depth and collects the non-whitespace characters at depth zero as the
        /// keyword of the next block. When an outermost block closes with a matching keyword, the
        /// text inside its braces is returned. Example: for "get{return x;}\nset{x=value;}" and
        /// "set", the first block closes with keyword "get" and is dropped. The second opens at 18
        /// and closes at 27, so Substring(19, 8) gives "x=value;".
        /// </summary>
        private String getCsharpAccessor(String body, string type)
        {
            int level = 0;
            char[] cs = body.ToCharArray();
            // Whitespace is skipped, so "get {" yields "get". Any other text before a block joins
            // the keyword: "public get" becomes "publicget" and does not match.
            String str = "";
            int index = 0;
            for (int i = 0; i < cs.Length; i++)
            {
                char c = cs[i];

                if (c == '{')
                {
                    if (level == 0)
                    {
                        // Only the outermost opening brace sets the start, so braces nested inside
                        // a body stay part of the returned section.
                        index = i;
                    }
                    level++;
                }
                else if (c == '}')
                {
                    level--;
                    if (level == 0)
                    {
                        if (str.Equals(type))
                        {
                            return body.Substring(index + 1, i - index - 1);
                        }
                        // The keyword resets only after a top-level block closes, ready for the
                        // next section.
                        str = "";
                    }
                }
                else
                {
                    if (level == 0 && !char.IsWhiteSpace(c))
                        str += c;
                }
            }

            // Null when no top-level block carries the requested keyword.
            return null;

        }


        public override String GetProperty(Entity entity)
        {
            SciElement sci = SciModelBridge.FindSciElement(entity);

            // Interface members and entities whose "$abstract" equals "True" have no body, so null
            // is returned before any SCI lookup is used.
            String method_parent_kind = entity.getParent().getPropertyValue("$registrationClass");
            if (("rc:Interface" == method_parent_kind)
                || (Boolean.TrueString == entity.getPropertyValue("$abstract")))
            {
                return null;
            }

            if (sci != null)
            {
                if (sci is SciMethod)
                {
                    SciMethod m = sci as SciMethod;
                    try {
                    // A method without a body falls through to the final null.
                    if (m.Body != null)
                        {
                            return m.Body.GetText();
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors while reading code text are traced as warnings only when debug
                        // tracing allows that level; null is returned after that.
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
                        {
                            Tracer.Trace(Tracer.WARNING, e);
                        }
                    }
                }
                else if (sci is SciCompoundMember)
                {
                    // Delphi compound members always read as null.
                    if ("delphi".Equals(sci.Language))
                    {
                        return null;
                    }
                    try{
                    SciCompoundMember p = sci as SciCompoundMember;
                    System.Collections.IEnumerator enumA = p.Accessors.GetEnumerator();
                    String str = "";
                    while (enumA.MoveNext())
                    {

                        SciAccessor sciA = enumA.Current as SciAccessor;
                        if (sciA != null)
                        {
                            if ("delphi".Equals(sci.Language))
                            {
                                if (sciA.Kind.Equals(SciElementKind.Getter))
                                {
                                    if (sciA is SciReference)
                                    {
                                        str += "get{" + (sciA as SciReference).ReferenceText + "}\n";
                                    }
                                }
                                else if (sciA.Kind.Equals(SciElementKind.Setter))
                                {
                                    if(sciA is SciReference)
                                    {
                                        str += "set{" + (sciA as SciReference).ReferenceText + "}\n";
                                    }
                                }
                            }
                            else
                            {

                                // part1 is the accessor's own text and part2 its body's text. If
                                // one is blank, the other is used; if both exist, the one with the
                                // longer trimmed text wins. Example: "get { return x; }" (17)
                                // beats "return x;" (9).
                                String part1 = sciA.GetText();
                                String part2 = null;
                                if (sciA.Body != null)
                                {
                                    part2 = sciA.Body.GetText();
                                }
                                if (part1 == null || part1.Trim().Length == 0)
                                {
                                    // When both parts are blank, part2 may be null; in string
                                    // concatenation null counts as empty, so only the newline is
                                    // added.
                                    str += part2 + "\n";
                                }
                                else if (part2 == null || part2.Trim().Length == 0)
                                {
                                    str += part1 + "\n";
                                }
                                else
                                {
                                    str += part1.Trim().Length > part2.Trim().Length ? part1 : part2;
                                    str += "\n";
                                }
                            }

                        }

                    }

                    // One line per accessor, in enumeration order; an empty string when there are
                    // no accessors.
                    return str;
                        }
                    catch (Exception e)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
                        {
                            Tracer.Trace(Tracer.WARNING, e);
                        }
                    }
                }

            }
            return null;
        }
    }
}
