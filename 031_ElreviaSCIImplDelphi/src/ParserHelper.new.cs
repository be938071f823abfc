/*
 * Bridges the Delphi parser's nodes and the common source model. Parse obtains a compile unit
 * node, either a cached offline node for the file or a fresh parse. When asked, it converts every
 * stored byte offset to a character offset, then wraps the root in a parse result. Nodes cross
 * into the common layer wrapped in DelphiNodeWraper and come back through Convert, ConvertAll and
 * ConvertBack. The remaining methods check identifiers, parameter lists, types and attribute text
 * through the studio helper, and UTF8toCharNodePosConverter provides the byte-to-character offset
 * table used by Parse and by the generic parameter parser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Common;

#pragma warning disable 1591

namespace Elrevia.SCI.Impl.Delphi
{
    internal static class NewParserHelper
    {
        /// <summary>
        /// Wraps a parser node for the common layer. Convert creates a new wrapper on every call,
        /// so equality and hashing follow the wrapped node rather than the wrapper instance, and
        /// two wrappers of the same node match in collections.
        /// </summary>
        public class DelphiNodeWraper : Elrevia.SCI.Impl.Common.INode
        {
            public readonly Node node;

            public DelphiNodeWraper(Node o)
            {
                this.node = o;
            }

            public override bool Equals(object obj)
            {
                DelphiNodeWraper o = obj as DelphiNodeWraper;
                if (o != null)
                    return node.Equals(o.node);
                return false;
            }

            public override int GetHashCode()
            {
                return node.GetHashCode();
            }
        }

        /// <summary>
        /// Minimal parse result. Coments and Errors return a new empty list on every access, and
        /// Directives stays null when the node came from the offline cache.
        /// </summary>
        private class PR : Elrevia.SCI.Impl.Common.IParseResult
        {
            public Elrevia.SCI.Impl.Common.INode rootNode;

            public System.Collections.IList directives;

            Elrevia.SCI.Impl.Common.INode Elrevia.SCI.Impl.Common.IParseResult.RootNode
            {
                get 
                {
                    return rootNode;
                }
            }

            System.Collections.IList Elrevia.SCI.Impl.Common.IParseResult.Coments
            {
                get
                {
                    return new ArrayList();
                }
            }

            System.Collections.IList Elrevia.SCI.Impl.Common.IParseResult.Errors
            {
                get
                {
                    return new ArrayList();
                }
            }

            System.Collections.IList Elrevia.SCI.Impl.Common.IParseResult.Directives
            {
                get { return directives; }
            }
        }

        internal static Elrevia.SCI.Impl.Common.IParseResult Parse(DelphiProject dp, string filename, bool needsConversion, string text, string[] defines)
        {
            PR nr = new PR();
            // A cached offline node is used only once: its entry is cleared, and its offsets are
            // treated as already in character form, so no conversion runs for it. Otherwise a
            // fresh parse also fills in the directives.
            Elrevia.Delphi.Node node = (Elrevia.Delphi.Node)dp.OfflineNodes[filename];
            if (node == null)
                node = (Elrevia.Delphi.Node)dp.DeepNodeGate.ParseManager.GetCompileUnitNode(filename, text, out nr.directives);
            else
            {
                needsConversion = false;
                dp.OfflineNodes[filename] = null;
            }
            if (node is CompiledNode)
                ((CompiledNode)node).RemoveThisFromUses();

            if (needsConversion && node != null)
            {
                // The converter's table is built from this exact text, so it only fits offsets
                // produced from this text.
                UTF8toCharNodePosConverter converter = new UTF8toCharNodePosConverter(text);
                Hashtable ht = new Hashtable();
                // The hashtable records visited nodes and generic parameter lists. Converting an
                // offset twice would push an already converted character offset through the byte
                // table again and shift it.
                node.ForEach(delegate(Node n) {
                    if (ht.Contains(n))
                        return;
                    ht.Add(n, n); 

                    converter.Convert(ref n.startLoc);
                    converter.Convert(ref n.endLoc);
                    converter.Convert(ref n.markLoc);

                    // Comments attached to a node form a linked list, and each comment has its own
                    // offsets.
                    for (CommentNode cn = n.comment; cn != null; cn = cn.next)
                    {
                        converter.Convert(ref cn.startLoc);
                        converter.Convert(ref cn.endLoc);
                    }

                    // Generic parameter lists are nested: each entry is itself a list of type
                    // parameter items whose names carry offsets.
                    if (n.GenericParms != null && !ht.Contains(n.GenericParms))
                    {
                        NodeList nl = n.GenericParms;
                        ht.Add(nl, nl);
                        converter.Convert(ref nl.startLoc);
                        converter.Convert(ref nl.endLoc);
                        for (int i = 0; i < nl.Count; i++)
                        {
                            NodeList cl = (NodeList)nl[i];
                            for (int j = 0; j < cl.Count; j++)
                            {
                                TypeParameterItemNode tn = cl[j] as TypeParameterItemNode;
                                if (tn != null && tn.name != null)
                                {
                                    converter.Convert(ref tn.name.startLoc);
                                    converter.Convert(ref tn.name.endLoc);
                                }
                            }
                        }
                    }

                    // Some node subtypes keep extra positions of their own, and these must be
                    // converted too. Otherwise, edits at those points would use byte offsets
                    // inside a character string.
                    if (n is AttributableNode)
                    {
                        AttributableNode an = (AttributableNode)n;
                        converter.Convert(ref an.nonAttrStart);
                    }

                    if (n is ClassSectionNode)
                    {
                        ClassSectionNode csn = (ClassSectionNode)n;
                        converter.Convert(ref csn.visibilityStart);
                        converter.Convert(ref csn.visibilityEnd);
                    }
                    else if (n is UsesSectionNode)
                    {
                        UsesSectionNode usn = (UsesSectionNode)n;
                        converter.Convert(ref usn.insertPosition);
                    }
                    else if (n is ClassNode)
                    {
                        ClassNode cn = (ClassNode)n;
                        converter.Convert(ref cn.modifiersPlace);
                    }
                    else if (n is EnumNode)
                    {
                        EnumNode en = (EnumNode)n;
                        converter.Convert(ref en.membersEnd);
                    }
                    else if (n is ProgramBlock)
                    {
                        ProgramBlock pb = (ProgramBlock)n;
                        converter.Convert(ref pb.pastePosition);
                    }
                });
            }

            // A null node gives a null root.
            nr.rootNode = Convert(node);
            return nr;
        }

        /// <summary>
        /// Where a parse error found in the text starts.
        /// </summary>
        internal static int GetErrorStart(object o)
        {
            return ((Elrevia.SCI.Impl.Delphi.ParserImpl.DelphiParseResult.Error)o).startOffset;
        }

        /// <summary>
        /// The message of a parse error.
        /// </summary>
        internal static string GetErrorText(object o)
        {
            return ((Elrevia.SCI.Impl.Delphi.ParserImpl.DelphiParseResult.Error)o).errorMesage;
        }

        /// <summary>
        /// Unwraps a common-layer node. A null input gives null, and any node that is not a
        /// DelphiNodeWraper makes the cast throw.
        /// </summary>
        internal static Node Convert(this Elrevia.SCI.Impl.Common.INode o)
        {
            if (o == null)
                return null;
            return ((DelphiNodeWraper)o).node;
        }

        internal static Elrevia.SCI.Impl.Common.INode Convert(this Node o)
        {
            if (o == null)
                return null;
            return new DelphiNodeWraper(o);
        }

        /// <summary>
        /// Wraps each parser node; ConvertBack unwraps in the opposite direction.
        /// </summary>
        internal static IList ConvertAll(System.Collections.IEnumerable list)
        {
            return AlgUtil.Map(list, delegate(object obj) { return Convert((Node)obj); } );
        }

        internal static System.Collections.IEnumerable ConvertBack(System.Collections.IEnumerable list)
        {
            return AlgUtil.Map(list, delegate(object obj) { return Convert((Elrevia.SCI.Impl.Common.INode)obj); } );
        }

        internal static bool IsValidId(string name)
        {
            return Studio.Delphi.SciHelper.IsValidId(name); 
        }

        /// <summary>
        /// A qualified id is valid only when every dot-separated part is valid; for
        /// "System.Classes", both parts are checked. Null is invalid.
        /// </summary>
        internal static bool IsValidQualifiedId(string text)
        {
            if (text == null)
                return false;
            foreach (string part in text.Split('.'))
            {
                if (!Studio.Delphi.SciHelper.IsValidId(part))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the name unchanged.
        /// </summary>
        internal static string ToVerbatim(string qn)
        {
            return qn;
        }

        /// <summary>
        /// Returns null when the helper cannot parse the text, when a formal parameter has no name,
        /// or when its type node is an operator expression. Nodes of any other kind in the list are
        /// not checked.
        /// </summary>
        internal static NodeList ParseParameterListText(string text)
        {
            NodeList result = Studio.Delphi.SciHelper.ParseParameterListText(text);
            if (result == null)
                return null;
            foreach (Node n in result)
            {
                Node.Kind nk = n.kind;
                if (nk == Node.Kind.FormalParam)
                {
                    FormalParamNode fpn = (FormalParamNode)n;
                    if (fpn == null || fpn.name == null)
                        return null;
                    if (fpn.typeName != null && fpn.typeName.kind == Node.Kind.Op)
                        return null;
                }
            }
            return result;
        }

        internal static IEnumerable ParseGenericParameterListText(string value)
        {
            TypeParamsNodeList templateParms = Studio.Delphi.SciHelper.ParseTemplateParameterListText(value);
            // Only the list's end offset is converted from bytes to characters before the
            // parameters are collected and wrapped.
            UTF8toCharNodePosConverter converter = new UTF8toCharNodePosConverter(value);
            converter.Convert(ref templateParms.endLoc);
            return ConvertAll(NewNodeHelper.CollectGenericParams(templateParms));
        }

        internal static bool IsValidAttributesText(string newText)
        {
            return Studio.Delphi.SciHelper.IsValidAttributesText(newText);
        }

        internal static bool IsValidTypeText(string text)
        {
            return Studio.Delphi.SciHelper.IsValidTypeText(text);
        }

        /// <summary>
        /// Maps UTF-8 byte offsets to UTF-16 character offsets for one text. For example, in "aé b"
        /// the é takes two bytes, so the table is 0,1,1,2,3,4 and byte offset 3 (the space) becomes
        /// character 2.
        /// </summary>
        internal class UTF8toCharNodePosConverter
        {
            /// <summary>
            /// Indexed by byte value, it gives the number of bytes the character starting with that
            /// byte is taken to span. Entries left at zero belong to bytes without the high bit
            /// set, which the constructor handles before it reads the table.
            /// </summary>
            private static byte[] utf8CharLengths;
            static UTF8toCharNodePosConverter()
            {
                utf8CharLengths = new byte[256];

                for (int i = 0x80; i < 0xFF; ++i)
                {
                    if (i < 0xC2)
                        utf8CharLengths[i] = 1;
                    if (i <= 0xDF)
                        utf8CharLengths[i] = 2;
                    else if (i <= 0xEF)
                        utf8CharLengths[i] = 3;
                    else if (i <= 0xF7)
                        utf8CharLengths[i] = 4;
                    else if (i <= 0xFB)
                        utf8CharLengths[i] = 5;
                    else if (i <= 0xFD)
                        utf8CharLengths[i] = 6;
                }
                utf8CharLengths[0xFE] = 1;
                utf8CharLengths[0xFF] = 1;
            }

            private System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

            private byte[] bytes;

            private int[] posInfo;

            public UTF8toCharNodePosConverter(string text)
            {
                bytes = encoding.GetBytes(text);
                int count = bytes.Length;
                // There is one entry per byte plus one past the end, so an end offset equal to the
                // byte length can also be mapped.
                posInfo = new int[count + 1];
                int i = 0, cur = 0;
                while (i < count)
                {
                    // Single-byte characters map one to one.
                    while (i < count && (bytes[i] & 0x80) == 0)
                        posInfo[i++] = cur++;

                    if (i < count)
                    {
                        // For a multi-byte sequence, every byte maps to the character position
                        // where the sequence starts. The position then advances by the number of
                        // UTF-16 characters the sequence decodes to, so a four-byte character
                        // outside the basic plane becomes a surrogate pair and advances it by two.
                        int len = utf8CharLengths[bytes[i]];
                        int cnt = encoding.GetCharCount(bytes, i, len);
                        // The i < count guard stops a sequence cut short at the end of the text
                        // from writing past the table.
                        while (len-- > 0 && i < count)
                            posInfo[i++] = cur;
                        cur += cnt;
                    }
                }
                posInfo[i] = cur;
            }

            public void Convert(ref int pos)
            {
                if (pos < 0) // stands for invalid number(as well as illegal one (negative), but that's not a problem)
                    return;
                // Non-negative offsets must lie between 0 and the byte length, the table's range.
                pos = posInfo[pos];
            }
        }
    }
}

#pragma warning restore 1591
