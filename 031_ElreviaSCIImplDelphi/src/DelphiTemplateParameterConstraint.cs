/*
 * Exposes the constraints of one Delphi generic type parameter to the SCI model by wrapping
 * parse-tree nodes. The outer object pairs the parameter node with the item node that names it. It
 * reports that name and the span of the constraint list, and builds a fresh ConstraintItem for
 * each constraint node on every enumeration. Each item maps its node's kind to a constraint kind
 * and resolves the referenced type through NewResolver when asked.
 */
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi;
using System;
using System.Collections.Generic;

namespace Elrevia.SCI.Impl.Delphi
{
    class DelphiTemplateParameterConstraint : AbstractTemplateParametersConstraint
    {
        class ConstraintItem : AbstractTemplateParametersConstraintItem
        {
            private readonly Node node;

            internal ConstraintItem(Node n, SourceFile file, SourceObjectBase owner)
                : base(file, owner)
            {
                node = n;
            }

            protected override SciTemplateConstraintItemKind GetKind()
            {
                // Class maps to a reference-type constraint and Record to a value-type one; a
                // Constant node is reported as DefaultCtor.
                switch (node.kind)
                {
                    case Node.Kind.Class: return SciTemplateConstraintItemKind.ReferenceType;
                    case Node.Kind.Record: return SciTemplateConstraintItemKind.ValueType;
                    case Node.Kind.Constant: return SciTemplateConstraintItemKind.DefaultCtor;
                    default: return SciTemplateConstraintItemKind.Other;
                }
            }

            protected override bool IsImplements()
            {
                return false;
            }

            protected override SciElement GetReferencedElement()
            {
                // A Constant node names no type, so nothing is resolved for it.
                if (node.kind == Node.Kind.Constant)
                {
                    return null;
                }
                else
                {
                    // Resolution runs against the file's project with this item as context on
                    // every call; no result is cached.
                    return NewResolver.Resolve(file.project,
                                    node,
                                    this);

                }
            }

            public override SciTextPositions GetPositions()
            {
                return new SciTextPositions(node.startLoc, node.endLoc);
            }
        }

        private TypeParamNode typeParamNode;
        private TypeParameterItemNode typeParameterItemNode;

        internal DelphiTemplateParameterConstraint(TypeParamNode tpn, TypeParameterItemNode tpin, SourceFile file, SourceObjectBase owner)
            : base(file, owner)
        {
            this.typeParamNode = tpn;
            this.typeParameterItemNode = tpin;
        }

        /// <summary>
        /// Drops both references; the nodes belong to the file's parse tree and stay as they are.
        /// The base dispose runs last.
        /// </summary>
        public override void Dispose()
        {
            typeParamNode = null;
            typeParameterItemNode = null;
            base.Dispose();
        }

        override protected String GetName()
        {
            // The item's name must be an Unresolved node, or the cast throws.
            return ((Unresolved)typeParameterItemNode.name).name;
        }

        public override SciTextPositions GetPositions()
        {
            return new SciTextPositions(typeParamNode.constraints.startLoc, typeParamNode.constraints.endLoc);
        }

        protected override System.Collections.IEnumerable GetConstraintsItems()
        {
            // New item objects are created per enumeration, and typeParamNode must still be set,
            // so enumerating after Dispose throws.
            foreach (Node node in typeParamNode.constraints)
            {
                yield return new ConstraintItem(node, file, this);
            }
        }
    }
}
