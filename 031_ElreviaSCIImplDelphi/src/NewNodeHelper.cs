/*
 * Edits Delphi source through its parse tree and collects declaration nodes for the code model.
 * Position helpers find where programs, libraries and units keep their declaration lists and
 * return text offsets for new globals, implementations and class members. Editing helpers turn
 * those offsets into IFileUpdater.Replace calls that insert, overwrite or delete text. Moving a
 * member to another visibility or section type captures its text first, then deletes it, reinserts
 * it through InsertMember and moves the model child to the returned offset. Collectors walk
 * declaration lists and expand comma-separated names into one FakeFieldNode each, in source order.
 */
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using System.Collections;
using System.Collections.Generic;
using System;
using Elrevia.Studio.Delphi;
using System.Text;
using SPos = Elrevia.SCI.SciTextPositions;



namespace Elrevia.SCI.Impl.Delphi
{
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    
    /// <summary>
    /// Every member is static and the class keeps no state, so each call depends only on the nodes,
    /// strings and updater passed to it.
    /// </summary>
    [SuppressMessage( "Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class needs many classes for its functions." )]
    static class NewNodeHelper
    {
        /// <summary>
        /// Returns the part after the last dot of a dotted identifier: "A.B.C" gives "C", a name
        /// without dots comes back whole, and a trailing dot as in "A." gives an empty string.
        /// </summary>
        internal static string GetLastId(string GenId)
        {
            int last = GenId.LastIndexOf('.');
            if( last == -1 )
            {
                return GenId;
            }
            return GenId.Substring(last + 1);
        }

        /// <summary>
        /// Deletes the node's text but leaves any comment in front of it in place.
        /// </summary>
        internal static void DeleteNode(Node n, IFileUpdater fu)
        {
            DeleteNode(n, fu, false);
        }
        /// <summary>
        /// Computes one text range and removes it with a single Replace. The range starts at the
        /// node start, or at its leading comment when withComment is set, and its end depends on
        /// the node class.
        /// </summary>
        internal static void DeleteNode(Node n, IFileUpdater fu, bool withComment)
        {
            int start = n.startLoc;
            int end = n.endLoc;

            if( withComment )
            {
                // Only a comment in front of the node moves the start; a post comment is never
                // pulled into the range.
                if( n.comment != null && !n.comment.isPostComment )
                    start = n.comment.startLoc;
            }

            // For a basic type declaration the end is pulled back to where its type declaration
            // starts, unless it came from the middle of a variant case. In that case the end moves
            // to the recorded semicolon, and a semicolon offset of zero means none was recorded,
            // so the node end stays.
            if (n is BasicTypeNode)
            {
                BasicTypeNode b = (BasicTypeNode)n;
                if( !b.fromVarCaseMiddle )
                    end = b.typeDecl.startLoc;
                else if( b.semicolon != 0 )
                    end = b.semicolon;
            }
            else if (n is ScopedNode)
            {
                // When the member is the only entry of its class section, the range widens to the
                // whole class section span rather than only the member.
                ClassSectionNode csn = ((ScopedNode)n).sectionNode;
                if (csn != null)
                    if (csn.Count == 1)
                    {
                        start = csn.startLoc;
                        end = csn.endLoc;
                    }
            }

            fu.Replace(start, end, string.Empty);
        }

