/*
 * Represents an if statement as a node holding a condition, a then branch and an else branch.
 * visitChildren hands the condition to the expression hook and then both branches to the statement
 * hook, so visitors see the condition before either branch and the then branch before the else
 * branch.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptIfStatement = com.elrevia.sapient.apt.AptIfStatement;
using AptStatement = com.elrevia.sapient.apt.AptStatement;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptIfStatementImpl:AptStatementImpl, AptIfStatement
	{
		
		private AptExpression condition;
		private AptStatement thenStmt;
		private AptStatement elseStmt;
		
		public AptExpression Condition
		{
			get
			{
				return condition;
			}
			
		}
		public AptStatement ThenStatement
		{
			get
			{
				return thenStmt;
			}
			
		}
		public AptStatement ElseStatement
		{
			get
			{
				return elseStmt;
			}
			
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitIfStatement(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(condition);
			visitor.visitStatement(thenStmt);
			// The else branch is passed on without a null check, so for an if without an else the
			// visitor's statement hook receives null.
			visitor.visitStatement(elseStmt);
		}
		
		public AptIfStatementImpl(System.Object ast, AptExpression condition, AptStatement thenStmt, AptStatement elseStmt):base(AptKinds.AptIfStatement, ast)
		{
			this.condition = condition;
			this.thenStmt = thenStmt;
			this.elseStmt = elseStmt;
		}
	}
}
