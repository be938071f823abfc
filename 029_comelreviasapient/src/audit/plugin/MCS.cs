/*
 * Suggests making methods static, and nested classes static, when they never use instance state.
 * The access visitors call checkAccess for implicit or self variable accesses, self expressions,
 * calls on self and creation of inner classes. checkAccess marks the enclosing method with
 * NonStaticAccess. When the accessed declaration belongs to another class, it also marks the
 * current class with OuterClassAccess. A class body created inline records its creating method in
 * OuterMethod, so the first outer access from that body also marks that method. analyzeClass and
 * analyzeMethod report the unmarked candidates, each with an automatic modifier change.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
namespace com.elrevia.sapient.audit.plugin
{	public class MCS : AuditRuleImpl
	{
		/// <summary>
		/// Attached to an inline class body: the method whose object creation defines it. Only the
		/// first one recorded is kept.
		/// </summary>
		internal class OuterMethod : AptAuditData
		{
			internal AptMethod method;
			public OuterMethod() {}
		}
		internal class OuterClassAccess : AptAuditData
		{
			public OuterClassAccess() {}
		}
		internal class NonStaticAccess : AptAuditData
		{
			public NonStaticAccess() {}
		}
		private static readonly OuterClassAccess outerAccessFlag = new OuterClassAccess();
		private static readonly NonStaticAccess nonStaticAccessFlag = new NonStaticAccess();
		public MCS() : base( (int)(
                AuditRuleTypes.AUDIT_CLASS_INTERFACE | 
                AuditRuleTypes.AUDIT_METHOD_BODY))
		{
		}
		public override void  visitVariableAccessExpression( AptVariableAccessExpression expr)
		{
			if (expr.SelfVariable)
			{
				checkAccess(expr, expr.ReferencedDeclaration);
			}
		}
		public override void  visitSelfExpression( AptSelfExpression expr)
		{
			checkAccess(expr, expr.ReferencedClass);
		}
		public override void  visitMethodCallExpression( AptMethodCallExpression expr)
		{
			if (expr.Target == null || expr.Target.ExpressionBeforeCast.Kind == AptExpression_Fields.SELF_EXPRESSION)
			{
				checkAccess(expr, expr.ReferencedDeclaration);
			}
		}
		public override void  visitObjectCreationExpression( AptObjectCreationExpression expr)
		{
			// Only creations with no explicit outer target, or with self as the target, are
			// considered.
			if (expr.Target == null || expr.Target.Kind == AptExpression_Fields.SELF_EXPRESSION)
			{
				AptClass body = expr.getClassBody();
				if (body != null)
				{
					AptMethod method = expr.DeclaringMethod;
					if (method != null)
					{
						// Kept from the first sight only. checkAccess marks the creating method
						// through it only for outer accesses visited after this point.
						OuterMethod data = (OuterMethod) body.getAuditData(typeof(OuterMethod));
						if (data == null)
						{
							data = new OuterMethod();
							data.method = method;
							body.setAuditData(data);
						}
					}
				}
				else
				{
					AptMethod method = expr.Method;
					if (method != null)
					{
						AptClass owner = method.DeclaringClass;
						if (Util.isInnerClass(owner))
						{
							checkAccess(expr, expr.ReferencedDeclaration);
						}
					}
				}
			}
		}
		private static void  checkAccess( AptExpression expr, AptDeclaration decl)
		{
			// Static variables and methods need no instance and are ignored. Classes always pass,
			// even static ones, so naming a class counts as instance use.
			if (decl == null || decl.Static && !(decl is AptClass))
			{
				return ;
			}
			AptMethod method = expr.DeclaringMethod;
			if (method != null)
			{
				method.setAuditData(nonStaticAccessFlag);
			}
			AptClass currentClass = expr.DeclaringClass;
			if (currentClass != null && decl.DeclaringClass != currentClass)
			{
				// Only the first outer access per class does the marking below, because the flag
				// is tested before it is set.
				if (currentClass.getAuditData(typeof(OuterClassAccess)) == null)
				{
					currentClass.setAuditData(outerAccessFlag);
					OuterMethod outer = (OuterMethod) currentClass.getAuditData(typeof(OuterMethod));
					if (outer != null)
					{
						outer.method.setAuditData(nonStaticAccessFlag);
					}
				}
			}
		}
		public override void  analyzeClass( AptClass cls)
		{
			// Only nested classes that are neither static nor anonymous and never touched an outer
			// member are reported.
			if (!cls.Static && !cls.Anonymous && (cls.getParent() is AptClass) && cls.getAuditData(typeof(OuterClassAccess)) == null)
			{
				createMessage(cls, "AuditMCS.1");
			}
		}
		public override void  analyzeMethod( AptMethod method)
		{
			AptClass owner = method.DeclaringClass;
			if (method.Static || method.Abstract || method.Const || method.Constructor || method.Destructor || Util.isPolymorpic(method) || Util.isInnerClass(owner) || Util.isInnerMethod(method) || method.getTemplateParameters().Length > 0 || (method.Modifiers & AptDeclaration_Fields.MEMBER_TEMPLATE) != 0 || (owner != null && owner.Language == AptDeclaration_Fields.CPP_LANGUAGE && owner.getTemplateParameters().Length > 0))
			{
				return ;
			}
			// A method that survived the exclusions and never received the marker is reported.
			if (method.getAuditData(typeof(NonStaticAccess)) == null)
			{
				createMessage(method, "AuditMCS.2");
			}
		}
		private void  createMessage( AptDeclaration decl, string msg)
		{
			IAuditMessage m = message(decl, msg, new object[]{decl});
			if (m != null)
			{
				RefactoringAutofixFactory.changeModifiers(m, getAutoFixName(m), decl, 0, 16);
			}
		}
	}
}
