/*
 * Models a foreach loop on top of the generic loop node. Only the body is passed to the base, so
 * initializers and increments become the shared empty sets and both loop conditions are null. The
 * enumerated collection, an optional iteration expression and the iteration variable are kept
 * here, and visitChildren walks them in a fixed order.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptForeachStatement = com.elrevia.sapient.apt.AptForeachStatement;
using AptStatement = com.elrevia.sapient.apt.AptStatement;
using AptVariable = com.elrevia.sapient.apt.AptVariable;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptForeachStatementImpl:AptLoopStatementImpl, AptForeachStatement
	{
		private AptExpression collection;
		
		private AptVariable iterVar;
		private AptExpression iterExpr;
		/// <summary>
		/// Tells whether the iteration variable belongs to the loop itself. It is false from
		/// construction until the LocalVarable setter changes it, and it alone decides whether
		/// visitChildren visits iterVar after the body.
		/// </summary>
		private bool localVarable;
		
		public AptVariable IteratorVariable
		{
			get
			{
				return iterVar;
			}
			
		}
		public AptExpression EnumerableCollection
		{
			get
			{
				return collection;
			}
			
		}
		public bool LocalVarable
		{
			set
			{
				this.localVarable = value;
			}
			
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitForeachStatement(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(collection);
			if (iterExpr != null)
				visitor.visitExpression(iterExpr);
			visitor.visitStatement(body);
			if (localVarable)
				visitor.visitVariable(iterVar);
		}
		
		public AptForeachStatementImpl(System.Object ast, AptVariable iterVar, AptExpression iterExpr, AptExpression collection, AptStatement body):base(AptKinds.AptForeachStatement, ast, null, null, null, body, null)
		{
			this.iterVar = iterVar;
			this.iterExpr = iterExpr;
			this.collection = collection;
			localVarable = false;
		}
	}
}
