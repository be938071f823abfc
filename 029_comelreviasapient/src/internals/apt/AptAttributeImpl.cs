/*
 * Represents an attribute applied to a declaration. It keeps a reference to the attribute class
 * plus the argument expressions, and only the arguments take part in visitor traversal.
 */
namespace com.elrevia.sapient.internals.apt
{
	using com.elrevia.sapient.apt;
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptAttributeImpl : AptObjectImpl, com.elrevia.sapient.apt.AptAttribute
	{
		private com.elrevia.sapient.apt.AptExpression[] parameters;

		private AptClassReference attribClassRef;

		public com.elrevia.sapient.apt.AptClass AttributeClass
		{
			get
			{
				// Reads through the class reference on each access, so the result is whatever the
				// reference resolves to at call time.
				return attribClassRef.ClassDeclaration;
			}
		}

		public com.elrevia.sapient.apt.AptExpression[] Parameters
		{
			get
			{
				return parameters;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitAttribute(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitExpressions(parameters);
		}

		public AptAttributeImpl(object ast, AptClassReference attribClassRef, com.elrevia.sapient.apt.AptExpression[] parameters) : base(509, ast)
		{
			this.attribClassRef = attribClassRef;
			this.parameters = parameters;
		}
	}
}
