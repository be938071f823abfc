/*
 * Models a method's body as a source block. It resolves the deep node for the body's statements on
 * demand, wraps them in a single compound statement, and builds the list of locally declared
 * elements from the method node's declaration sections. Those elements are an implicit result
 * variable, local types, variables, labels, resource strings and nested procedures. The list is
 * built on the first read of DeclaredElements and cached, and the reference visitors and position
 * lookup walk it, passing over local variables whose fake flag is set. Text and positions come
 * straight from the body block's start and end locations.
 */
using System;
using System.Collections;

using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common.Source;

using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Delphi;

using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects
{
    internal class MethodBodyBlock : SourceCodeBlock
    {
        internal Elrevia.Delphi.Block block;
        internal Elrevia.Delphi.MethodNode mnode;
        /// <summary>
        /// Holds the element list built by DeclaredElements; it is never reset in this class, so
        /// every later read returns the same list.
        /// </summary>
        private System.Collections.ArrayList cashed_elements = null;

        /// <summary>
        /// The base is given nulls for everything except file, scope and owner; block is taken from
        /// mn.body, so mn must not be null.
        /// </summary>
        public MethodBodyBlock(SourceFile file, SourceObjectBase owner, Elrevia.Delphi.MethodNode mn, SciScope scope)
            : base(file, scope, null, owner, null, null, false)
        {
            this.block = mn.body;
            this.mnode = mn;
        }

        protected override IDelphiNode MyNode
        {
            get
            {
                // _node is resolved only while it is null; an exception from the gate is swallowed
                // and leaves it null, so the lookup is tried again on the next read.
                if (_node == null)
                {
                    try
                    {
                        _node = (file.project as DelphiProject).DeepNodeGate.GetDeepNode(file, block.statements);
                    }
                    catch
                    {
                    }
                }
                return _node;
            }
        }

        /// <summary>
        /// Adds nothing when either argument is null; otherwise the whole compound node becomes one
        /// DelphiStatementCompound with no parent, built with a context tied to this block and its
        /// BodyBlock.
        /// </summary>
        protected override void fillStatements(IDelphiNode compound, ArrayList statements)
        {
            if (compound == null || statements == null)
            {
                return;
            }

            StatementCreationContext context = new StatementCreationContext(file, this, BodyBlock);
            SciStatement stmt = new DelphiStatementCompound(null, compound, compound, context);

            if (stmt != null)
            {
                statements.Add(stmt);
            }
        }

        /// <summary>
        /// The base visit runs first, then each declared element is visited unless it is a local
        /// variable whose fake flag is set.
        /// </summary>
        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            base.VisitReferences(visitor);

            IEnumerable enumerable = this.DeclaredElements;

            foreach (SciElement local in enumerable)
            {
                if (local.Kind != SciElementKind.kElKindLocalVariable ||
                    !(local as DelphiLocalVar).fake)
                {
                    local.VisitReferences(visitor);
                }
            }
        }

        public override void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
        {
            // Same filtering as the single-argument overload, passing the referenced element
            // through to each visited local.
            base.VisitReferences(visitor, referencedElement);

            IEnumerable enumerable = this.DeclaredElements;

            foreach (SciElement local in enumerable)
            {
                if (local.Kind != SciElementKind.kElKindLocalVariable ||
                    !(local as DelphiLocalVar).fake)
                {
                    local.VisitReferences(visitor, referencedElement);
                }
            }
        }

        /// <summary>
        /// The first element whose range contains offset, inclusive at both ends, handles the
        /// lookup: an element spanning 10 to 20 matches offsets 10 through 20. When no element
        /// matches, the base lookup answers.
        /// </summary>
        internal override SciObject ObjectAtPosition(int offset)
        {
            IEnumerable enumerable = this.DeclaredElements;

            foreach (SciElement local in enumerable)
            {
                if (local.Kind != SciElementKind.kElKindLocalVariable ||
                    !(local as DelphiLocalVar).fake)
                {
                    SciTextPositions pos = local.Positions;
                    if (pos.StartOffset <= offset && pos.EndOffset >= offset)
                    {
                        // Matching elements that are not DelphiLocalElement are treated as
                        // DelphiLocalRecord.
                        if (local is DelphiLocalElement)
                        {
                            return (local as DelphiLocalElement).ObjectAtPosition(offset);
                        }
                        else
                        {
                            return (local as DelphiLocalRecord).ObjectAtPosition(offset);
                        }
                    }
                }
            }

            return base.ObjectAtPosition(offset);
        }

        /// <summary>
        /// Works only when the section's nodes form a LIST; node kinds other than the four below
        /// are ignored.
        /// </summary>
        internal void CollectLocalTypes(ArrayList list, SectionNode sect)
        {
            if (sect.nodes != null && sect.nodes.kind == Elrevia.Delphi.Node.Kind.LIST)
            {
                foreach (Elrevia.Delphi.Node node in sect.nodes)
                {
                    switch (node.kind)
                    {
                        case Node.Kind.TYPEDECL:
                            // A type declaration with a missing or EMPTY typeDecl adds no element.
                            if ((node as BasicTypeNode).typeDecl != null && (node as BasicTypeNode).typeDecl.kind != Node.Kind.EMPTY)
                            {
                                list.Add(new DelphiLocalTypedef(node, file, this));
                            }
                            break;
                        case Node.Kind.RECORD:
                            list.Add(new DelphiLocalRecord(SciElementKind.kElKindStructure, node, file, this));
                            break;
                        case Node.Kind.DELEGATE:
                            list.Add(new DelphiLocalDelegate(node, file, this));
                            break;
                        case Node.Kind.ENUM:
                            list.Add(new DelphiLocalEnum(node, file, this));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds nothing unless the section's nodes form a LIST.
        /// </summary>
        internal void CollectLocalVars(ArrayList list, SectionNode sect)
        {
            if (sect.nodes != null && sect.nodes.kind == Elrevia.Delphi.Node.Kind.LIST)
            {
                foreach (Elrevia.Delphi.Node node in sect.nodes)
                {
                    switch (node.kind)
                    {
                        case Node.Kind.VAR:
                            ArrayList names = new ArrayList();
                            // One VAR node may declare several names, as in "a, b: Integer", and
                            // each collected name becomes its own local variable.
                            NewNodeHelper.CollectFieldsNames(names, node, (node as NamedNode).name, false);

                            foreach (Elrevia.Delphi.Node n in names)
                            {                                
                                list.Add(new DelphiLocalVar(n, file, this, false));
                            }
                            break;
                        case Node.Kind.COMMONSTATEMENT:
                            // Label and resource-string entries arrive as COMMONSTATEMENT or
                            // PARAMETER nodes and are wrapped in a FakeFieldNode under their own
                            // name, so they can be stored as local variables.
                            FakeFieldNode field = new FakeFieldNode(node, (node as NamedNode).name);
                            list.Add(new DelphiLocalVar(field, file, this, false));
                            break;
                        case Node.Kind.PARAMETER:
                            FakeFieldNode param = new FakeFieldNode(node, (node as NamedNode).name);
                            list.Add(new DelphiLocalVar(param, file, this, false));
                            break;
                    }
                }
            }
        }

        public override IEnumerable DeclaredElements
        {
            get
            {
                // A missing block or file yields the shared empty enumerable, and nothing is
                // cached in that case.
                if (block == null || file == null)
                {
                    return StubEmptyEnumerable.Instance;
                }

                if (cashed_elements != null)
                {
                    return cashed_elements;
                }

                ArrayList list = new ArrayList();

                // A method with a non-empty return type gets a synthetic local named "result" of
                // that return type, created with the flag set to true.
                if (mnode.returnType != null
                    && mnode.returnType.kind != Node.Kind.EMPTY
                    && mnode.returnType.returnType != null)
                {
                    Unresolved unres = new Unresolved("result");
                    VarNode retval = new VarNode(unres, mnode.returnType.returnType, null);
                    FakeFieldNode field = new FakeFieldNode(retval, unres);
                    // The synthetic variable has no source text, so its name and field are pinned
                    // to a zero-width position at the block start.
                    field.field.startLoc = field.field.endLoc = unres.startLoc = unres.endLoc = block.startLoc;
                    list.Add(new DelphiLocalVar(field, file, this, true));
                }

                // Sections are handled in declaration order, so the list keeps source order after
                // the result variable.
                if (block.declSections != null && block.declSections.kind != Node.Kind.EMPTY)
                {
                    foreach (Elrevia.Delphi.Node node in block.declSections)
                    {
                        switch (node.kind)
                        {
                            case Node.Kind.TYPESECTION:
                                CollectLocalTypes(list, node as SectionNode);
                                break;
                            case Node.Kind.VARSECTION:
                            case Node.Kind.LABELSECTION:
                            case Node.Kind.RESOURCESTRINGSECTION:
                                CollectLocalVars(list, node as SectionNode);
                                break;
                            case Node.Kind.PROC:
                                // A procedure marked forward adds no element; only a nested
                                // procedure without that directive is added.
                                if ((node as MethodNode).directives == null ||
                                    !(node as MethodNode).directives.Contains(Elrevia.Delphi.Modifiers.MOD_FORWARD))
                                {
                                    list.Add(new DelphiInnerFunction(node, file, this));
                                }
                                break;
                            // Export and uses sections contribute nothing, and neither does any
                            // kind not listed here.
                            case Node.Kind.EXPORTSECTION:
                                break;
                            case Node.Kind.USESSECTION:
                                break;
                        }
                    }
                }
                cashed_elements = list;
                return list;
            }
        }

        public override string GetText()
        {
            // The end location is exclusive: a block at 100 with end 150 returns the 50 characters
            // at offsets 100 through 149.
            return file.GetText().Substring(block.startLoc, block.endLoc - block.startLoc);
        }

        public override SciTextPositions GetPositions()
        {
            return new SciTextPositions(block.startLoc, block.endLoc);
        }
    }
}
