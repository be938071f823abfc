/*
 * Reports string concatenation inside loops onto a variable declared before the loop, written
 * either as s += x or as s = ... s ... with an addition on the right. visitLoopStatement pushes
 * each loop onto myLoopStatementList, visits only the loop body and then pops the loop, so the
 * list mirrors the current loop nesting. Expression statements are examined only while at least
 * one loop is open.
 */
using System;
using System.Collections;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class ASWL:AuditRuleImpl
	{
		public ASWL():base(CHECKER_PERFORMANCE)
		{
		}
		
		/// <summary>
		/// Stack of enclosing loops; the last entry is the innermost loop, and declaredOutOfLoop
		/// compares against its position.
		/// </summary>
		private System.Collections.ArrayList myLoopStatementList = new System.Collections.ArrayList();
		
		public override void  visitLoopStatement(AptLoopStatement x)
		{
			try
			{
				myLoopStatementList.Add(x);
				x.getBody().visitChildren(this);
			}
			finally
			{
				// Popping in finally keeps the stack balanced even when the body visit throws;
				// logWrongSequence only logs if the popped entry is not this loop.
				logWrongSequence(x, removeLast(myLoopStatementList));
			}
		}
		
		/// <summary>
		/// Only expression statements are dispatched from here; any other node passed to visit is
		/// ignored.
		/// </summary>
		public override void  visit(AptObject obj)
		{
			if (obj is AptExpressionStatement)
			{
				obj.visit(this);
			}
		}
		
		public override void  visitExpressionStatement(AptExpressionStatement x)
		{
			if (myLoopStatementList.Count > 0)
			{
				x.Expression.visit(this);
			}
		}
		
		public override void  visitAssignmentExpression(AptAssignmentExpression expr)
		{
			if (myLoopStatementList.Count == 0)
			{
				return ;
			}
			if (expr == null)
			{
				return ;
			}
			
			int kind = expr.Kind;
			if (kind != AptExpression_Fields.EXTENDED_ASSIGNMENT_EXPRESSION && kind != AptExpression_Fields.SIMPLE_ASSIGNMENT_EXPRESSION)
			{
				return ;// no appendings
			}
			if (!expr.Type.IsString)
			{
				return ;// no concatenation
			}
			AptExpression left = expr.LeftOperand;
			if (!(left is AptAccessExpression))
			{
				return ;
			}
			
			AptAccessExpression accessExpression = (AptAccessExpression) left;
			if (!declaredOutOfLoop(accessExpression))
			{
				return ; // out of my responsibility
			}
			
			AptVariable compoundStatement = accessExpression.ReferencedVariable;
			if (expr.Kind == AptExpression_Fields.EXTENDED_ASSIGNMENT_EXPRESSION)
			{
				// "s += some"
				message(expr, "AuditASWL.1", compoundStatement);
			}
			else
			{
				// Expression "s = s + some"
				AptExpression right = expr.RightOperand;
				// The plain form needs both an addition somewhere on the right and a use of the
				// same variable there, so s = a + b alone is not reported.
				if (hasAppend(right) && hasReferences(compoundStatement, right))
				{
					message(expr, "AuditASWL.1", compoundStatement);
				}
			}
			
		}
		
		/// <summary>
		/// Searches the whole subtree, so an addition nested anywhere, even inside a call argument,
		/// counts.
		/// </summary>
		private bool hasAppend(AptObject aptObject)
		{
			if (aptObject is AptBinaryExpression && ((AptBinaryExpression) aptObject).Kind == AptExpression_Fields.ADDITIVE_EXPRESSION)
			{
				// usual concatenation
				return true;
			}
			AptObject[] children = aptObject.Children;
			for (int i = 0; i < children.Length; i++)
			{
				AptObject child = children[i];
				if (hasAppend(child))
				{
					return true;
				}
			}
			return false;
		}
		
		private bool hasReferences(AptVariable variable, AptObject aptObject)
		{
			if (aptObject is AptExpression)
			{
				AptExpression expr = (AptExpression) aptObject;
				if (expr is AptAssignmentExpression)
				{
					// A nested assignment found during the search is itself checked and may be
					// reported on its own; the search then continues into its children.
					visitAssignmentExpression((AptAssignmentExpression) expr);
				}
				else if (expr is AptVariableAccessExpression)
				{
					if (variable.Equals(expr.ReferencedVariable))
					{
						return true;
					}
				}
			}
			
			AptObject[] children = aptObject.Children;
			for (int i = 0; i < children.Length; i++)
			{
				AptObject child = children[i];
				if (hasReferences(variable, child))
				{
					return true;
				}
			}
			return false;
		}
		
		private bool declaredOutOfLoop(AptAccessExpression accessExpression)
		{
			if (accessExpression.Kind == AptExpression_Fields.THIS_EXPRESSION)
			{
				return true;
			}
			AptDeclaration decl = accessExpression.ReferencedDeclaration;
			
			AptPosition declPosition = decl.Position;
			if (declPosition == null)
			{
				ErrorLog.log(ErrorLog.VERBOSE_WARNING, "ASWL: Position not found");
				return false;
			}
			
			AptPosition loopPosition = ((AptLoopStatement) myLoopStatementList[myLoopStatementList.Count - 1]).Position;
			// Compares the start of the declaration with the start of the innermost loop: a
			// declaration at offset 40 and a loop at 120 counts as outside. A declaration without
			// a position is treated as inside and is not reported.
			return declPosition.StartOffset < loopPosition.StartOffset;
		}
		
		private void  logWrongSequence(AptObject etalon, AptObject remove)
		{
			if (etalon != remove)
			{
				// debug check only!
				ErrorLog.log(ErrorLog.VERBOSE_WARNING, "ASWL: Wrong expression sequence");
			}
		}
		
		private AptObject removeLast(System.Collections.ArrayList list)
		{
			object removed = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			return (AptObject) removed;
		}
	}
}
