/*
 * Reports the first statement of each run of unreachable statements, using the reachability that
 * the dataflow requirement provides. The reachable field links visits: a reachable statement sets
 * it and a report clears it, so the rest of the run stays silent. Compound, empty and declaration
 * statements, statements in Obscure methods, and statements accepted by
 * isCatchRuntimeExceptionBody are not reported.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class SU:AuditRuleImpl
	{
		
		private bool reachable;
        private AptClass[] uncheckedExceptions = new AptClass[0];
		private AptClass throwableException = null;
		private AptClass baseException = null;
		
		public SU():base(STATEMENT_GRP | DATAFLOW_REQ)
		{
		}
		
		public void  init()
		{
		}
		
		/// <summary>
		/// Walks up the ancestors and the first catch clause met decides the result. It is true for
		/// a catch without a parameter or one whose type matches the configured exception classes.
		/// Passing through a finally clause before reaching any catch also returns true.
		/// </summary>
		private bool isCatchRuntimeExceptionBody(AptStatement stmt)
		{
			AptObject parent;
			AptObject child = stmt;
			while ((parent = child.getParent()) != null)
			{
				if (parent is AptCatchClause)
				{
					AptVariable var = ((AptCatchClause) parent).Parameter;
					if (var == null)
					{
						return true;
					}
					AptClass exception = var.getType().ReferencedClass;
					if (exception != null)
					{
						if (exception == throwableException || exception == baseException)
						{
							return true;
						}
						for (int j = 0; j < uncheckedExceptions.Length; j++)
						{
							if (exception.isDerivedFrom(uncheckedExceptions[j]))
							{
								return true;
							}
						}
					}
					return false;
				}
				else
				{
					if (parent is AptTryStatement && ((AptTryStatement) parent).FinallyClause == child)
					{
						return true;
					}
				}
				child = parent;
			}
			return false;
		}
		
		public override void  visitStatement(AptStatement stmt)
		{
			init();
			AptMethod parentMethod = stmt.DeclaringMethod;
			if (parentMethod != null && !parentMethod.Obscure)
			{
				if (!stmt.Reachable)
				{
					if (!(stmt is AptCompoundStatement) && !(stmt is AptEmptyStatement) && !(stmt is AptDeclarationStatement) && !isCatchRuntimeExceptionBody(stmt))
					{
						if (reachable)
						{
							message(stmt, "AuditSU.1");
							reachable = false;
						}
					}
				}
				else
				{
					reachable = true;
				}
			}
		}
	}
}
