/*
 * Reports a method call made through a cast to a non-interface class when an interface or abstract
 * declaration of the method exists, with an autofix that casts to that declaring class instead.
 * The first overridden method declared in an interface or as abstract wins. Otherwise the method's
 * own declaring interface is used.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class UIII:AuditRuleImpl
	{
		public UIII():base(EXPRESSION_GRP)
		{
		}
		
		public override void  visitMethodCallExpression(AptMethodCallExpression call)
		{
			AptExpression target = call.Target;
			if (!(target is AptCastExpression))
			{
				return ;
			}
			AptClass targetType = target.Type.ReferencedClass;
			AptMethod decl = call.Method;
			if (decl == null || targetType == null || targetType.Interface)
			{
				return ;
			}
			AptMethod[] overridden = decl.getOverridden();
			for (int i = 0; i < overridden.Length; i++)
			{
				AptClass cl = overridden[i].DeclaringClass;
				if (cl == null || (!cl.Interface && !overridden[i].Abstract))
				{
					// not abstract class or interface
					continue;
				}
				addMessage(cl, (AptCastExpression) target);
				return ;
			}
			AptClass cls = decl.DeclaringClass;
			if (cls != null && cls.Interface)
			{
                // Implementing interface which does not declare the method
                addMessage(cls, (AptCastExpression)target);
			}
		}
		
		private void addMessage(AptClass declaringClass, AptCastExpression target)
		{
			IAuditMessage mesg = message(target, "AuditUIII.1", declaringClass);
			if (mesg != null)
			{
				RefactoringAutofixFactory.replaceCast(mesg, getAutoFixName(mesg), target, declaringClass);
			}
		}
	}
}
