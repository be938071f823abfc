/*
 * Models a switch statement as a selector expression plus an array of switch groups. It answers
 * which group holds the default label and offers every case label across all groups as one flat
 * array, built lazily and cached. Visitors see the selector first and then the groups.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.util;
    using System;

    public class AptSwitchStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptSwitchStatement {
        private com.elrevia.sapient.apt.AptExpression selector;

        private com.elrevia.sapient.apt.AptSwitchGroup[] groups;

        /// <summary>
        /// Lazily filled by CaseLabels; null until the first read.
        /// </summary>
        private com.elrevia.sapient.apt.AptCaseLabel[] cases;

        public com.elrevia.sapient.apt.AptExpression Selector {
            get { return selector; }
        }

        /// <summary>
        /// Returns the first group, in body order, whose labels include a default; null when none
        /// does.
        /// </summary>
        public com.elrevia.sapient.apt.AptSwitchGroup DefaultGroup {
            get {
                for (int i = 0; i < groups.Length; i++) {
                    if (groups[i].DefaultGroup) {
                        return groups[i];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Flattens labels group by group, keeping their order; groups with 2 and 1 labels give an
        /// array of 3. The array is built on the first read and setBody does not clear it, so later
        /// reads return the labels of the groups present at that first read.
        /// </summary>
        public com.elrevia.sapient.apt.AptCaseLabel[] CaseLabels {
            get {
                if (cases == null) {
                    SafeArrayList allCases = new SafeArrayList();
                    for (int i = 0; i < groups.Length; i++) {
                        AptCaseLabel[] caseArray = groups[i].CaseLabels;
                        for (int j = 0; j < caseArray.Length; j++) {
                            allCases.add(caseArray[j]);
                        }
                    }
                    cases = (com.elrevia.sapient.apt.AptCaseLabel[])allCases.toArray(new com.elrevia.sapient.apt.AptCaseLabel[allCases.size()]);
                }
                return cases;
            }
        }

        public com.elrevia.sapient.apt.AptSwitchGroup[] getBody() { return groups; }

        /// <summary>
        /// Replaces the groups array outright; DefaultGroup and visitChildren use the new array
        /// from then on.
        /// </summary>
        public void setBody(com.elrevia.sapient.apt.AptSwitchGroup[] groups) { this.groups = groups; }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitSwitchStatement(this); }

        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) {
            visitor.visitExpression(selector);
            visitor.visit(groups);
        }

        public AptSwitchStatementImpl(System.Object ast, com.elrevia.sapient.apt.AptExpression selector, com.elrevia.sapient.apt.AptSwitchGroup[] groups) : base(6, ast) {
            this.selector = selector;
            this.groups = groups;
        }
    }
}
