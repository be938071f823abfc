/*
 * Reports a cast in the then-branch of an if guarded by a type check when the checked type is not
 * assignable to the cast type. The fields hold the latest check found in an if condition. Later
 * casts are compared against it, and an assignment to the checked expression clears it.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin
{
	public class DIC : AuditRuleImpl
	{
		private AptExpression checkedExpr;
		private AptType checkedType;
		private AptIfStatement ifStmt;
		
		public DIC() : base(EXPRESSION_GRP)
		{
		}

		/// <summary>
		/// Climbs past enclosing &amp;&amp; expressions only. For if (a &amp;&amp; x instanceof T),
		/// the chain instanceof, &amp;&amp;, if yields the if statement, while a negated or ||
		/// check yields null.
		/// </summary>
		private static AptIfStatement getIfStatement(AptExpression cond) 
		{
			AptObject parent = cond;
			do {
				parent = parent.getParent();
			} while (parent != null && parent.Kind == AptObject_Fields.LAND_EXPRESSION);
			if (parent is AptIfStatement) {
				return (AptIfStatement)parent;
			}
			return null;
		}
		
		public override void visitInstanceofExpression(AptInstanceofExpression iof) {
			ifStmt = getIfStatement(iof);
			if (ifStmt != null) {
				checkedType = iof.CheckedType;
				checkedExpr = iof.Expression;
			}
		}
		
		public override void visitAssignmentExpression(AptAssignmentExpression asg) {
			// disable expression check
			if (asg.LeftOperand.Equals(checkedExpr)) {
				checkedExpr = null;
			}
		}
		
		public override void visitCastExpression(AptCastExpression expr) {
			if (expr.ImplicitCast || checkedExpr == null) return;
			
			// The walk remembers the previous node, so a cast counts only when reached through the
			// then-branch and not through the condition or the else-branch.
			for(AptObject it = expr, child=it; (it = it.getParent()) != null; child = it) {
				if (it == ifStmt && child == ifStmt.ThenStatement) {
					// For an indirect check such as *p, the pointer is compared with the cast
					// operand taken before any implicit conversion.
					if (checkedExpr.Kind == AptObject_Fields.INDIRECT_EXPRESSION) {
						AptExpression ptr = ((AptIndirectExpression)checkedExpr).Pointer;
						AptExpression opd = expr.Operand.ExpressionBeforeCast;
						if (opd.Equals(ptr)) {
							createMessage(expr);
						}
					} else if (expr.Operand.Equals(checkedExpr)) {
						createMessage(expr);
					}
					break;
				}
			}
		}
		
		private void createMessage(AptCastExpression expr) 
		{
			if (checkedType != null 
				&& checkedType.Kind != AptObject_Fields.BAD_TYPE 
				&& !checkedType.isAssignableTo(expr.Type)) 
			{
				com.elrevia.sapient.core.plugin.audit.IAuditMessage message = 
					this.message(expr, "AuditDIC.1", new object[] {expr.Type}); // cast is unnecessary
				if (message != null) {
					this.message(message, checkedExpr, "AuditDIC.2", new object[] {checkedType});
						// instanceof has no effect
				}
			}
		}
	}
}
