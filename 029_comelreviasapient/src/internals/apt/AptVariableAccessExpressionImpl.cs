/*
 * Models an access to a variable, optionally through a base expression, resolving the variable
 * through a stored reference. It reports the variable as its referenced declaration, is constant
 * when that variable is, and can tell whether the access targets the current object's field.
 * Equality and hashing combine the kind, the variable reference and the base, so two separately
 * built accesses to the same variable through equal bases compare equal.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.dataflow.values;
    using System;

    public class AptVariableAccessExpressionImpl : AptExpressionImpl, AptVariableAccessExpression {
        protected internal AptVariableReference varRef;
        protected internal AptExpression baseExpr;

        public AptExpression Reference {
            get { return baseExpr; }
        }

        /// <summary>
        /// Resolved through varRef on each read; varRef must not be null, or this and Equals throw.
        /// </summary>
        public AptVariable Variable {
            get { return varRef.Variable; }
        }

        public override AptDeclaration ReferencedDeclaration {
            get { return Variable; }
        }

        public override AptVariable ReferencedVariable {
            get { return Variable; }
        }

        /// <summary>
        /// False when the reference resolves to no variable, so an unresolved access is never
        /// treated as constant.
        /// </summary>
        public override bool Constant {
            get {
                AptVariable var = Variable;
                return var != null && var.Const;
            }
        }

        /// <summary>
        /// True only for a field access whose base is absent or a self expression, i.e. a field of
        /// the current object.
        /// </summary>
        public bool SelfVariable {
            get { return kind == AptObject_Fields.FIELD_ACCESS_EXPRESSION && (baseExpr == null || baseExpr is AptSelfExpression); }
        }

        public override AptValueDomain ValueDomain {
            set {
                base.ValueDomain = value;
            }
        }

        public override void visit(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visitVariableAccessExpression(this); }

        public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor) { visitor.visit(baseExpr); }

        public AptVariableAccessExpressionImpl(int kind, System.Object ast, AptType type, AptExpression baseExpr, AptVariableReference varRef) : base(kind, ast, type) {
            this.varRef = varRef;
            this.baseExpr = baseExpr;
        }

        /// <summary>
        /// Compares kind, variable reference and base; the type and syntax object are not part of
        /// equality. Two null bases are equal; a null and a non-null base are not.
        /// </summary>
        public override bool Equals(System.Object o) {
            if (o is AptVariableAccessExpressionImpl) {
                AptVariableAccessExpressionImpl o1 = (AptVariableAccessExpressionImpl)o;
                return kind == o1.Kind && varRef.Equals(o1.varRef) && ((baseExpr == null && o1.baseExpr == null) || (baseExpr != null && baseExpr.Equals(o1.baseExpr)));
            } else return false;
        }

        /// <summary>
        /// XORs the same three parts Equals compares, with 0 for a missing base, so equal objects
        /// get equal hash codes.
        /// </summary>
        public override int GetHashCode() {
            return kind ^ varRef.GetHashCode() ^ (baseExpr != null ? baseExpr.GetHashCode() : 0);
        }
    }
}
