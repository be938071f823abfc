/*
 * Finds virtual calls made inside constructors and destructors of non-final classes and reports
 * them per method. visitMethodCallExpression stores each qualifying call as audit data on the
 * enclosing method. analyzeMethod then reads that data and emits one message per call, choosing
 * the key by whether the method is a constructor.
 */
using System;
using System.Collections;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class CVFCD:AuditRuleImpl
	{
		
		public CVFCD():base(EXPRESSION_GRP | DECLARATION_GRP)
		{
		}
		
		public override void  visitMethodCallExpression(AptMethodCallExpression call)
		{
			AptMethod context = call.DeclaringMethod;
			// Only calls with no explicit target, made inside a constructor or destructor, are
			// considered.
			if (context == null || call.Target != null || !(context.Constructor || context.Destructor))
				return ;
			
      
      AptClass contextClass = context.DeclaringClass;
			if (contextClass == null || contextClass.Final)
				return ;
			
			AptMethod calledMethod = call.Method;
			// The callee must be virtual and must not itself be a constructor, a destructor or
			// object.Finalize().
			if (calledMethod == null || !(calledMethod.Virtual) || calledMethod.Constructor || calledMethod.Destructor || "object.Finalize()".Equals(calledMethod.QualifiedName))
				return ;
			
			AptClass calledClass = calledMethod.DeclaringClass;
			if (calledClass == null)
				return ;
			
			// The callee's class must be the context class, a subclass of it or one of its bases.
			if (calledClass.Equals(contextClass) || calledClass.isDerivedFrom(contextClass) || contextClass.isDerivedFrom(calledClass))
			{
				// The holder is created on first use, so later calls in the same method append to
				// one list.
				VirtualMethodAccess va = (VirtualMethodAccess) context.getAuditData(typeof (VirtualMethodAccess));
				if (va == null)
				{
					va = new VirtualMethodAccess();
					context.setAuditData(va);
				}
				va.add(call);
			}
		}

    private class VirtualMethodAccess : AptAuditData
		{
			public AptMethodCallExpression[] Calls
			{
				get
				{
					return (AptMethodCallExpression[]) virtualMethods.ToArray(typeof (AptMethodCallExpression));
				}
				
			}
			private System.Collections.ArrayList virtualMethods = new System.Collections.ArrayList();
			
			public void  add(AptMethodCallExpression call)
			{
				virtualMethods.Add(call);
			}
		}
		
		
		/// <summary>
		/// Reports nothing for a method that has no stored holder.
		/// </summary>
		public override void  analyzeMethod(AptMethod method)
		{
			VirtualMethodAccess va = (VirtualMethodAccess) method.getAuditData(typeof (VirtualMethodAccess));
			if (va != null)
			{
				AptMethodCallExpression[] vmcs = va.Calls;
				for (int i = 0; i < vmcs.Length; i++)
				{
					AptMethodCallExpression vmc = vmcs[i];
					AptMethod calledMethod = vmc.Method;
					if (method.Constructor)
						message(vmc, "AuditCVFCD.1", new System.Object[]{calledMethod});
					else
						message(vmc, "AuditCVFCD.2", new System.Object[]{calledMethod});
				}
			}
		}
	}
}
