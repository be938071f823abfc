/*
 * Audit rule that flags calls made from unsynchronized methods into methods of listed classes. A
 * call is not flagged when it sits in the body of an enclosing synchronized statement, or when its
 * target is missing, this or super. Class names come from the classlist parameter and from a file
 * named by classlistpath, one name per line. With uselockgraph on, which is the default,
 * visitMethodCallExpression only collects these calls, and analyzeModel later reports those whose
 * declaring method's MethodDesc is marked concurrent. With it off, each call is reported at once,
 * so setParameters has to run before any visiting.
 */
namespace com.elrevia.sapient.audit.sync
{
	using System;
	using ParameterKind = com.elrevia.sapient.core.IParameter_Fields;
	using System.IO;
	using Elrevia.Together.InternalAPI.Util;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core;
	using com.elrevia.sapient.core.misc.audit;
	using com.elrevia.sapient.core.plugin.audit;
	using com.elrevia.sapient.internals.core;
	using com.elrevia.sapient.util;
	
	public class NSAC:AuditRuleImpl
	{
		private Hashset notSynchronizedClasses = new Hashset();
		private SafeArrayList suspiciousCalls = new SafeArrayList();
		private bool useLockGraph;
		
		public NSAC():base(EXPRESSION_GRP | DECLARATION_GRP | RESOURCE_LOCK_REQ)
		{
		}
		
		public override void  analyzeModel(AptModel model)
		{
			if (useLockGraph)
			{
				int i = suspiciousCalls.size();
				// Walks the collected calls from last to first; a call whose declaring method is
				// null or has no MethodDesc is skipped silently.
				while (--i >= 0)
				{
					AptMethodCallExpression call = (AptMethodCallExpression) suspiciousCalls.getItem(i);
					AptMethod meth = call.DeclaringMethod;
					if (meth != null)
					{
						MethodDesc desc = (MethodDesc) meth.getAuditData(typeof(MethodDesc));
						if (desc != null && desc.Concurrent)
						{
							message(call, "AuditNSAC.2", null);
						}
					}
				}
			}
		}
		
		public override void  setParameters(IParameterRegistry registry)
		{
			IListParameter list;
			
			list = (IListParameter) registry.getParameter("classlist", ParameterKind.LIST);
			if (list != null)
			{
				IParameter[] p = list.getParameters(false);
				for (int i = 0; i < p.Length; i++)
				{
					// Each entry's Id is stored as a qualified class name, to be matched against
					// referenced.DeclaringClass.QualifiedName.
					notSynchronizedClasses.Add(p[i].Id);
				}
			}
			System.String filepath = registry.getStringValue("classlistpath", null);
			if (filepath != null)
			{
				if (filepath.Length > 0)
				{
					try
					{
						// Reads with the system default encoding. An IOException is printed to
						// standard error, and names already read before it stay in the set.
						using (System.IO.StreamReader reader = new System.IO.StreamReader(filepath, System.Text.Encoding.Default))
						{
							System.String line;
							while ((line = reader.ReadLine()) != null)
							{
								notSynchronizedClasses.Add(line);
							}
						}
					}
					catch (System.IO.IOException e)
					{
						SupportClass.WriteStackTrace(e, Console.Error);
					}
				}
			}
			useLockGraph = registry.getBooleanValue("uselockgraph", true);
		}
		
		public override void  visitMethodCallExpression(AptMethodCallExpression call)
		{
			AptMethod meth = call.DeclaringMethod;
			if (meth != null && !meth.Synchronized)
			{
				AptMethod referenced = (AptMethod) call.ReferencedDeclaration;
				if (referenced != null && referenced.DeclaringClass != null)
				{
					if (notSynchronizedClasses.Contains(referenced.DeclaringClass.QualifiedName))
					{
						AptObject toCheck = call;
						AptObject parent = toCheck;
						// Climbs the parent chain while keeping the previous node in parent, so
						// the call is exempt only when it lies inside a synchronized statement's
						// Body, not inside its other children such as the lock expression.
						while ((toCheck = toCheck.getParent()) != null)
						{
							if (toCheck is AptSynchronizedStatement &&
								((AptSynchronizedStatement) toCheck).Body == parent)
							{
								return ;
							}
							parent = toCheck;
						}
						AptObject target = call.Target;
						// A null target, or a call on this or super, is never reported.
						if ((target != null) && (target.Kind != AptKind.THIS) && (target.Kind != AptKind.SUPER))
						{
							if (useLockGraph)
							{
								suspiciousCalls.add(call);
							}
							else
							{
								message(call, "AuditNSAC.1", null);
							}
						}
					}
				}
			}
		}
	}
}
