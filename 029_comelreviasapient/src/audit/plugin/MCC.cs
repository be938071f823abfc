/*
 * Suggests declaring an instance method const when its body never changes its own object. During
 * the method-body pass, the visitors put the shared NonConstAccess marker on the enclosing method
 * when it assigns to, increments, decrements or takes the address of a non-static, non-mutable
 * field of its own object. The same marker is set when the method calls a non-const or virtual
 * method on itself or on such a field. analyzeMethod reports each remaining candidate that never
 * received the marker. Abstract, const, static, constructor, destructor, polymorphic and template
 * methods, and members of C++ class templates, are excluded.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
using System;
namespace com.elrevia.sapient.audit.plugin
{	public class MCC : AuditRuleImpl
	{
		internal class NonConstAccess : AptAuditData
		{
			public NonConstAccess() {}
		}
		/// <summary>
		/// One shared instance is enough, because the marker is only ever tested for presence.
		/// </summary>
		private static readonly MCC.NonConstAccess nonConstAccessFlag = new NonConstAccess();
		public MCC() : base( (int)(
                AuditRuleTypes.AUDIT_CLASS_INTERFACE | 
                AuditRuleTypes.AUDIT_METHOD_BODY))
		{
		}
		/// <summary>
		/// An expression with no declaring method has nowhere to put the marker and is ignored.
		/// </summary>
		private static void  nonConstantAccess( AptExpression expr)
		{
			AptMethod method = expr.DeclaringMethod;
			if (method != null)
			{
                method.setAuditData(nonConstAccessFlag);
			}
		}
		public override void  visitAssignmentExpression( AptAssignmentExpression expr)
		{
			if (isSelfFieldAccess(expr.LeftOperand))
			{
				nonConstantAccess(expr);
			}
		}
		/// <summary>
		/// Only the four increment and decrement kinds count as writes; every other unary kind
		/// leaves the method unmarked.
		/// </summary>
		public override void  visitUnaryExpression( AptUnaryExpression expr)
		{
			switch (expr.Kind)
			{
				
				case AptUnaryExpression_Fields.DECREMENT_OPERATOR: 
				case AptUnaryExpression_Fields.INCREMENT_OPERATOR: 
				case AptUnaryExpression_Fields.POSTDECREMENT_OPERATOR: 
				case AptUnaryExpression_Fields.POSTINCREMENT_OPERATOR: 
					if (isSelfFieldAccess(expr.Operand))
					{
						nonConstantAccess(expr);
					}
					
					break;
				
			}
		}
		/// <summary>
		/// Taking the address of an own field is treated as a possible write.
		/// </summary>
		public override void  visitAccessExpression( AptAccessExpression expr)
		{
			if (expr is AptAddressOfExpression)
			{
				if (isSelfFieldAccess(((AptAddressOfExpression) expr).Reference))
				{
					nonConstantAccess(expr);
				}
			}
		}
		public override void  visitMethodCallExpression( AptMethodCallExpression expr)
		{
			AptMethod method = expr.Method;
			if (method == null)
			{
				return ;
			}
			AptClass owner = method.DeclaringClass;
			AptMethod currentMethod = expr.DeclaringMethod;
			AptExpression target = expr.Target;
			// Precedence groups this as (no target or a self target, and the callee belongs to
			// this class or a base) or (the target is an own field). For example, this.f() with a
			// non-const f marks the caller, and so does a field's g() when g is non-const or
			// virtual.
			if ((target == null || target.ExpressionBeforeCast.Kind == AptExpression_Fields.SELF_EXPRESSION) && isSelfComponentAccess(expr, owner) || target != null && isSelfFieldAccess(target))
			{
				if (currentMethod != null && (!method.Const || method.Virtual))
				{
					currentMethod.setAuditData(nonConstAccessFlag);
				}
			}
		}
		/// <summary>
		/// Decides whether expr denotes storage inside the current object: a field of this class or
		/// a base, a field reached through such a field, or an element of an array that is one.
		/// Static and mutable fields never count. The walk stops at a reference of pointer type, so
		/// a field reached through a pointer member is not an own field.
		/// </summary>
		private bool isSelfFieldAccess( AptExpression expr)
		{
			switch (expr.Kind)
			{
				
				case AptExpression_Fields.VARIABLE_ACCESS_EXPRESSION: 
					if (!(expr is AptVariableAccessExpression))
					{
						return false;
					}
					AptVariable field = ((AptVariableAccessExpression) expr).Variable;
					if (field == null || field.Static || field.Mutable)
					{
						return false;
					}
					AptClass owner = field.DeclaringClass;
					AptExpression reference = ((AptVariableAccessExpression) expr).Reference;
					if (reference == null || reference.ExpressionBeforeCast.Kind == AptExpression_Fields.SELF_EXPRESSION)
					{
						// Implicit
						return isSelfComponentAccess(expr, owner);
					}
					return reference.Type.Pointer?false:isSelfFieldAccess(reference); 
				
				case AptExpression_Fields.ARRAY_ACCESS_EXPRESSION: 
					return isSelfFieldAccess(((AptArrayAccessExpression) expr).Base);
				
			}
			return false;
		}
		/// <summary>
		/// True when the code sits in the owner class or in a class derived from it; a null on
		/// either side gives false.
		/// </summary>
		private static bool  isSelfComponentAccess( AptExpression expr, AptClass owner)
		{
			AptClass currentClass = expr.DeclaringClass;
			return owner != null && currentClass != null && (owner == currentClass || currentClass.isDerivedFrom(owner));
		}
		/// <summary>
		/// Relies on the body pass having run first: a method that received no marker is reported
		/// once.
		/// </summary>
		public override void  analyzeMethod( AptMethod method)
		{
			AptClass owner = method.DeclaringClass;
			if (method.Abstract || method.Const || method.Static || method.Constructor || method.Destructor || Util.isPolymorpic(method) || owner == null || method.getTemplateParameters().Length > 0 || (owner.Language == AptDeclaration_Fields.CPP_LANGUAGE && owner.getTemplateParameters().Length > 0))
			{
				return ;
			}
			if (method.getAuditData(typeof(NonConstAccess)) == null)
			{
				createMessage(method, "AuditMCC.1");
			}
		}
		private void  createMessage( AptDeclaration decl, string msg)
		{
			message(decl, msg, new object[]{decl});
		}
	}
}
