/*
 * Models an object creation built from member assignments rather than constructor arguments. The
 * base receives a null slot and an empty argument list, and the assignments are kept separately
 * and visited after the base's children.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.apt
{
    public class AptRecordInitializerExpressionImpl : AptObjectCreationExpressionImpl, AptRecordInitializerExpression
    {
        public AptAssignmentExpression[] Initializers => this.initializers;

        public override void visit(AptVisitor visitor)
        {
            base.visit(visitor);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            base.visitChildren(visitor);
            // Initializers are visited only after everything the base visits.
            visitor.visitExpressions(initializers);
        }

        public AptRecordInitializerExpressionImpl(object ast, AptType type, AptMethodReference constructor, AptAssignmentExpression[] initializers) : base(ast, type, null, constructor, new AptExpression[0])
        {
            this.initializers = initializers;
        }

        private AptAssignmentExpression[] initializers;
    }
}