        /// <summary> Returns the node list, containing the declarations for the global procedures and functions.</summary>
        internal static void GetSectionLists(CompiledNode compiled, out NodeList iface, out NodeList impl)
        {
            // Both lists start as null, so the caller gets null for any kind other than program,
            // library or unit, and for each list whose block or section is missing or of an
            // unexpected kind. Programs and libraries only ever fill impl.
            iface = impl = null;

            switch (compiled.kind)
            {
                case Node.Kind.Program:
                    {
                        ProgramNode prg = (ProgramNode)compiled;
                        // The compound block and its inner implementation block must both exist
                        // with the expected kinds before declSections is read; otherwise impl
                        // stays null.
                        if( prg.block != null && prg.block.kind == Node.Kind.CompoundBlock &&
                            prg.block.block != null && prg.block.block.kind == Node.Kind.ImplementationBlock )
                        {
                            impl = prg.block.block.declSections;
                        }
                        break;
                    }
                case Node.Kind.Library:
                    {
                        LibraryNode lib = (LibraryNode)compiled;
                        if( lib.block != null && lib.block.kind == Node.Kind.CompoundBlock &&
                            lib.block.block != null && lib.block.block.kind == Node.Kind.ImplementationBlock )
                        {
                            impl = lib.block.block.declSections;
                        }
                        break;
                    }
                case Node.Kind.Unit:
                    {
                        UnitNode unit = (UnitNode)compiled;
                        // A unit fills iface from its interface section and impl from its
                        // implementation section, each on its own, so a unit may return one list
                        // and null for the other.
                        if( unit.interfaceSection != null && unit.interfaceSection.kind == Node.Kind.InterfaceSection )
                        {
                            iface = unit.interfaceSection.section;
                        }
                        if( unit.implementationSection != null && unit.implementationSection.kind == Node.Kind.ImplementationSection )
                        {
                            impl = unit.implementationSection.section;
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>Return the InitSection field of UnitNode. May be <c>null</c> if Init-block doesn't exist.</summary>
        internal static InitSection GetInitSection(UnitNode un)
        {
            return un.initSection;
        }

        /// <summary> Returns the node list, containing the declarations for the procedures and functions with specified name.
        /// If <c>genid</c> equals null, returns node list with all procedures and functions.</summary>
        internal static ArrayList GetMethodImplementations(CompiledNode file, string genid)
        {
            // Scans only the impl list from GetSectionLists and picks method, function and class
            // method resolution declarations; constructors and destructors are not among the kinds
            // matched.
            ArrayList lst = new ArrayList();
            NodeList iface, impl;
            GetSectionLists(file, out iface, out impl);
            foreach( Node n in impl )
            {
                switch( n.kind )
                {
                    case Node.Kind.MethodDeclaration:
                    case Node.Kind.FunctionDeclaration:
                    case Node.Kind.ClassMethResolution:
                        MethodNode mn = (MethodNode)n;
                        if( genid != null )
                        {
                            string methodName = Node.NameOf(mn.name);
                            // Operator methods are matched under "operator " plus their name, so
                            // genid "operator Add" finds an operator named Add while plain "Add"
                            // does not.
                            if( mn.ContainsDirective(Modifiers.Operator) )
                                methodName = "operator " + methodName;
                            // The comparison ignores case: genid "getvalue" matches a method named
                            // GetValue. Every match is added, so overloads produce several entries
                            // in declaration order.
                            if( string.Compare(methodName, genid, true/* ignoring case */) == 0 )
                                lst.Add(mn);
                        }
                        else
                        {
                            lst.Add(mn);
                        }
                        break;
                    default:
                        break;
                }
            }
            return lst;
        }

        /// <summary>
        /// Swaps the part after the last dot and keeps the qualifier with its dot: ("A.B.C", "D")
        /// gives "A.B.D"; without a dot the result is just id.
        /// </summary>
        internal static string ReplaceLastId(string GenId, string id)
        {
            int last = GenId.LastIndexOf('.');
            if( last == -1 )
                return id;

            return GenId.Substring(0, last + 1) + id;
        }

        /// <summary>
        /// Finds the node that describes the type of a declaration, or null when none applies. A
        /// FakeNode wrapper is unwrapped first, so each later check sees the inner node. The checks
        /// form one else-if chain, so a node matching an earlier class never reaches later tests; a
        /// MethodNode without a return spec returns null even when its type is parameterized.
        /// </summary>
        internal static Node GetTypeNode(Node o)
        {
            if( o == null )
                return null;

            if( o is FakeNode )
                o = ((FakeNode)o).innerNode;

            if( o is VirtualTypeHolder.SpecTypeNode )
                return ((VirtualTypeHolder.SpecTypeNode)o).n;

            if( o is MethodNode )
            {
                // Only a return type of kind ReturnSpec counts; a method without one falls through
                // to the final null.
                if( ((MethodNode)o).returnType != null && ((MethodNode)o).returnType.kind == Node.Kind.ReturnSpec )
                    return ((MethodNode)o).returnType.returnType;
            }
            else if( o is FakeFieldNode )
            {
                // A fake field wraps the real declaration, and each declaration class keeps its
                // type in a differently named member; an unlisted declaration class falls through
                // to null.
                Node f = ((FakeFieldNode)o).field;
                if( f is FieldNode )
                    return ((FieldNode)f).typeName;
                if( f is FormalParamNode )
                    return ((FormalParamNode)f).typeName;
                if( f is VariableNode )
                    return ((VariableNode)f).varType;
                if( f is ConstNode )
                    return ((ConstNode)f).typeName;
                if( f is BasicTypeNode )
                    return ((BasicTypeNode)f).typeDecl;
            }
            else if( o is PropertyNode )
                return ((PropertyNode)o).typeName;
            else if( o is BasicTypeNode )
            {
                // A type whose declaration is an EmptyNode returns null rather than the empty
                // node.
                BasicTypeNode b = (BasicTypeNode)o;
                if( b.typeDecl != null && b.typeDecl.kind != Node.Kind.EmptyNode )
                    return b.typeDecl;
            }
            else if( o is TypeTypeNode )
            {
                TypeTypeNode t = (TypeTypeNode)o;
                if( t.typeDecl != null && t.typeDecl.kind != Node.Kind.EmptyNode )
                    return t.typeDecl;
            }
            else if( o.type is ParameterizedObjectType )
                return o;

            // Reached when no branch returned; a node whose own type is a ParameterizedObjectType
            // has already returned itself before this point.
            return null;
        }

        /// <summary>
        /// Returns the element type of an array or set node, or null. Arrays and array ranges
        /// return their element type directly. A set list first steps to its arrayType and then
        /// goes through the checks below, so one whose arrayType is a SetNode returns that set's
        /// ordinal type, and one whose arrayType is neither an ArrayRangeNode nor a SetNode gives
        /// null.
        /// </summary>
        internal static Node GetBaseNode(Node n)
        {
            if( n is ArrayNode )
            {
                switch( ((ArrayNode)n).arrayNodeType )
                {
                    case ArrayNodeType.Array:
                    case ArrayNodeType.ArrayRange:
                        return ((ArrayNode)n).arrayType;
                    case ArrayNodeType.SetList:
                        n = ((ArrayNode)n).arrayType;
                        break;
                    default:
                        break;
                }
            }

            if( n is ArrayRangeNode )
                return ((ArrayRangeNode)n).arrayType;
            if( n is SetNode )
                return ((SetNode)n).ordinalSetType;

            return null;
        }

        /// <summary>
        /// Classifies a type node into a SourceTypeKind. Null means no type at all (EmptyType)
        /// while an EmptyNode counts as Simple; a constant expression is classified by the node it
        /// wraps, recursively. Any kind not matched in the switch is also Simple.
        /// </summary>
        internal static SourceTypeKind GetTypeKind(Node n)
        {
            if( n == null )
            {
                return SourceTypeKind.EmptyType;
            }

            if( n.kind == Node.Kind.EmptyNode )
                return SourceTypeKind.Simple;

            if( n.kind == Node.Kind.ConstExpr )
                return GetTypeKind( ( (ConstExprNode)n ).node );

            switch (n.kind)
            {
                // Generic type items are judged by their name: a dotted name is reduced to its
                // right part, a name that is not Unresolved is Simple, one with at least one
                // generic argument is Parametized, and everything else, including a missing name,
                // is Unresolved.
                case Node.Kind.GenericType:
                    {
                        TypeParameterItemNode tpin = (TypeParameterItemNode)n;
                        Node nm = tpin.name;
                        if (nm != null)
                        {
                            if (nm.kind == Node.Kind.Dotted)
                                nm = ((BinaryOp)nm).right;
                            Unresolved gtdecl = nm as Unresolved;
                            if (gtdecl == null)
                                return SourceTypeKind.Simple;
                            if( gtdecl.GenericParms != null && gtdecl.GenericParms.Count != 0 )
                                return SourceTypeKind.Parametized;
                        }
                        return SourceTypeKind.Unresolved;
                    }
                case Node.Kind.Unresolved:
                case Node.Kind.Dotted:
                    {
                        // Only an Unresolved node can carry generic arguments; a Dotted name goes
                        // straight to the name test. Example: an Unresolved name with one generic
                        // argument gives Parametized before its name is looked at.
                        if( n.kind == Node.Kind.Unresolved )
                        {
                            Unresolved u = (Unresolved)n;
                            if( u.GenericParms != null && u.GenericParms.Count != 0 )
                                return SourceTypeKind.Parametized;
                        }

                        string name = Node.NameOf(n).ToLower();

                        // The name "Text" in any letter case is reported as the Text kind; every
                        // other named type is Simple.
                        if (String.Compare(name, "text", true) == 0)
                        {
                            return SourceTypeKind.Text;
                        }

                        return SourceTypeKind.Simple;
                    }
                case Node.Kind.Array:
                case Node.Kind.Set:
                    return SourceTypeKind.Array;
                case Node.Kind.SubRange:
                case Node.Kind.EnumList:
                    return SourceTypeKind.Ordinal;
                case Node.Kind.StringType:
                    return SourceTypeKind.String;
                case Node.Kind.File:
                    return SourceTypeKind.File;
                case Node.Kind.Variant:
                    return SourceTypeKind.Variant;
                case Node.Kind.PointerType:
                    return SourceTypeKind.Pointer;
                case Node.Kind.DispInterface:
                    return SourceTypeKind.DispInterface;
                case Node.Kind.MethodPointer:
                    return SourceTypeKind.MethodPointer;
                default:
                    break;
            }

            return SourceTypeKind.Simple;
        }
        /// <summary>
        /// Ranks directives to fix their order in a method heading: reintroduce 1, overload 2,
        /// override, dynamic and virtual 3, calling conventions 4, sealed 5, abstract 6, hint
        /// directives 7. Zero marks a directive without a place in this order;
        /// PropertyPastePosition uses the ranks to find where a new directive goes.
        /// </summary>
        static int ModifierPriority(Modifiers m)
        {
            
            switch (m)
            {
                case Modifiers.Reintroduce:
                    return 1;
                case Modifiers.Overload:
                    return 2;
                case Modifiers.Override:
                case Modifiers.Dynamic:
                case Modifiers.Virtual:
                    return 3;

                case Modifiers.Register:
                case Modifiers.Cdecl:
                case Modifiers.Pascal:
                case Modifiers.Stdcall:
                case Modifiers.Safecall:
                    return 4;
                case Modifiers.Sealed:
                    return 5;
                case Modifiers.Abstract:
                    return 6;
                case Modifiers.Platform:
                case Modifiers.Deprecated:
                case Modifiers.Library:
                case Modifiers.Experimental:
                    return 7;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Maps the SciProperty values that have a ranked directive to their Modifiers value; every
        /// other property maps to Modifiers.None, which ModifierPriority ranks zero.
        /// </summary>
        static Modifiers SciPropertyToModifiers(SciProperty p)
        {
            switch (p)
            {
                case SciProperty.Reintroduce:
                    return Modifiers.Reintroduce;
                case SciProperty.Overload:
                    return Modifiers.Overload;
                case SciProperty.Dynamic:
                    return Modifiers.Dynamic;
                case SciProperty.Virtual:
                    return Modifiers.Virtual;
                case SciProperty.Override:
                    return Modifiers.Override;
                case SciProperty.Sealed:
                    return Modifiers.Sealed;
                case SciProperty.Abstract:
                    return Modifiers.Abstract;
                default:
                    return Modifiers.None;
            }
        }
        /// <summary> Takes method node and replaces its first line with new one.
        /// void ==> new_type, procedure ==> new_kw, function ==> new_kw.</summary>
        public static void TransformHeading(MethodNode mn, string new_kw, string new_type, IFileUpdater fu)
        {
            // For a procedure, ": new_type " is inserted after the parameter list, or after the
            // name when there are no parameters, and then the first "procedure".Length characters
            // at the node start are replaced by new_kw. The heading must therefore begin exactly
            // with that keyword at startLoc.
            if( mn.returnType == null )
            {
                if( new_type != null )
                {
                    int at = mn.parms != null ? mn.parms.endLoc : mn.name.endLoc;
                    fu.Replace(at, at, ": " + new_type + " ");
                }
                fu.Replace(mn.startLoc, mn.startLoc + "procedure".Length, new_kw);
            }
            else
            {
                // For a function, the return spec span is replaced by ": new_type" or removed when
                // new_type is null, and the first "function".Length characters are replaced.
                // Example: "function F: Integer" with new_kw "procedure" and new_type null becomes
                // "procedure F".
                fu.Replace(mn.returnType.startLoc, mn.returnType.endLoc, new_type != null ? ": " + new_type : string.Empty);
                fu.Replace(mn.startLoc, mn.startLoc + "function".Length, new_kw);
            }
        }

        /// <summary>Returns the position where a new global declaration goes, in the section named by the prefix of <c>text</c>.
        /// If no such section exists, the section keyword is put in front of <c>text</c>.</summary>
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here." )]
        internal static int GetPositionForNewGlobalVar(CompiledNode compiled, ref string text)
        {
            // Both prefixes are stripped from text by the DelphiStrings extract calls before the
            // section search, and the caller must paste the rewritten text at the returned offset.
            // ret stays 0 for kinds other than program, library and unit.
            int ret = 0;
            NodeList list = null;
            SciProperty visibility = DelphiStrings.ExtractVisibilityPrefix(ref text);

            SectionType section = DelphiStrings.ExtractSectionPrefix(ref text);
            // In a unit, Default or Published visibility puts the declaration in the interface
            // section; any other visibility puts it in the implementation section.
            bool unit_int = (visibility == SciProperty.Default || visibility == SciProperty.Published);  // For units.

            switch (compiled.kind)
            {
                case Node.Kind.Program:
                    {
                        ProgramNode prg = (ProgramNode)compiled;
                        if (prg.block != null && prg.block.kind == Node.Kind.CompoundBlock)
                        {
                            // Programs and libraries fall back to the block's paste position when
                            // no matching section exists.
                            ret = prg.block.pastePosition;

                            list = prg.block.block.declSections;
                        }

                        break;
                    }
                case Node.Kind.Library:
                    {
                        LibraryNode lib = (LibraryNode)compiled;

                        if (lib.block != null && lib.block.kind == Node.Kind.CompoundBlock)
                        {
                            ret = lib.block.pastePosition;

                            list = lib.block.block.declSections;
                        }

                        break;
                    }
                case Node.Kind.Unit:
                    {
                        UnitNode unit = (UnitNode)compiled;

                        if (unit_int)
                        {
                            // The interface fallback is the start of the implementation section,
                            // so a new interface section lands just before it.
                            ret = unit.implementationSection.startLoc;
                            list = unit.interfaceSection.section;
                        }
                        else
                        {
                            // Without an initialization block, at the end of the implementation section.
                            ret = unit.initSection != null ? unit.initSection.startLoc : unit.implementationSection.section.endLoc;
                            list = unit.implementationSection.section;
                        }

                        break;
                    }

                default:
                    break;
            }

            // Var is the default; any unrecognized section value is set to Var, so a new header
            // below is written for the var section.
            Node.Kind nk = Node.Kind.VarSection;

            switch (section)
            {
                case SectionType.Const:
                    nk = Node.Kind.ConstSection;
                    break;
                case SectionType.ThreadVar:
                    nk = Node.Kind.ThreadvarSection;
                    break;
                case SectionType.ResourceString:
                    nk = Node.Kind.ResourceStringSection;
                    break;
                default:
                    section = SectionType.Var;
                    break;
            }

            // The first existing section of the wanted kind wins: text only gains a leading
            // newline and goes to that section's end. Otherwise a section header with newlines is
            // put in front of text and the fallback position from the switch is returned.
            foreach (Node n in list)
            {
                if (n != null && n.kind == nk)
                {
                    // This is a section we need
                    text = "\n" + text;
                    // return last variable declaration position
                    return ((SectionNode)n).endLoc;
                }
            }

            // There is no section like we need
            text = "\n" + DelphiStrings.SectionToString(section) + "\n" + text;

            return ret;
        }

        /// <summary> Returns code block position for caret. It's before %last_statement% or begin %method_decls% %last_statement% end.</summary>
        internal static int GetPositionForNewImpl(CompiledNode compiled)
        {
            // In a program or library a new implementation goes before the main block's
            // statements, via PasteBeforeLocation; in a unit it goes at the end of the
            // implementation section. If a program or library lacks the expected blocks, or the
            // kind is anything else, the end of the compiled node is used.
            switch (compiled.kind)
            {
                case Node.Kind.Program:
                    {
                        ProgramNode prg = (ProgramNode)compiled;

                        if (prg.block != null && prg.block.kind == Node.Kind.CompoundBlock &&
                            prg.block.block != null && prg.block.block.kind == Node.Kind.ImplementationBlock)
                        {
                            return prg.block.block.statements.PasteBeforeLocation;
                        }

                        break;
                    }
                case Node.Kind.Library:
                    {
                        LibraryNode lib = (LibraryNode)compiled;

                        if (lib.block != null && lib.block.kind == Node.Kind.CompoundBlock &&
                            lib.block.block != null && lib.block.block.kind == Node.Kind.ImplementationBlock)
                        {
                            return lib.block.block.statements.PasteBeforeLocation;
                        }

                        break;
                    }
                case Node.Kind.Unit:
                    {
                        UnitNode unit = (UnitNode)compiled;

                        return unit.implementationSection.section.endLoc;
                    }

                default:
                    break;
            }

            return compiled.endLoc;
        }



        // This function calculates position of text in n for properties:
        // Private, protected, public, published, static, virtual, abstract
        static int PropertyPastePosition(NamedNode node, SciProperty p, ref string text)
        {
            // Chooses where the text for property p goes on a node and adjusts text to fit that
            // spot, so the adjusted text and the returned offset belong together.
            if( node is MethodNode )
            {
                // Static on a method goes in front of the heading, after any attributes, with a
                // trailing space.
                if( p == SciProperty.Static )
                {
                    text = text + " ";
                    return node.nonAttrStart;
                }

                // For other method properties the text gains a semicolon and goes before the
                // existing directive with the lowest rank not below the new one's rank, or at the
                // node end if there is none. Example: with "override; stdcall;" and p Overload
                // (rank 2), override (3) is picked over stdcall (4), so the overload text plus ";"
                // lands before override.
                int end = node.endLoc;              // offset in text to place property
                int offset = int.MaxValue;          // current used property priority
                int pp = ModifierPriority(SciPropertyToModifiers(p));      // priority of property

                text = text + ";";

                // A rank of zero, as for visibility and other unranked properties, skips the
                // search and appends at the node end.
                if( pp > 0 ) // ignore missing properties
                {
                    for(Modifier m = node.directives; m != null; m = m.next)
                    {
                        int mp = ModifierPriority(m.modifier);
                        // On equal rank the earliest directive wins, since a later one starts
                        // after the current end and fails the last test.
                        if( mp >= pp )
                            if( mp <= offset )
                                if( m.startLoc < end )
                                {
                                    offset = mp;
                                    end = m.startLoc;
                                }
                    }
                }

                return end;
            }
            else
            {
                // Classes take the text at their modifier place, padded with spaces on both sides.
                if( node is ClassNode )
                {
                    text = " " + text + " ";
                    return ((ClassNode)node).modifiersPlace;
                }
                else
                {
                    if( node is PropertyNode && p == SciProperty.Static )
                    {
                        text = text + " ";
                        return node.nonAttrStart;
                    }
                    else
                    {
                        // Other nodes put the text before their first directive with a trailing
                        // space, or at the node end followed by a semicolon when they have no
                        // directives.
                        if( node.directives != null )
                        {
                            text = text + " ";
                            return node.directives.startLoc;
                        }
                        else
                        {
                            text = text + ";";
                            return node.endLoc;
                        }
                    }
                }
            }
        }
        // This function tests that:
        // Modifier exists in nn and and we can change it to p
        // The simplest case is class modifiers, but we allow some tricks for
        // methods.
        static Modifier modifier_to_replace(NamedNode nn, SciProperty p)
        {
            // Returns an existing directive that p may overwrite instead of adding a second one:
            // abstract or sealed on a class, or virtual or override on a method when p is one of
            // those two. Other node kinds, and methods with other properties, get null.
            SciPropertiesAsFlags acceptable_modifiers = SciPropertiesAsFlags.None;
            if( nn is ClassNode )
                acceptable_modifiers = SciPropertiesAsFlags.Abstract | SciPropertiesAsFlags.Sealed;
            else if( nn is MethodNode )
            {
                if( p == SciProperty.Override || p == SciProperty.Virtual )
                    acceptable_modifiers = SciPropertiesAsFlags.Virtual | SciPropertiesAsFlags.Override;
            }
            else
                return null;

            for(Modifier m = nn.directives; m != null; m = m.next)
            {
                SciPropertiesAsFlags m1 = NodeModifierToProperty(m);
                if( ( m1 & acceptable_modifiers ) != SciPropertiesAsFlags.None )
                {
                    // When the next directive starts inside this one's span, the returned
                    // directive's endLoc is cut to one before that start, so overwriting it does
                    // not reach into the next directive.
                    if( m.next != null && m.next.startLoc < m.endLoc && m.next.startLoc > m.startLoc )
                        m.endLoc = m.next.startLoc - 1;
                    return m;
                }
            }

            return null;
        }
        // This function deletes the modifiers of node that carry property p
        internal static void ClearProperty(NamedNode node, SciProperty p, IFileUpdater fu)
        {
            // Removes every directive whose flags contain p; the loop does not stop at the first
            // one. The test shifts 1 by p's numeric value, so it relies on each property's flag
            // bit sitting at that property's ordinal.
            for(Modifier m = node.directives; m != null; m = m.next)
            {
                SciPropertiesAsFlags m1 = NodeModifierToProperty(m);
                if( ( ( (long)m1 ) & ( 1L << (int)p ) ) != 0 )
                {
                    int m2 = m.endLoc;
                    // The same overlap trim as in modifier_to_replace: the deleted span stops
                    // where the next directive begins.
                    if( m.next != null && m.next.startLoc < m.endLoc && m.next.startLoc > m.startLoc )
                        m2 = m.next.startLoc;
                    // An override directive also carries the Virtual flag, so clearing Virtual
                    // deletes override too, while clearing Override rewrites it as virtual.
                    if( p == SciProperty.Override )
                    {
                        // Without override the method stays virtual.
                        fu.Replace(m.startLoc, m2, DelphiStrings.GetPropertyText(SciProperty.Virtual, true, false) + " ");
                    }
                    else
                    {
                        fu.Replace(m.startLoc, m2, "");
                    }
                }
            }
        }
        // This function inserts the modifier for property p into nn, unless it is there already
        internal static void InsertProperty(NamedNode nn, SciProperty p, Helper h, IFileUpdater fu)
        {
            // Does nothing when any directive already carries p; because override carries the
            // Virtual flag, asking for Virtual on an override method leaves it unchanged.
            for(Modifier m = nn.directives; m != null; m = m.next)
            {
                SciPropertiesAsFlags m1 = NodeModifierToProperty(m);
                if( ( ( (long)m1 ) & ( 1L << (int)p ) ) != 0 )
                    return;
            }
            // The text depends on whether the node is a member of a type and whether it is a field
            // declaration, so one property may be worded differently per node.
            string text = DelphiStrings.GetPropertyText(p, h.Identification.isMember(nn.Convert()), nn.kind == Node.Kind.VarsDeclaration);
            Modifier m2 = modifier_to_replace(nn, p);
            // A compatible directive is overwritten in place, for example virtual becomes
            // override; otherwise the text goes where PropertyPastePosition says, after that call
            // has adjusted it.
            if( m2 != null )
            {
                fu.Replace(m2.startLoc, m2.endLoc, text);
                return;
            }
            int p0 = PropertyPastePosition(nn, p, ref text);
            fu.Replace(p0, p0, text);
        }
        /// <summary>
        /// Translates one parsed directive into property flags. Register, platform, deprecated,
        /// message, library, experimental, reintroduce and inline all map to the Reintroduce flag.
        /// Override sets both Virtual and Override, both abstract forms set Abstract, and unlisted
        /// directives give None.
        /// </summary>
        internal static SciPropertiesAsFlags NodeModifierToProperty(Modifier m)
        {
            SciPropertiesAsFlags p = SciPropertiesAsFlags.None;
            switch( m.modifier )
            {
                case Modifiers.Register:
                case Modifiers.Platform:
                case Modifiers.Deprecated:
                case Modifiers.Message:
                case Modifiers.DirectiveMessage:
                case Modifiers.Library:
                case Modifiers.Experimental:
                case Modifiers.Reintroduce:
                case Modifiers.Inline:
                    p |= SciPropertiesAsFlags.Reintroduce;
                    break;
                case Modifiers.Overload:
                    p |= SciPropertiesAsFlags.Overload;
                    break;
                case Modifiers.Class:
                    p |= SciPropertiesAsFlags.ClassVar;
                    break;
                case Modifiers.Static:
                    p |= SciPropertiesAsFlags.Static;
                    break;
                case Modifiers.Delayed:
                    p |= SciPropertiesAsFlags.Delayed;
                    break;
                case Modifiers.Assembler:
                    p |= SciPropertiesAsFlags.Assembler;
                    break;
                case Modifiers.Virtual :
                    p |= SciPropertiesAsFlags.Virtual;
                    break;
                case Modifiers.Override :
                    p |= SciPropertiesAsFlags.Virtual;
                    p |= SciPropertiesAsFlags.Override;
                    break;
                case Modifiers.Operator :
                    p |= SciPropertiesAsFlags.Operator;
                    break;
                case Modifiers.Dynamic :
                    p |= SciPropertiesAsFlags.Dynamic;
                    break;
                case Modifiers.Sealed :
                    p |= SciPropertiesAsFlags.Sealed;
                    break;
                case Modifiers.Abstract :
                case Modifiers.AbstractClass :
                    p |= SciPropertiesAsFlags.Abstract;
                    break;
                case Modifiers.Stdcall :
                    p |= SciPropertiesAsFlags.Stdcall;
                    break;
                case Modifiers.Safecall :
                    p |= SciPropertiesAsFlags.Safecall;
                    break;
                case Modifiers.Cdecl :
                    p |= SciPropertiesAsFlags.Cdecl;
                    break;
                case Modifiers.Pascal :
                    p |= SciPropertiesAsFlags.Pascal;
                    break;
                default:
                    break;
            }
            return p;
        }
        /// <summary>
        /// Tests a position against an anchor: with before set it must be at or before the anchor,
        /// otherwise at or after it, and an anchor of zero accepts any position. Example: anchor
        /// 300 with before set accepts 250 and 300 but not 310.
        /// </summary>
        static bool good_pos(int pos, bool before, int anchor_pos)
        {
            if( anchor_pos == 0 )
            {
                // Section is default/public
                return true;
            }
            if( before )
            {
                return pos <= anchor_pos;
            }
            else
            {
                return pos >= anchor_pos;
            }
        }

        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here." )]
        internal static SciProperty Visibility2Property(Visibility v)
        {
            // Maps parser visibility to SciProperty. Both introduced forms map to Default, Absent
            // to NotPresent and anything else to Invalid, so those never equal a requested
            // visibility such as Public.
            switch (v)
            {
                case Visibility.Private:
                    return SciProperty.Private;
                case Visibility.Protected:
                    return SciProperty.Protected;
                case Visibility.Public:
                    return SciProperty.Public;
                case Visibility.Internal:
                    return SciProperty.PublicInternal;
                case Visibility.Published:
                    return SciProperty.Published;
                case Visibility.IntroducedPrivate:
                case Visibility.IntroducedProtected:
                    return SciProperty.Default;
                case Visibility.Absent:
                    return SciProperty.NotPresent;
                default:
                    return SciProperty.Invalid;
            }
        }

        /// <summary>
        /// Moves a member into a class section of another section type, such as const or class var,
        /// by deleting its text and reinserting it.
        /// </summary>
        internal static void UpdateMemberSection(DelphiField member, SectionType new_section, IFileUpdater fu, bool before, int anchor_pos)
        {
            Node t = fu.Get(member).Convert();  // Node corresponding to this member.
            ClassSectionNode csn = ( t is ScopedNode ) ? ( (ScopedNode)t ).sectionNode : null;
            // For a fake field the class section comes from the wrapped declaration.
            if( t is FakeFieldNode && ( (FakeFieldNode)t ).field != null 
                    && ( (FakeFieldNode)t ).field is ScopedNode )
                csn = ( ( (FakeFieldNode)t ).field as ScopedNode ).sectionNode;

            // Nothing changes when the member already sits in a section of the wanted type.
            if( csn.sectionType == new_section )
            {
                return;
            }
            // The class children are fetched before the delete; the member is moved among them to
            // the new offset at the end.
            Childs cls = ((SourceClassPart)member.ContainingScope).childs;
            // A section with a single entry is changed only when that entry is a field declaration
            // whose name is not a plain Unresolved node; the cast to FieldNode is reached only
            // after the kind check passes.
            if( csn.Count == 1 )
            {
                if( csn[0].kind != Node.Kind.VarsDeclaration || ( (FieldNode)csn[0] ).name.kind == Node.Kind.Unresolved )
                {
                    return;
                }
            }
            // The paste text keeps the member's visibility, which is split off for InsertMember;
            // the old section keyword is dropped and the new section's text is put in front.
            string text = member.GetTextToPaste(((SciMember)member).ContainingClass.Kind);
            SciProperty vis = DelphiStrings.ExtractVisibilityPrefix(ref text);
            DelphiStrings.ExtractSectionPrefix(ref text);
            text = DelphiStrings.SectionToString(new_section) + text;

            // The text has been read by now; only afterwards is the member's source removed.
            member.TextualDelete();

            Node container = fu.Get(member.ContainingClass).Convert();
            // The old class section is passed as the placement hint, so the member lands near its
            // previous spot when a fitting section is found there.
            int pos = InsertMember(text, container as AggregateNode, vis, fu, csn, before, anchor_pos, member);

            cls.MoveToPos(pos, member);
        }
        /// <summary> Returns a position in class section <c>csn</c> for insertion of variable in class section csn.</summary>
        static int getVarInsertPos(ClassSectionNode csn, bool isConst, ref string declarationText)
        {
            // Returns the end of the last field in the section's first run of consecutive fields.
            // Example: entries [method, field a, field b, method, field c] give the end of b,
            // since the scan stops at the first non-field after a field. Without fields, the
            // section's general insertion point is used.
            int pos;
            Node last_var = null;
            foreach( Node n in csn )
            {
                if( n.kind != Node.Kind.VarsDeclaration && last_var != null )
                    break;
                if( n.kind == Node.Kind.VarsDeclaration )
                    last_var = n;
            }

            if( last_var != null )
            {
                pos = last_var.endLoc;
            }
            else
                pos = ClassSectionNode_Helper.getClassSectionInsertionPoint(csn);
            return pos;
        }
        /// <summary> Returns a position in class section <c>csn</c> for insertion of procedure in class section <c>csn</c>.</summary>
        static int getProcInsertPos(ClassSectionNode csn, int anchorPos)
        {
            // Places a method at the section end, or at the anchor when the anchor lies further
            // on. Example: section end 500 and anchor 620 give 620; an anchor of 0 leaves 500.
            int pos = csn.endLoc;
            if( anchorPos > 0 && pos < anchorPos )
                pos = anchorPos;
            return pos;
        }

        /// <summary> Checks if <c>ClassSectionNode</c> contain type section.</summary>
        /// <param name="csn">Class section we are checking.</param>
        internal static bool hasTypeSection(ClassSectionNode csn)
        {
            // A null section counts as having no type section.
            if( csn == null )
                return false;

            foreach(Node n in csn)
                if( n.kind == Node.Kind.TypeSection )
                    return true;
            return false;
        }

        /// <summary> Inserts member defined in <c>text</c> into class <c>into</c>, some section <c>new_visibility</c> and class section <c>near_class_sect</c></summary>
        internal static int InsertMember(string text, AggregateNode into, SciProperty new_visibility, IFileUpdater fu, ClassSectionNode near_class_sect, bool before, int anchor_pos, SourceObject member)
        {
            // Inserts member text into a class body and returns the offset used. Three cases are
            // handled in turn: a class without a member list, a nested type declaration (text
            // starting "type\n"), and an ordinary member, for which a class section with the
            // requested visibility and section type is preferred, then an approximately fitting
            // one, and finally a new visibility section.
            bool isVar = member is DelphiField;
            bool isConst = member is SciElement && ( (SciElement)member ).SciProperties[SciProperty.Const];
            bool isClassVar = ( near_class_sect != null ) && ( near_class_sect.sectionType == SectionType.ClassVar );
            int pos = into.EndClassPastePosition;
            ClassSectionNode possible_section = null;   // Section, having the required visibility and sectionType, but it is single, and we may add our member even though it is forward.
            ClassSectionNode required_section = null;   // Section, having the required visibility and sectionType.

            // A class without a member list gets a whole body at the class paste position: the
            // visibility keyword (left out for nested types), the text and a closing "end".
            if( into.members == null )
            {
                if( !text.StartsWith("type\n") )
                    text = " " + DelphiStrings.GetPropertyText(new_visibility, true, false) + "\n" + text;
                fu.Replace(pos, pos, text + "\nend");
                return pos;
            }

            // Nested types go into an existing type section when one is found, and the "type"
            // keyword is then cut from the text so it is not written twice.
            if( text.StartsWith("type\n") )
            {
                pos = into.start_body_position;

                bool typeBefore = false;

                int classVarPosition = -1;
                int personalPosition = -1;

                // The search stops after a top-level type section is taken; one inside a class
                // section only stops it when that section's visibility matches. For entries at or
                // after the current position, the first property and the first field are
                // remembered.
                foreach( Node n in into.members )
                {
                    if( typeBefore )
                        break;
                    if( n.kind == Node.Kind.TypeSection )
                    {
                        SectionNode sect = (SectionNode)n;
                        pos = sect.NewTypePastePosition;
                        text = text.Substring("type\n".Length);
                        typeBefore = true;
                    }
                    else
                        if( n.kind == Node.Kind.Aggregate )
                        {
                            foreach( Node field in n )
                            {
                                if( field.startLoc >= pos )
                                {
                                    if( field.kind == Node.Kind.TypeSection )
                                    {
                                        pos = ( (SectionNode)field ).NewTypePastePosition;
                                        text = text.Substring("type\n".Length);
                                        typeBefore = Visibility2Property(( (ClassSectionNode)n ).visibility) == new_visibility;
                                    }
                                    else
                                        if( field.kind == Node.Kind.ClassProperty )
                                        {
                                            if( personalPosition < 0 )
                                                personalPosition = field.startLoc;
                                        }
                                        else
                                            if( field.kind == Node.Kind.VarsDeclaration )
                                            {
                                                if( classVarPosition < 0 )
                                                    classVarPosition = field.startLoc;
                                            }
                                }
                            }
                        }
                }
                // When the type would go in front of a field with no property in between, a var or
                // const keyword is written before that field, so the fields after the inserted
                // type are again introduced by a keyword. Example: pos 100, field at 150 and
                // property at 120 adds nothing; with no property (-1) the keyword is added.
                if( pos < classVarPosition )
                    if( personalPosition < pos || personalPosition > classVarPosition )
                        fu.Replace(classVarPosition, classVarPosition, ( isConst ? "const\n" : "var\n" ) + " ");
                fu.Replace(pos, pos, " " + text);
                return pos;
            }

            // With before set, the fallback position becomes the start of the class's usable body
            // instead of its end.
            if( before )
                pos = into.getUsefulBodyStartPosition();

            // The section prefix is read from a copy, so text keeps its keyword until a matching
            // section is found.
            string inputText = text;
            SectionType section = DelphiStrings.ExtractSectionPrefix(ref inputText);

            // Threadvar and resourcestring sections are kept only for the generic platform file;
            // elsewhere threadvar becomes class var and resourcestring becomes const, and text is
            // rebuilt with that keyword.
            if( ( section == SectionType.ThreadVar || section == SectionType.ResourceString ) && !( fu.File.platformFile is DelphiGenericFactory.PlatformFileImpl ) )
            {
                if( section == SectionType.ThreadVar )
                {
                    section = SectionType.ClassVar;

                    text = "class var\n" + inputText;
                }
                else
                {
                    section = SectionType.Const;
                    text = "const\n" + inputText;
                }
            }
            else
                if( isConst )
                {

                    // Constant members, and members whose hint section is a class var section, get
                    // that keyword even when their text had none.
                    section = SectionType.Const;

                    text = "const\n" + inputText;
                }
                else
                    if( isClassVar )
                    {

                        section = SectionType.ClassVar;

                        text = "class var\n" + inputText;
                    }

            // With a hint section, only class sections in the run around the hint are candidates.
            // Each non-section member before the hint resets the candidates and records its end,
            // and the first non-section member after the hint ends the search; within the run,
            // later matches overwrite earlier ones.
            if( near_class_sect != null )
            {

                ClassSectionNode cs = null;

                bool foundNearClassSect = false;

                bool vars_and_structures_before;

                // lastMemberPosition starts at the helper's first insertion point for this member
                // kind and moves to the end of each non-section member passed.
                int lastMemberPosition = InsertionHelper.getFirstInsertionPoint(into, isVar, out vars_and_structures_before);

                foreach( Node n in into.members )
                {

                    if( n is ClassSectionNode )
                    {

                        cs = (ClassSectionNode)n;

                        // Sections that hold a type section are skipped entirely, even when they
                        // are the hint.
                        if( !hasTypeSection(cs) )
                        {

                            if( n == near_class_sect )
                            {

                                foundNearClassSect = true;

                            }

                            // A candidate needs an explicit visibility equal to the requested one
                            // and a non-empty span. A plain or const section at a good position is
                            // a possible target; one of exactly the wanted section type is the
                            // required target. good_pos passes when either end of the section
                            // satisfies the anchor rule.
                            if( cs.visibility != Visibility.Absent &&
                                Visibility2Property(cs.visibility) == new_visibility &&
                                cs.startLoc < cs.endLoc )
                            {

                                if( ( cs.sectionType == SectionType.Undefined || cs.sectionType == SectionType.Const ) &&
                                        ( good_pos(cs.endLoc, before, anchor_pos) || good_pos(cs.startLoc, before, anchor_pos) ) )
                                {

                                    possible_section = cs;

                                }

                                if( cs.sectionType == section && ( good_pos(cs.endLoc, before, anchor_pos) || good_pos(cs.startLoc, before, anchor_pos) ) )
                                {

                                    required_section = cs;

                                }

                            }

                        }

                    }
                    else
                    {

                        if( foundNearClassSect )
                        {

                            break;

                        }

                        // The required location is before cs.

                        cs = null;

                        possible_section = null;

                        required_section = null;

                        lastMemberPosition = n.endLoc;

                    }

                }

                // If the hint is not among the class sections, no candidate is kept and the code
                // goes on as if nothing fitted.
                if( !foundNearClassSect )  // If the template is bad, we stil have to check section types.
                {

                    possible_section = null;

                    required_section = null;

                }

                // With the hint found but nothing fitting, the member goes at lastMemberPosition
                // when before is set or no class section was seen, and otherwise at the end of the
                // last class section visited.
                if( foundNearClassSect && possible_section == null && required_section == null )
                {
                    // We have a template; and have not found any of corresponding sections.
                    if( before || cs == null )
                    {

                        pos = lastMemberPosition;

                    }
                    else
                    {
                        pos = cs.endLoc;
                    }
                }

            }
            else    // Without a template, search the whole class.
            {

                // Without a hint the whole class is searched: the first plain section with the
                // requested visibility is possible, and the first section of exactly the wanted
                // type is required and ends the search. Unlike the hinted search, sections holding
                // type sections are not skipped here.
                foreach( Node n in into.members )
                {

                    if( n is ClassSectionNode )
                    {

                        ClassSectionNode cs = (ClassSectionNode)n;

                        if( Visibility2Property(cs.visibility) == new_visibility )
                        {

                            if( cs.sectionType == SectionType.Undefined && possible_section == null )
                            {
                                possible_section = cs;
                            }

                            if( cs.sectionType == section )
                            {
                                required_section = cs;
                                break;
                            }
                        }
                    }
                }

            }
            // If we have a section, that we need
            if( required_section != null )
            {
                // An exact match takes the text without its section keyword, since the section
                // already supplies it; an approximate match keeps the keyword, so a const member
                // placed in a plain section arrives with "const" in front.
                possible_section = required_section;
                text = inputText;
            }

            // Or if we have a section, that approximately fits
            if( possible_section != null )
            {

                // In plain, class var and const sections, fields go after the first run of fields
                // and methods go at the section end or anchor. For other section types with before
                // set, the member goes after the last entry ending before the anchor, or at the
                // section end when the first entry already reaches it. Example: entries ending at
                // 120, 180 and 260 with anchor 200 give 180.
                switch( section )
                {

                    case SectionType.Undefined:

                    case SectionType.ClassVar:

                    case SectionType.Const:

                        pos = isVar ? getVarInsertPos(possible_section, isConst, ref text) : getProcInsertPos(possible_section, anchor_pos);

                        break;

                    default:

                        if( before )
                        {
                            pos = possible_section.endLoc;
                            foreach( Node n in possible_section )
                            {
                                if( n.endLoc >= anchor_pos )
                                    break;
                                pos = n.endLoc;
                            }
                        }
                        else
                        {
                            pos = isVar ? getVarInsertPos(possible_section, isConst, ref text) : getProcInsertPos(possible_section, anchor_pos);
                        }

                        break;

                }

                // A leading space separates the inserted text from whatever precedes it.
                fu.Replace(pos, pos, " " + text);

                return pos;

            }

            // If we have nothing; an interface has no visibility sections
            text = "\n" + ( into is InterfaceNode ? "" : DelphiStrings.GetPropertyText(new_visibility, true, false) ) + "\n" + text;

            // Nothing fitted: a new visibility keyword framed by newlines opens a section for the
            // member at pos, and interfaces get only the newlines.
            fu.Replace(pos, pos, text);

            return pos;

        }

        /// <summary>
        /// Changes a member's visibility in place by splitting its class section around it rather
        /// than moving its text: the new keyword goes in front of the member and, when members
        /// follow, the old keyword is restored after it. Example: "public a; b; c;" with b set to
        /// private reads "public a; private b; public c;". Opens and disposes its own updater.
        /// </summary>
        internal static void SetMemberVisibility(SourceMember member, SciProperty new_visibility)
        {
            using( IFileUpdater fu = member.file.GetUpdater() )
            {
                AggregateNode container = (AggregateNode)fu.Get(member.Owner).Convert();
                Node t = fu.Get(member).Convert();
                // Fields of a variant record case are left unchanged.
                if( t.kind == Node.Kind.FakeCaseField )
                    return;
                // The wrapped declaration gives the real text span and comment; the original node
                // is still used to find the class section.
                Node unwrapped = t;
                if( unwrapped is FakeFieldNode )
                    unwrapped = ( (FakeFieldNode)unwrapped ).field;
                else if( unwrapped is FakeNode )
                    unwrapped = ( (FakeNode)unwrapped ).innerNode;
                ClassSectionNode SectionNode = t.GetClassSection(container);
                Node before, after;
                AlgUtil.FindSibling(SectionNode, unwrapped, out before, out after);
                ClassSectionNode NewSection = null;
                // A member that is first in its section changes the visibility at the section
                // head.
                if( before == null )
                {
                    string insert = "" + DelphiStrings.GetPropertyText(new_visibility, true, false) + " ";
                    // In a plain section an explicit visibility keyword is overwritten; without
                    // one, the keyword goes before the member or its leading comment, followed by
                    // a newline when there is a comment.
                    if( SectionNode.sectionType == SectionType.Undefined )
                    {
                        // old was default section
                        if( SectionNode.visibilityEnd != 0 )
                            fu.Replace(SectionNode.visibilityStart, SectionNode.visibilityEnd, insert);
                        else
                        {
                            int pos = ( unwrapped.comment != null ) ? unwrapped.comment.startLoc : unwrapped.startLoc;
                            if( unwrapped.comment != null )
                                insert += "\n";
                            fu.Replace(pos, pos, insert);
                        }
                    }
                    else
                    {
                        // A const or class var section keeps its keyword, so NewSection is set for
                        // the restore step below. An empty plain section directly in front of it
                        // is overwritten by the keyword; otherwise the keyword is added before the
                        // section.
                        NewSection = SectionNode;
                        AlgUtil.FindSibling(container.members, SectionNode, out ClassSectionNode prev_section, out ClassSectionNode next_section);
                        if( prev_section.sectionType == SectionType.Undefined && prev_section.Count == 0 )
                            fu.Replace(prev_section.startLoc, prev_section.endLoc, insert);
                        else
                            fu.Replace(SectionNode.startLoc, SectionNode.startLoc, insert);
                    }
                }
                else
                {
                    string insert = "" + DelphiStrings.GetPropertyText(new_visibility, true, false) + " ";
                    // In the middle of a section, the keyword goes before the member or its
                    // comment, and NewSection is set for non-plain sections.
                    if( SectionNode.sectionType != SectionType.Undefined )
                        NewSection = SectionNode;
                    Node position = ( unwrapped.comment != null ) ? unwrapped.comment : unwrapped;
                    if( unwrapped.comment != null )
                        insert += "\n";

                    // A field with its own section keyword takes the visibility keyword in front
                    // of that keyword; a field without one in a const or class var section gets
                    // that section's keyword appended, so it stays in that section kind.
                    if( member.Kind == SciElementKind.Field )
                    {
                        Node type_section_keyword = GetFieldKeyword(unwrapped, SectionNode);
                        if( type_section_keyword != null )
                            position = type_section_keyword;
                        else
                            if( SectionNode.sectionType != SectionType.Undefined )
                            insert += SectionToString(SectionNode) + " ";
                    }
                    fu.Replace(position.startLoc, position.startLoc, insert);
                }
                // When members follow, the old visibility and, for const or class var sections,
                // the section keyword are inserted after the member so the following members keep
                // their old placement.
                if( after != null )
                {
                    SciProperty old_visibility = Visibility2Property(SectionNode.visibility);
                    string insert = "\n" + DelphiStrings.GetPropertyText(old_visibility, true, false) + " ";
                    if( NewSection != null )
                        insert += SectionToString(NewSection) + " ";
                    fu.Replace(unwrapped.endLoc, unwrapped.endLoc, insert);
                }
            }
        }
        /// <summary>
        /// Changes the visibility of a nested type by splitting its type section and class section
        /// around it, merging it with a neighbouring section of the same visibility where possible.
        /// Opens and disposes its own updater.
        /// </summary>
        internal static void SetInnerClassVisibility(SourceObject innerClass, SciProperty new_visibility)
        {
            using( IFileUpdater fu = innerClass.file.GetUpdater() )
            {
                Node t = fu.Get(innerClass).Convert();
                SectionNode sect = null;
                // The type section comes from the aggregate, the enumeration or, for a procedural
                // type wrapped in a FakeNode, the method node, and t is unwrapped so the sibling
                // search uses the real declaration.
                if( t is AggregateNode )
                    sect = ( (AggregateNode)t ).typeSection;
                else if( t is EnumNode )
                    sect = ( (EnumNode)t ).typeSection;
                else if( t is FakeNode )
                {
                    sect = ( (MethodNode)( (FakeNode)t ).innerNode ).typeSection;
                    t = ( (FakeNode)t ).innerNode;
                }
                ClassSectionNode csn = sect.sectionNode;
                string text = DelphiStrings.GetPropertyText(new_visibility, false, false);
                // new_sect_text holds the old visibility text, used to restore it for declarations
                // after the type.
                string new_sect_text = ( csn != null ) ? DelphiStrings.GetPropertyText(Visibility2Property(csn.visibility), false, false) : null;
                Node before, after;
                AlgUtil.FindSibling(sect.nodes, t, out before, out after);
                // When another type precedes it in the same type section, a new visibility keyword
                // and "type" are opened right before the type or its comment.
                if( before != null )
                {
                    string s = "" + text + " type ";
                    int pos = ( t.comment != null ) ? t.comment.startLoc : t.startLoc;
                    if( t.comment != null )
                        s += " ";
                    fu.Replace(pos, pos, s);
                }
                else
                {
                    // A type that is first in its section tries to merge with the neighbouring
                    // class sections, and only a merge with the preceding one replaces the keyword
                    // edit below. The container is looked up as a ClassNode; for any other
                    // container the cast gives null and no merge is tried.
                    bool old_joined = false;
                    Node containing_sect;
                    AggregateNode containing_class = fu.Get(innerClass.ContainingScope).Convert() as ClassNode;
                    if( containing_class != null )
                    {
                        AlgUtil.FindSibling(containing_class.members, sect.sectionNode, out containing_sect, out Node next_sect);
                        if( containing_sect != null )
                            old_joined = JoinSectionBefore(fu, sect, csn, text, containing_sect);
                        if( next_sect is ClassSectionNode )
                            JoinSectionAfter(fu, text, (ClassSectionNode)next_sect, after);
                    }
                    if( !old_joined )
                    {
                        // Without a merge, the explicit visibility keyword is overwritten when
                        // this type section is the first entry of its class section; otherwise the
                        // keyword is inserted before the type section.
                        if( csn != null && csn.visibilityEnd != 0 && csn[0] == sect )
                            fu.Replace(csn.visibilityStart, csn.visibilityEnd, text);
                        else
                            fu.Replace(sect.startLoc, sect.startLoc, text + " ");
                    }
                }
                // Types after this one in the same type section get the old visibility and a fresh
                // "type" after it, so they keep their visibility.
                if( after != null )
                {
                    string s = "" + new_sect_text + " type ";
                    fu.Replace(t.endLoc, t.endLoc, s);
                }
                else
                {
                    // When the type was last in its type section, the next entry of the class
                    // section gets the old visibility in front of it, or in front of its own field
                    // keyword if it has one.
                    object prev_node, next_node;
                    AlgUtil.FindSibling(csn, sect, out prev_node, out next_node);
                    if( next_node != null )
                    {
                        Node type_section_keyword = GetFieldKeyword((Node)next_node, csn);
                        if( type_section_keyword != null )
                            fu.Replace(type_section_keyword.startLoc, type_section_keyword.startLoc, "" + new_sect_text + " ");
                        else
                            fu.Replace(((Node)next_node).startLoc, ((Node)next_node).startLoc, "" + new_sect_text + " ");
                    }
                }
            }
        }
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here." )]
        static bool JoinSectionBefore(IFileUpdater fu, SectionNode type_sn, ClassSectionNode vis_sn, string newVisibilityText, Node prevSection)
        {
            // Merges a type section into the previous class section when both have the same
            // visibility text and that section ends with a type section. The current visibility
            // keyword and the span from this type section's start to its first declaration, its
            // "type" keyword, are removed. Returns whether the merge happened.
            bool res = false;
            string old = DelphiStrings.GetPropertyText(Visibility2Property(((ClassSectionNode)prevSection).visibility), false, false);
            if( newVisibilityText == old )
            {
                Node last = AlgUtil.Last((ClassSectionNode)prevSection);
                if( last.kind == Node.Kind.TypeSection )
                {
                    // Sections can be joined

                    fu.Replace(vis_sn.visibilityStart, vis_sn.visibilityEnd, string.Empty);
                    fu.Replace(type_sn.startLoc, type_sn.nodes[0].startLoc, string.Empty);
                    res = true;
                }
            }
            return res;
        }
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here." )]
        static bool JoinSectionAfter(IFileUpdater fu, string newVisibilityText, ClassSectionNode nextSection, Node next)
        {
            // Mirror of JoinSectionBefore for the following class section: when its visibility
            // text equals the new one and it begins with a type section whose first declaration is
            // next, or next is null, its visibility keyword and "type" keyword are removed so its
            // declarations join the moved type.
            bool res = false;
            string old = DelphiStrings.GetPropertyText(Visibility2Property(nextSection.visibility), false, false);
            if( newVisibilityText == old )
            {
                Node type = nextSection[0];
                if( type.kind == Node.Kind.TypeSection && type is SectionNode )
                    if( next == null || ( (SectionNode)type ).nodes[0] == next )
                    {
                        fu.Replace(nextSection.visibilityStart, nextSection.visibilityEnd, string.Empty);
                        fu.Replace(type.startLoc, ( (SectionNode)type ).nodes[0].startLoc, string.Empty);
                        res = true;
                    }
            }
            return res;
        }

        /// <summary>
        /// Returns the keyword that reopens a const or class var section; plain and other sections
        /// give an empty string.
        /// </summary>
        static string SectionToString(ClassSectionNode ourClassSectionToRestore)
        {
            switch( ourClassSectionToRestore.sectionType )
            {
                case SectionType.Const:
                    return "const";
                case SectionType.ClassVar:
                    return "class var";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Makes a field a constant. A field with its own section keyword has that keyword replaced
        /// by "const"; otherwise "const" and a newline go before the field.
        /// </summary>
        internal static void Set_Field_Const(DelphiField member)
        {
            using( IFileUpdater fu = member.file.GetUpdater() )
            {
                AggregateNode container = (AggregateNode)fu.Get(member.Owner).Convert();
                FakeFieldNode fn = (FakeFieldNode)fu.Get(member).Convert();
                Node t = fn.field;
                ClassSectionNode SectionNode = fn.GetClassSection(container);
                Node type_section_keyword = GetFieldKeyword(t, SectionNode);
                if( type_section_keyword != null )
                    fu.Replace(type_section_keyword.startLoc, type_section_keyword.endLoc, "const");
                else
                    fu.Replace(t.startLoc, t.startLoc, "const\n");
                // The next declared field in the same class section would now follow the const
                // keyword, so when it has no keyword of its own "var " is put in front of it.
                AlgUtil.FindSibling(member.ContainingScope.DeclaredElements, member, out SciElement prevSibling, out SciElement nextSibling);
                if( nextSibling != null && nextSibling.Kind == SciElementKind.Field )
                {
                    Node pappa = fu.Get(nextSibling).Convert();
                    ClassSectionNode SectionNode2 = pappa.GetClassSection(container);
                    if( SectionNode == SectionNode2 )
                    {
                        FakeFieldNode f1 = (FakeFieldNode)pappa;
                        Node pappa_real = f1.field;
                        Node pappa_keyword = GetFieldKeyword(pappa_real, SectionNode2);
                        if( pappa_keyword == null )
                            fu.Replace(pappa_real.startLoc, pappa_real.startLoc, "var ");
                    }
                }
            }
        }
        /// <summary>
        /// Makes a field a class field: "class " goes before an existing field keyword, or "class
        /// var" and a newline go before the field or its leading comment.
        /// </summary>
        internal static void SetFieldClass(DelphiField member)
        {
            using( IFileUpdater fu = member.file.GetUpdater() )
            {
                AggregateNode container = (AggregateNode)fu.Get(member.Owner).Convert();
                FakeFieldNode fn = (FakeFieldNode)fu.Get(member).Convert();
                Node t = fn.field;
                ClassSectionNode csn = fn.GetClassSection(container);

                int start;
                Node type_section_keyword = GetFieldKeyword(t, csn);

                if( type_section_keyword != null )
                    fu.Replace(type_section_keyword.startLoc, type_section_keyword.startLoc, "class ");
                else
                {
                    start = ( t.comment != null ) ? t.comment.startLoc : t.startLoc;
                    fu.Replace(start, start, "class var\n");
                }
                AlgUtil.FindSibling(member.ContainingScope.DeclaredElements, member, out SciElement prevSibling, out SciElement nextSibling);
                // A following field in the same section without its own keyword gets "var " so it
                // stays an instance field.
                if( nextSibling != null && nextSibling.Kind == SciElementKind.Field )
                {
                    Node papa = fu.Get(nextSibling).Convert();
                    ClassSectionNode SectionNode2 = papa.GetClassSection(container);
                    if( csn == SectionNode2 )
                    {
                        FakeFieldNode f1 = (FakeFieldNode)papa;
                        Node papa_real = f1.field;
                        Node papa_keyword = GetFieldKeyword(papa_real, SectionNode2);
                        if( papa_keyword == null )
                            fu.Replace(papa_real.startLoc, papa_real.startLoc, "var ");
                    }
                }
            }
        }

        /// <summary>
        /// Finds the section keyword directly in front of a field: the first keyword of the class
        /// section whose end equals the field's markLoc. Returns null when the field has no keyword
        /// of its own.
        /// </summary>
        internal static Node GetFieldKeyword(Node real, ClassSectionNode cs)
        {
            Node type_section_keyword = null;
            foreach( Node n in cs.keywords )
            {
                if( n.endLoc == real.markLoc )
                {
                    type_section_keyword = n;
                    break;
                }
            }
            return type_section_keyword;
        }

        /// <summary>
        /// Turns a class field back into an instance field. A field that is not the first entry of
        /// its section gets "var" and a newline before it; the first entry instead loses the
        /// section's first class keyword.
        /// </summary>
        internal static void ClearFieldClass(DelphiField member)
        {
            using( IFileUpdater fu = member.file.GetUpdater() )
            {
                AggregateNode container = (AggregateNode)fu.Get(member.Owner).Convert();
                FakeFieldNode fn = (FakeFieldNode)fu.Get(member).Convert();
                Node t = fn.field;
                ClassSectionNode csn = fn.GetClassSection(container);
                if( csn[0] != t )
                {
                    fu.Replace(t.startLoc, t.startLoc, "var\n");
                }
                else
                {
                    foreach( Node n in csn.keywords )
                    {
                        if( n.kind == Node.Kind.ClassKeyword )
                        {
                            fu.Replace(n.startLoc, n.endLoc, "");
                            break;
                        }
                    }
                }
                AlgUtil.FindSibling(member.ContainingScope.DeclaredElements, member, out SciElement prevSibling, out SciElement nextSibling);
                // For a following field in the same section, its own keyword is removed, or
                // without one "class var" and a newline are put before it.
                if( nextSibling != null && nextSibling.Kind == SciElementKind.Field )
                {
                    Node papa = fu.Get(nextSibling).Convert();
                    ClassSectionNode SectionNode2 = papa.GetClassSection(container);
                    if( csn == SectionNode2 )
                    {
                        FakeFieldNode f1 = (FakeFieldNode)papa;
                        Node papa_real = f1.field;
                        Node papa_kw = GetFieldKeyword(papa_real, SectionNode2);
                        if( papa_kw != null )
                            fu.Replace(papa_kw.startLoc, papa_kw.endLoc, "");
                        else
                            fu.Replace(papa_real.startLoc, papa_real.startLoc, "class var\n");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of the comment in front of a member, unwrapping a fake field first; a
        /// post comment or no comment gives null. The text is cut from the current file text, from
        /// the comment start for endLoc minus startLoc characters.
        /// </summary>
        private static string GetMemberNodeComment(IFileUpdater fu, Node member_node)
        {
            string res = null;
            if( member_node is FakeFieldNode )
                member_node = ( (FakeFieldNode)member_node ).field;
            if( member_node.comment != null && !member_node.comment.isPostComment )
                res = fu.FileText.Substring(member_node.comment.startLoc, member_node.comment.endLoc - member_node.comment.startLoc);
            return res;
        }

        /// <summary>
        /// Moves a member to another visibility by cutting and reinserting its text. The paste text
        /// and leading comment are read before the delete; the comment is deleted with the node and
        /// put back in front of the text, so it travels with the member.
        /// </summary>
        internal static void UpdateMemberVisibility(SourceMember member, SciProperty new_visibility, IFileUpdater fu, bool before, int anchor_pos)
        {
            Node n = fu.Get(member).Convert();
            ClassSectionNode csn = ( n is ScopedNode ) ? ( (ScopedNode)n ).sectionNode : null;
            if( n is FakeFieldNode && ( (FakeFieldNode)n ).field != null 
                && ( (FakeFieldNode)n ).field is ScopedNode )
                csn = ( ( (FakeFieldNode)n ).field as ScopedNode ).sectionNode;
            SciProperty old_vis = Visibility2Property(csn.visibility);

            // Nothing is edited when the section already has the requested visibility.
            if( old_vis == new_visibility )
                return;

            string text = member.GetTextToPaste(((SciMember)member).ContainingClass.Kind);
            DelphiStrings.ExtractVisibilityPrefix(ref text);
            string comment = GetMemberNodeComment(fu, n);
            if( comment != null )
                text = comment + "\n" + text;
            // Fields go through their own textual delete with the true flag; other members are
            // removed with DeleteNode including their comment.
            if( member is DelphiField )
                ( (DelphiField)member ).TextualDelete(true);
            else
                DeleteNode(n, fu, true);

            Node container = fu.Get(member.Owner).Convert();

            ClassSectionNode npc = csn;

            // The old class section is the placement hint, and the returned offset is where the
            // model child is moved so the model order follows the text.
            int pos = InsertMember(text, container as AggregateNode, new_visibility, fu, npc, before, anchor_pos, member);

            SourceClassPart CP = (SourceClassPart)member.Owner;
            CP.childs.MoveToPos(pos, member);
        }

        /// <summary>
        /// Adds the names declared in a variant record part: the case selector when its type is a
        /// plain name, then the fields of each variant in order, recursing into nested case parts.
        /// Anything other than a case element is ignored.
        /// </summary>
        internal static void CollectRecordCaseSection(ArrayList list, RecordCaseSection sect)
        {
            if( sect == null || sect.kind != Node.Kind.CaseElement )
                return;

            if( sect.caseTypeDecl != null && sect.caseTypeDecl.kind == Node.Kind.BasicType )
            {
                // i.g. in record case a:enum_name of
                BasicTypeNode bn = (BasicTypeNode)sect.caseTypeDecl;
                // Only a selector type whose name is an Unresolved node produces an entry, wrapped
                // as a FakeCaseSelector.
                if( bn.name != null && bn.name.kind == Node.Kind.Unresolved )
                {
                    list.Add(new FakeFieldNode(Node.Kind.FakeCaseSelector, bn, bn.name));
                }
            }
            if( sect.caseOf != null )
            {
                foreach( RecordVariantSection rvs in sect.caseOf )
                {
                    if( rvs != null && rvs.fieldList != null && rvs.fieldList.kind == Node.Kind.DeclarationList )
                    {
                        // Field declarations inside a variant are expanded per name with the
                        // variant flag, nested case parts recurse, and null entries are skipped.
                        foreach(Node n1 in rvs.fieldList)
                            if( n1 != null )
                                switch( n1.kind )
                                {
                                    case Node.Kind.BasicType:
                                        CollectFieldsNames(list, n1, ((BasicTypeNode)n1).name, true);
                                        break;
                                    case Node.Kind.CaseElement:
                                        CollectRecordCaseSection(list, (RecordCaseSection)n1);
                                        break;
                                    default:
                                        break;
                                }
                    }
                }
            }
        }
        /// <summary>
        /// Flattens a type parameter list: grouped parameters yield each of their items, other
        /// entries yield themselves. As an iterator it runs only when the result is enumerated, and
        /// every enumeration walks the list again.
        /// </summary>
        internal static IEnumerable CollectGenericParams(TypeParamsNodeList typeParamsNodeList)
        {
            foreach(Node n in typeParamsNodeList)
                if( n is TypeParamNode )
                    foreach(Node subNode in (TypeParamNode)n)
                    {
                        yield return subNode;
                    }
                else
                    yield return n;
        }

        /// <summary>
        /// Builds a lookup key from the name and parameter types: "P(a, b: T1; var s: T2)" gives
        /// "P(X,X,ref@Y)", where X and Y are the texts convertType returns for T1 and T2. Every
        /// symbol of a group gets its own entry with the group's ref@ or out@ prefix; other
        /// modifiers add none.
        /// </summary>
        internal static string GetSignature(MethodNode mn)
        {
            StringBuilder sb = new StringBuilder();
            // Any exception is swallowed and the text built so far is returned, possibly without
            // the closing parenthesis.
            try
            {
                sb.Append(Node.NameOf(mn.name));
                sb.Append("(");
                if( mn.parms != null )
                    for(int i = 0; i < mn.parms.Count; i++)
                    {
                        FormalParamNode parm = (FormalParamNode)mn.parms[i];
                        string mod = "";
                        if( parm.modifier == ParamModifier.Var )
                            mod = "ref@";
                        else if( parm.modifier == ParamModifier.Out )
                            mod = "out@";
                        for(int j = 0; j < parm.paramSymbols.Count; j++)
                        {
                            // A comma comes before every entry except the very first across all
                            // groups.
                            if( i > 0 || j > 0 )
                                sb.Append(",");
                            sb.Append(mod).Append(NodesHelper.convertType(( (Symbol)parm.paramSymbols[j] ).SymType, false));
                        }
                    }
                sb.Append(")");
            }
            catch( Exception )
            {
            }
            return sb.ToString();
        }

        /// <summary>
        /// Names must match ignoring case, and parameter lists must have the same count with equal
        /// modifier, name and type name at each position, again ignoring case. Two null lists
        /// match, one null list does not, and a parameter that is not a FormalParamNode fails the
        /// test.
        /// </summary>
        internal static bool isForwardFor(MethodNode fwd, MethodNode meth)
        {
            // check name
            if( string.Compare(Node.NameOf(fwd.name), Node.NameOf(meth.name), true) != 0 )
                return false;

            // check signature
            if( fwd.parms != null && meth.parms != null )
            {
                if( fwd.parms.Count != meth.parms.Count )
                    return false;

                // check parameter names and types
                for(int k = 0; k < fwd.parms.Count; k++)
                {
                    FormalParamNode fwdparam = fwd.parms[k] as FormalParamNode;
                    FormalParamNode methparam = meth.parms[k] as FormalParamNode;

                    if( fwdparam == null || methparam == null )
                        return false;

                    if( fwdparam.modifier != methparam.modifier )
                        return false;

                    // parameter names must match
                    if( string.Compare(Node.NameOf(fwdparam.name), Node.NameOf(methparam.name), true) != 0 )
                        return false;

                    // parameter types must match
                    if( string.Compare(Node.NameOf(fwdparam.typeName), Node.NameOf(methparam.typeName), true) != 0 )
                        return false;
                }
            }
            else
                if( fwd.parms != null || meth.parms != null )
                return false;

            return true;
        }

        /// <summary>
        /// Expands a declaration with names like "a, b, c" into one FakeFieldNode per name,
        /// appended to target in source order. The list nests to the left, CommaList(CommaList(a,
        /// b), c), so the walk meets c, b, a and the result is reversed at the end. Empty items are
        /// skipped.
        /// </summary>
        internal static void CollectFieldsNames(ArrayList target, Node field, Node names, bool fromVariantRecord)
        {
            ArrayList l = new ArrayList();
            while( names != null && names.kind == Node.Kind.CommaList )
            {
                if( ( (BinaryOp)names ).right != null && ( (BinaryOp)names ).right.kind != Node.Kind.EmptyNode )
                    l.Add(new FakeFieldNode(field, (Unresolved)( (BinaryOp)names ).right));
                names = ( (BinaryOp)names ).left;
            }
            // The leftmost name closes the chain; only this entry takes the FakeCaseField kind
            // when fromVariantRecord is set.
            if( names != null && names.kind != Node.Kind.EmptyNode )
                l.Add(fromVariantRecord ? new FakeFieldNode(Node.Kind.FakeCaseField, field, (Unresolved)names) : new FakeFieldNode(field, (Unresolved)names));
            l.Reverse();
            target.AddRange(l);
        }

        /// <summary>Fills target with the names of a comma separated list, in their order.</summary>
        internal static void CollectCommaSeparatedNames_(ArrayList target, Node names)
        {
            // The same walk as CollectFieldsNames, but the raw name nodes are added without
            // wrapping.
            ArrayList l = new ArrayList();
            while( names != null && names.kind == Node.Kind.CommaList )
            {
                if( ( (BinaryOp)names ).right != null && ( (BinaryOp)names ).right.kind != Node.Kind.EmptyNode )
                    l.Add( ( (BinaryOp)names ).right );
                names = ( (BinaryOp)names ).left;
            }
            if( names != null && names.kind != Node.Kind.EmptyNode )
                l.Add(names);
            l.Reverse();
            target.AddRange(l);
        }
        /// <summary>
        /// Collects a class body for the model: methods, constructors, destructors and properties
        /// as they are, fields expanded per name, and nested types through
        /// CollectTypeSectionElements. Constant declarations and members outside class sections are
        /// not collected.
        /// </summary>
        internal static void CollectClassTypeBody(ArrayList list, NodeList members)
        {
            foreach(Node member in members)
            {
                if( member is ClassSectionNode )
                {
                    foreach(Node n in (ClassSectionNode)member)
                    {
                        switch( n.kind )
                        {
                            case Node.Kind.ConstructorDeclaration:
                            case Node.Kind.DestructorDeclaration:
                            case Node.Kind.MethodDeclaration:
                            case Node.Kind.FunctionDeclaration:
                            case Node.Kind.ClassMethResolution:
                            case Node.Kind.PropertyDeclaration:
                                list.Add(n);
                                break;
                            case Node.Kind.VarsDeclaration:
                                FieldNode current_field = (FieldNode)n;
                                CollectFieldsNames(list, current_field, current_field.name, false);
                                break;
                            case Node.Kind.TypeSection:
                                CollectTypeSectionElements(list, (SectionNode)n);
                                break;
                            case Node.Kind.ConstDeclaration:
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Collects the declarations of a type section. Aggregates are added only when they are not
        /// forward declarations, method declarations are wrapped as MethodPointer fake nodes, and
        /// aliases need a non-empty type declaration.
        /// </summary>
        internal static void CollectTypeSectionElements(ArrayList list, SectionNode sect)
        {
            foreach(Node n in sect.nodes)
                switch (n.kind)
                {
                    case Node.Kind.Class:
                    case Node.Kind.Interface:
                    case Node.Kind.ClassRefType:
                    case Node.Kind.DispInterface:
                    case Node.Kind.Object:
                    case Node.Kind.Record:
                        if( !( (AggregateNode)n ).forvard() )
                            list.Add(n);
                        break;
                    case Node.Kind.MethodDeclaration:
                        list.Add(new FakeNode(Node.Kind.MethodPointer, n));
                        break;
                    case Node.Kind.PointerType:
                    case Node.Kind.EnumType:
                        list.Add(n);
                        break;

                    case Node.Kind.BasicType:
                        if( ((BasicTypeNode)n).typeDecl != null && ((BasicTypeNode) n).typeDecl.kind != Node.Kind.EmptyNode )
                            list.Add(n);
                        break;
                    case Node.Kind.TypeType:
                        if (((TypeTypeNode)n).typeDecl != null && ((TypeTypeNode)n).typeDecl.kind != Node.Kind.EmptyNode )
                            list.Add(n);
                        break;
                }
        }

        /// <summary>
        /// Collects global routines and variables. Interface methods that are forward or have a
        /// derived body are indexed by lower-cased signature, and a global method whose signature
        /// is in that index is left out, so a routine declared in the interface is not listed again
        /// for its implementation.
        /// </summary>
        internal static void CollectGlobalDeclarations(ArrayList list, NodeList members, bool impl, NodeList ifacemembers)
        {
            Dictionary<string, MethodNode> implementationList = null;

            // Take implementations from interface section
            if( ifacemembers != null && ifacemembers.Count > 0 )
            {
                implementationList = new Dictionary<string, MethodNode>();
                foreach(Node nif in ifacemembers)
                {
                    if( nif.kind == Node.Kind.MethodDeclaration )
                    {
                        MethodNode mni = (MethodNode)nif;
                        // On duplicate signatures the indexer keeps the last one instead of
                        // throwing.
                        if( mni.derivedBody || mni.IsForward() )
                            implementationList[GetSignature(mni).ToLower()] = mni.implNode;
                    }
                }
            }

            foreach(Node n in members)
                switch( n.kind )
                {
                    // The default label stands first, but C# selects by value, so the section
                    // kinds below still reach their own labels; here only global method
                    // declarations are considered.
                    default:
                        if( n.kind == Node.Kind.MethodDeclaration )
                        {
                            MethodNode current_def = (MethodNode)n;
                            if( current_def.IsGlobal() )
                            {
                                if( implementationList == null ||
                                    !implementationList.ContainsKey(GetSignature(current_def).ToLower()) )
                                    list.Add(current_def);
                            }
                        }
                        break;
                    case Node.Kind.ConstSection:
                    case Node.Kind.VarSection:
                    case Node.Kind.ResourceStringSection:
                    case Node.Kind.ThreadvarSection:
                        // Constants and resource strings give one entry each; variable and field
                        // declarations are expanded per name. Label and type sections add nothing.
                        foreach(Node nn in ((SectionNode)n).nodes)
                            switch( nn.kind )
                            {
                                case Node.Kind.ConstDeclaration:
                                case Node.Kind.ResourceDeclaration:
                                    list.Add(new FakeFieldNode(nn, ((NamedNode)nn).name));
                                    break;
                                case Node.Kind.VarDeclaration:
                                case Node.Kind.FieldDeclaration:
                                    CollectFieldsNames(list, nn, ((VariableNode)nn).name, false);
                                    break;
                                default:
                                    break;
                            }
                        break;
                    case Node.Kind.LabelSection:
                    case Node.Kind.TypeSection:
                        break;
                }
        }

        /// <summary>
        /// Adds only forward aggregate declarations of a type section, the opposite of
        /// CollectTypeSectionElements; a node list that is null or not a declaration list adds
        /// nothing.
        /// </summary>
        internal static void CollectTypeSectionObjects(SectionNode sect, ArrayList list)
        {
            if( sect.kind == Node.Kind.TypeSection && sect.nodes != null && sect.nodes.kind == Node.Kind.DeclarationList )
                foreach(Node n in sect.nodes)
                    switch( n.kind )
                    {
                        case Node.Kind.Class:
                        case Node.Kind.Interface:
                        case Node.Kind.DispInterface:
                        case Node.Kind.Object:
                        case Node.Kind.Record:
                            if( ((AggregateNode)n).forvard() )
                                list.Add(n);
                            break;
                    }
        }

        /// <summary>
        /// Adds the forward method declarations of a declaration list.
        /// </summary>
        internal static void CollectUnitObjects(NodeList decls, ArrayList list)
        {
            if( decls != null && decls.kind == Node.Kind.DeclarationList )
                foreach(Node n in decls)
                    switch( n.kind )
                    {
                        case Node.Kind.MethodDeclaration:
                            MethodNode md = (MethodNode)n;
                            if( md.IsForward() )
                                list.Add(md);
                            break;
                    }
        }

        /// <summary>
        /// Adds forward aggregate declarations from each type section of a declaration list.
        /// </summary>
        internal static void CollectGlobalObjects(NodeList decls, ArrayList list)
        {
            if( decls != null && decls.kind == Node.Kind.DeclarationList )
                foreach(Node n in decls)
                    switch( n.kind )
                    {
                        case Node.Kind.TypeSection:
                            CollectTypeSectionObjects((SectionNode)n, list);
                            break;
                    }
        }

        /// <summary>
        /// Searches a class body for forward aggregate declarations when its members form a
        /// declaration list.
        /// </summary>
        internal static void CollectClassObjects(AggregateNode cl, ArrayList list)
        {
            if( cl.members != null && cl.members.kind == Node.Kind.DeclarationList )
                CollectSectionObjects(cl.members, list);
        }
        /// <summary>
        /// Type sections give their forward aggregates, groups of kind Aggregate are searched
        /// recursively, and other entries are ignored.
        /// </summary>
        static void CollectSectionObjects(NodeList nl, ArrayList list)
        {
            foreach(Node n in nl)
                switch( n.kind )
                {
                    case Node.Kind.TypeSection:
                        CollectTypeSectionObjects((SectionNode)n, list);
                        break;
                    case Node.Kind.Aggregate:
                        CollectSectionObjects((NodeList)n, list);
                        break;
                    default:
                        break;
                }
        }

        // if the implementation isn't already filled in with the InitBody, but there is an accompanying forwards in the interface then use the implementation
        internal static void CollectImplementations(NodeList decls, ArrayList list, NodeList ifacemembers)
        {
            // Collects method implementations: every routine with a dotted name, and every other
            // routine whose signature matches an interface forward or derived-body declaration. It
            // is the complement of the exclusion in CollectGlobalDeclarations, which builds the
            // same signature index.
            if( decls == null || decls.kind != Node.Kind.DeclarationList )
                return;

            // Take implementation from interface
            Dictionary<string, MethodNode> implementationList = null;
            if( ifacemembers != null && ifacemembers.Count > 0 )
            {
                implementationList = new Dictionary<string, MethodNode>();
                foreach(Node nif in ifacemembers)
                {
                    if( nif.kind == Node.Kind.MethodDeclaration )
                    {
                        MethodNode mni = (MethodNode)nif;
                        if( mni.derivedBody || mni.IsForward() )
                            implementationList[GetSignature(mni).ToLower()] = mni.implNode;
                    }
                }
            }

            foreach(Node n in decls)
                switch( n.kind )
                {
                    case Node.Kind.MethodDeclaration:
                    case Node.Kind.FunctionDeclaration:
                    case Node.Kind.ClassMethResolution:
                        MethodNode check = (MethodNode)n;
                        // a qualified name marks a method implementation
                        if( check.name.kind == Node.Kind.Dotted )
                            list.Add(check);
                        else
                        if( implementationList != null && implementationList.ContainsKey(GetSignature(check).ToLower()) )
                            list.Add(check);
                        break;
                    default:
                        break;
                }
        }

        /// <summary>
        /// Fills two lists together: names gets one fake field per declared name and var_lines gets
        /// each declaration once, so several names can point to one line through their field.
        /// </summary>
        static void CollectLocalVarsAndVarlines(ArrayList list, ArrayList var_lines, SectionNode sect)
        {
            if( sect.nodes != null && sect.nodes.kind == Node.Kind.DeclarationList )
                foreach(Node n in sect.nodes)
                    switch( n.kind )
                    {
                        case Node.Kind.VarDeclaration:
                            CollectFieldsNames(list, n, ((VarNode)n).name, false);
                            var_lines.Add(n);
                            break;
                        case Node.Kind.ConstDeclaration:
                            list.Add(new FakeFieldNode(n, ((ConstNode)n).name));
                            var_lines.Add(n);
                            break;
                        default:
                            break;
                    }
        }

        /// <summary> 
        /// Returns ArrayList, containing the text positions in the declarations of the <c>code_block</c> that hold the local variables and constants in <c>nodes</c>.
        /// <c>keep_first_varsect</c> - indicates, that the var keyword of the first var-block stays if the whole block goes.
        /// </summary>
        /// <param name="code_block">Code block of the decl, from which we should delete vars.</param>
        /// <param name="nodes">Nodes of the variables and constants to delete.</param>
        internal static IEnumerable GetDeletePositionsForLocalVars(MethodBodyBlock code_block, ArrayList nodes, bool keep_first_varsect)
        {
            // Returns text ranges that remove the local variables and constants in nodes, judging
            // each var or const section separately; the ranges are only computed, not applied.
            // Entries in nodes are converted to FakeFieldNode and matched by comparing name nodes
            // with ==.
            ArrayList ret = new ArrayList();
            Block block = code_block.block;
            ArrayList part_names = new ArrayList(0x10);
            ArrayList var_lines = new ArrayList(0x10);
            // Counts var sections seen so far, so a count of one marks the first var section.
            int block_var_count = 0;
            
            if( block.declSections != null && block.declSections.kind != Node.Kind.EmptyNode )
                foreach(Node section in block.declSections)
                    switch (section.kind)
                    {
                        case Node.Kind.VarSection:
                        case Node.Kind.ConstSection:
                            if (section.kind == Node.Kind.VarSection) ++block_var_count;
                            CollectLocalVarsAndVarlines(part_names, var_lines, (SectionNode)section);
                            // If every name of the section is listed, the whole section goes; with
                            // keep_first_varsect the range of the first var section starts three
                            // characters after its start, leaving that opening text in place.
                            // Otherwise each line is handled on its own.
                            bool all_used = true;
                            // 1. We test whether all variables in var-section are from nodes.
                            foreach(FakeFieldNode elem in part_names)
                                if( AlgUtil.Find(nodes, new AlgUtil.ToBool<object>(listed_node => ((FakeFieldNode)( ((INode)listed_node).Convert() )).name == elem.name )) == null )
                                {
                                    all_used = false; break;
                                }
                            if( all_used )
                            {
                                // 2. If yes - we delete whole var-section
                                if( keep_first_varsect && section.kind == Node.Kind.VarSection && block_var_count == 1 )
                                    ret.Add(new SPos(section.startLoc + 3, section.endLoc));
                                else
                                    ret.Add(new SPos(section.startLoc, section.endLoc));
                            }
                            else
                            {
                                foreach(Node n in var_lines)
                                {
                                    // A listed constant line is removed whole.
                                    if( n.kind == Node.Kind.ConstDeclaration && nodes.IndexOf(n) != -1 )
                                    {
                                        // A constant is deleted as a whole.
                                        ret.Add(new SPos(n.startLoc, n.endLoc));
                                        continue;
                                    }
                                    // multiple_classes stays true only when every name on this
                                    // line is listed; the first unlisted name clears it.
                                    bool multiple_classes = true;
                                    foreach(FakeFieldNode elem in part_names)
                                    {
                                        if( elem.field == n )
                                        {
                                            if( AlgUtil.Find(nodes, new AlgUtil.ToBool<object>(listed_node => ( (FakeFieldNode)((INode)listed_node).Convert()).name == elem.name )) == null )
                                            {
                                                multiple_classes = false;
                                                break;
                                            }
                                        }
                                    }
                                    // For a partly listed line, runs of listed names are cut. A
                                    // leading run is cut up to the first kept name; a run after a
                                    // kept name is cut from that name's end to the run's last
                                    // name. Example: "a, b, c" deleting a and b cuts from a's
                                    // start to c's start, leaving "c"; deleting b and c cuts from
                                    // a's end to c's end, leaving "a".
                                    if( !multiple_classes )
                                    {
                                        // 3. We test all groups of variables together, replacing group names with first var.

                                        int pos_min = -1;
                                        int pos_max = -1;
                                        int state = 0; // no variables yet encountered
                                        foreach(FakeFieldNode elem in part_names)
                                        {
                                            if( elem.field == n )
                                            {
                                                bool used = AlgUtil.Find(nodes, new AlgUtil.ToBool<object>(listed_node => ((FakeFieldNode)( ((INode)listed_node).Convert() )).name == elem.name )) != null;
                                                switch( state )
                                                {
                                                    case 0:
                                                        if( used )
                                                        {
                                                            if( pos_min == -1 )
                                                                pos_min = elem.name.startLoc;
                                                            // This continue skips the pos_max update below, so
                                                            // in state 0 pos_max is set only once a kept name is
                                                            // met.
                                                            continue;
                                                        }
                                                        if( pos_min >= 0 )
                                                            ret.Add(new SPos(pos_min, elem.name.startLoc));
                                                        state = 1;
                                                        pos_max = pos_min = elem.name.endLoc;
                                                        break;
                                                    case 1:
                                                        if( !used ) // if it was used before
                                                        {
                                                            if( pos_min < pos_max ) // but now - don't
                                                                ret.Add(new SPos(pos_min, pos_max));
                                                            pos_min = elem.name.endLoc;
                                                        }
                                                        // if it was not used before and not was used after - it's ok
                                                        break;
                                                }
                                                // pos_max follows the end of the latest name, so a
                                                // trailing run is closed by the check after the
                                                // loop. Example: keeping a and c while deleting b
                                                // cuts from a's end to b's end at c, removing ", b".
                                                pos_max = elem.name.endLoc;
                                            }
                                        }
                                        if( pos_min < pos_max && pos_min != -1 && pos_max != -1 )
                                            ret.Add(new SPos(pos_min, pos_max));
                                    }
                                    else
                                    {
                                        // 4. If all variables are obsolete, we delete whole line.
                                        ret.Add(new SPos(n.startLoc, n.endLoc));
                                    }
                                }
                            }
                            // Both lists are cleared so the next section is judged on its own
                            // names only.
                            part_names.Clear();
                            var_lines.Clear();
                            break;
                        default:
                            break;
                    }
            return ret;
        }
    }
}
