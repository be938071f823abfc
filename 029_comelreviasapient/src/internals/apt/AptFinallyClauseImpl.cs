/*
 * Represents a finally clause as a tree node that holds only its compound-statement body. The node
 * kind is fixed to AptFinallyClause, and visitChildren hands the body to the visitor's statement
 * hook, so traversal descends into the clause's statements.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptCompoundStatement = com.elrevia.sapient.apt.AptCompoundStatement;
using AptFinallyClause = com.elrevia.sapient.apt.AptFinallyClause;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{
	public class AptFinallyClauseImpl : AptObjectWithCachedPosition, AptFinallyClause
	{
		public AptCompoundStatement Body
		{
			get
			{
				return body;
			}
			
		}
		private AptCompoundStatement body;
		
		public AptFinallyClauseImpl(System.Object ast, AptCompoundStatement body):base(AptKinds.AptFinallyClause, ast)
		{
			this.body = body;
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitStatement(body);
		}
	}
}
