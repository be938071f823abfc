/*
 * Reports method exception declarations and catch clause parameter types that name one of the
 * general Java exception classes listed in disallowExceptions.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AUES:AuditRuleImpl
	{
		public AUES():base(CHECKER_EXPERIMENTAL)
		{
		}
		
		private static readonly string[] disallowExceptions = new String[]{"java.lang.Exception", "java.lang.RuntimeException", "java.lang.Throwable"};
		
		public override void  visitMethod(AptMethod method)
		{
			AptClass[] exceptions = method.Exceptions;
			for (int i = 0; i < exceptions.Length; i++)
			{
				// Passing 1 limits the method check to the first entry, java.lang.Exception, while
				// catch clauses test all three names.
				if (isDisallowException(exceptions[i], 1))
				{
					message(method, "AuditAUES.1", new System.Object[]{method});
				}
			}
		}
		
		public override void  visitTryStatement(AptTryStatement stmt)
		{
			AptVariable var;
			AptCatchClause[] catches = stmt.CatchClauses;
			for (int i = 0; i < catches.Length; i++)
			{
				var = catches[i].Parameter;
				AptClass type = var.getType().ReferencedClass;
				if (type != null && isDisallowException(type, disallowExceptions.Length))
				{
					message(var, "AuditAUES.2", new System.Object[]{type.QualifiedName});
				}
			}
		}
		
		/// <summary>
		/// id is how many leading entries of disallowExceptions are compared with the type's
		/// qualified name.
		/// </summary>
		private static bool isDisallowException(AptClass type, int id)
		{
			for (int i = 0; i < id; i++)
			{
				if (type.QualifiedName.Equals(disallowExceptions[i]))
				{
					return true;
				}
			}
			return false;
		}
	}
}
