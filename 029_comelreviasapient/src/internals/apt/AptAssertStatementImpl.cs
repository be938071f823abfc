/*
 * Holds an assert statement: the condition, a message argument and the constructor method recorded
 * for building the error. Visitors see it through visitAssertStatement and walk the condition,
 * then the argument; the constructor is only exposed as a property and is not visited.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptAssertStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptAssertStatement
	{
		private com.elrevia.sapient.apt.AptExpression condition;

		private com.elrevia.sapient.apt.AptExpression argument;

		private com.elrevia.sapient.apt.AptMethod constructor;

		public AptExpression Condition
		{
			get
			{
				return condition;
			}
		}

		public AptExpression Argument
		{
			get
			{
				return argument;
			}
		}

		public AptMethod AssertionErrorConstructor
		{
			get
			{
				return constructor;
			}
		}

		public override void visit(AptVisitor visitor)
		{
			visitor.visitAssertStatement(this);
		}

		public override void visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(condition);
			// The argument is handed to the visitor exactly as stored, even when the assert has no
			// message.
			visitor.visitExpression(argument);
		}

		public AptAssertStatementImpl(object ast, AptExpression condition, AptExpression argument, AptMethod constructor) : base(26, ast)
		{
			this.condition = condition;
			this.argument = argument;
			this.constructor = constructor;
		}
	}
}
