/*
 * Represents one group of a switch body: its case labels, the statements that follow them, and
 * flag bits for fall-through and unsafe handling kept in the inherited mask. Each group takes a
 * numeric id from the same counter that statement nodes use. Its reported source position is
 * widened so it ends where its last-reaching statement ends. Visitors see the labels first and
 * then the statements.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.util;
    using System;

    public class AptSwitchGroupImpl : AptObjectWithCachedPosition, com.elrevia.sapient.apt.AptSwitchGroup {
        /// <summary>
        /// Drawn from AptStatementImpl.ourCurrentId, so group ids and statement ids share one
        /// increasing sequence.
        /// </summary>
        private int myId;

        private com.elrevia.sapient.apt.AptCaseLabel[] labels;

        private com.elrevia.sapient.apt.AptStatement[] statements;

        public com.elrevia.sapient.apt.AptCaseLabel[] CaseLabels {
            get { return labels; }
        }

        public com.elrevia.sapient.apt.AptLabel[] Labels {
            get { return labels; }
        }

        public com.elrevia.sapient.apt.AptStatement[] Statements {
            get { return statements; }
        }

        /// <summary>
        /// True as soon as any label reports Default; a group with an empty label array yields
        /// false.
        /// </summary>
        public bool DefaultGroup {
            get {
                for (int a = 0; a < labels.Length; a++) {
                    if (labels[a].Default) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the FALL_THROUGH bit of the inherited mask; the constructor here only ever sets
        /// UNSAFE.
        /// </summary>
        public bool FallThrogh {
            get { return (mask & FALL_THROUGH) != 0; }
        }

        public bool Unsafe {
            get { return (mask & UNSAFE) != 0; }
        }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitSwitchGroup(this); }

        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) {
            visitor.visit(labels);
            visitor.visitStatements(statements);
        }

        public AptSwitchGroupImpl(System.Object ast, com.elrevia.sapient.apt.AptCaseLabel[] labels, com.elrevia.sapient.apt.AptStatement[] statements, bool isUnsafe) : base(23, ast) {
            // Pre-increment: if the counter stood at 41, this group gets id 42 and the counter is
            // left at 42.
            myId = ++AptStatementImpl.ourCurrentId;
            this.labels = labels;
            this.statements = statements;
            if (isUnsafe) {
                mask |= UNSAFE;
            }
        }

        /// <summary>
        /// Always false for a switch group.
        /// </summary>
        public bool isPseudo() { return false; }

        /// <summary>
        /// Keeps the start of the base position but pushes the end out to the largest statement
        /// end; labels are not consulted. Example: a base span of 10 to 20 with statements ending
        /// at 18 and 35 becomes 10 to 35.
        /// </summary>
        protected override com.elrevia.sapient.apt.AptPosition getPosition() {
            com.elrevia.sapient.apt.AptPosition pos = base.getPosition();
            int start = pos.StartOffset;
            int end = pos.EndOffset;
            foreach (AptStatement ast in Statements) {
                com.elrevia.sapient.apt.AptPosition stmtPos = ast.Position;
                if (stmtPos.EndOffset > end) end = stmtPos.EndOffset;
            }
            return SourceAccessor.createPosition(pos, start, end);
        }

        public int Id {
            get { return myId; }
        }
    }
}
