/*
 * Serves as the general loop node and as the base for specialised loops. It holds arrays of
 * initializer and update statements, a body, and a condition tested either before or after each
 * pass. The constructor picks one condition to expose, and visitChildren walks initializers,
 * condition, updates and body in that order. The flag properties report loop facts by testing bits
 * on the shared mask.
 */
using System;

using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptLoopStatement = com.elrevia.sapient.apt.AptLoopStatement;
using AptStatement = com.elrevia.sapient.apt.AptStatement;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;
																								

namespace com.elrevia.sapient.internals.apt
{				
	public class AptLoopStatementImpl:AptStatementImpl, AptLoopStatement
	{
		protected internal AptStatement[] initializers;
		
		protected internal AptStatement[] increments;
		
		protected internal AptStatement body;
		
		protected internal AptExpression condition;
		
		protected internal AptExpression preCondition;
		
		protected internal AptExpression postCondition;
		
		public AptStatement[] Initializers
		{
			get
			{
				return initializers;
			}
		}
		
		public AptExpression Condition
		{
			get
			{
				return condition; 
			}
		}
		
		public AptExpression PreCondition
		{
			get
			{
				return preCondition;
			}
		}
		
		public AptExpression PostCondition
		{
			get
			{
				return postCondition;
			}
		}
		
		public AptStatement[] UpdateStatements
		{
			get
			{
				return increments;
			}
		}
		
		public bool ForeverLoop
		{
			get
			{
				return (mask & FOREVER_LOOP) != 0;
			}
			
		}
		
		public bool ExecutedOnceLoop
		{
			get
			{
				return (mask & EXECUTED_ONCE_LOOP) != 0;
			}
			
		}
		
		public bool ZeroIterationsLoop
		{
			get
			{
				return (mask & ZERO_ITERATIONS_LOOP) != 0;
			}
			
		}
		
		/// <summary>
		/// Null statement arrays are replaced by the shared empty set, so Initializers and
		/// UpdateStatements give an empty array instead of null when none were supplied. The
		/// exposed condition is the pre-condition when one is present, otherwise the
		/// post-condition, so a loop with both exposes only the pre-condition there.
		/// </summary>
		public AptLoopStatementImpl(int kind, System.Object ast, AptStatement[] initializers, AptExpression preCondition, AptStatement[] increments, AptStatement body, AptExpression postCondition):base(kind, ast)
		{
			
			this.initializers = initializers != null?initializers:EMPTY_STMT_SET;
			this.increments = increments != null?increments:EMPTY_STMT_SET;
			this.body = body;
			this.preCondition = preCondition;
			this.postCondition = postCondition;
			this.condition = preCondition != null?preCondition:postCondition;
		}
		
		public AptStatement getBody()
		{
			return body;
		}
		
		/// <summary>
		/// Replaces the body after construction; the next visitChildren call descends into the new
		/// body.
		/// </summary>
		public void  setBody(AptStatement body)
		{
			this.body = body;
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitLoopStatement(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitStatements(initializers);
			visitor.visitExpression(condition);
			visitor.visitStatements(increments);
			visitor.visitStatement(body);
		}
	}
	
}
