/*
 * Reports global variables whose initialization depends on reading other global variables.
 * `visitVariableAccessExpression` records each global read against a declaration: reads in a
 * class's initializer, constructor or destructor go on that class, and reads inside a global
 * variable's initializer go on that variable. `analyzeVariable` checks the variable's own records,
 * or else those of its type's class, and emits AuditGVID.1 with one AuditGVID.2 per other variable
 * read. These records must be complete before `analyzeVariable` reads them.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using System.Collections;
namespace com.elrevia.sapient.audit.plugin
{
	public class GVID : AuditRuleImpl
	{
		internal class Dependencies : AptAuditData
		{
			/// <summary>
			/// Maps each referenced variable to the position of its first recorded read; later
			/// reads of the same variable are ignored.
			/// </summary>
			internal Hashtable refs;
			internal Dependencies()
			{
				this.refs = new Hashtable();
			}
		}
		public GVID() : base(6)
		{
		}
		private static void addDependency(AptDeclaration decl, AptVariableAccessExpression ref_)
		{
			GVID.Dependencies dependencies = (GVID.Dependencies)decl.getAuditData(typeof(GVID.Dependencies));
			if (dependencies == null)
			{
				dependencies = new GVID.Dependencies();
				decl.setAuditData(dependencies);
			}
			AptVariable referencedVariable = ref_.ReferencedVariable;
			if (!dependencies.refs.ContainsKey(referencedVariable))
			{
				dependencies.refs[ref_.ReferencedVariable] = ref_.Position;
			}
		}
		private static bool isGlobalVariable(AptVariable var)
		{
			// A global is anything not const, not a parameter and not a local that is declared
			// outside any class or is static.
			return var != null && !var.Const && !var.FormalParameter && !var.LocalVariable && (var.DeclaringClass == null || var.Static);
		}
		public override void visitVariableAccessExpression(AptVariableAccessExpression expr)
		{
			AptVariable referencedVariable = expr.ReferencedVariable;
			if (GVID.isGlobalVariable(referencedVariable))
			{
				AptMethod declaringMethod = expr.DeclaringMethod;
				// Reads inside a constructor, destructor or initializer of a method-less class
				// context are recorded only when a declaring class exists; otherwise nothing is
				// recorded.
				if (declaringMethod != null && (declaringMethod.isInitializer() || declaringMethod.Constructor || declaringMethod.Destructor))
				{
					AptClass declaringClass = expr.DeclaringClass;
					if (declaringClass != null)
					{
						GVID.addDependency(declaringClass, expr);
						return;
					}
				}
				else
				{
					// Walks up the parents to the nearest enclosing variable only. A variable
					// reading itself is not recorded, and neither is a read whose nearest
					// enclosing variable is not global.
					AptObject ancestor = expr;
					while ((ancestor = ancestor.getParent()) != null)
					{
						if (ancestor is AptVariable)
						{
							AptVariable enclosingVariable = (AptVariable)ancestor;
							if (enclosingVariable != referencedVariable && GVID.isGlobalVariable(enclosingVariable))
							{
								GVID.addDependency(enclosingVariable, expr);
							}
							return;
						}
					}
				}
			}
		}
		public override void analyzeVariable(AptVariable var)
		{
			// The type's referenced class is consulted only when the variable's own records did
			// not already produce a report.
			if (GVID.isGlobalVariable(var) && !this.checkDependecies(var, var))
			{
				this.checkDependecies(var, var.getType().ReferencedClass);
			}
		}
		private bool checkDependecies(AptVariable var, AptDeclaration decl)
		{
			if (decl == null)
			{
				return false;
			}
			GVID.Dependencies dependencies = (GVID.Dependencies)decl.getAuditData(typeof(GVID.Dependencies));
			// Reports when more than one variable is read, or when the single one read is not
			// `var`. For example, records {X} checked for X give no report, while {X,Y} report
			// once with a follow-up for Y only.
			if (dependencies != null && (dependencies.refs.Count > 1 || !dependencies.refs.ContainsKey(var)))
			{
				IAuditMessage auditMessage = this.message(var, "AuditGVID.1", new object[]
				{
					var
				});
				// Follow-up entries are attached only when `message` returned a message to attach
				// them to.
				if (auditMessage != null)
				{
					foreach (DictionaryEntry dictionaryEntry in dependencies.refs)
					{
						AptVariable aptVariable = (AptVariable)dictionaryEntry.Key;
						AptPosition position = (AptPosition)dictionaryEntry.Value;
						if (aptVariable != var)
						{
							this.message(auditMessage, position, "AuditGVID.2", new object[]
							{
								aptVariable
							});
						}
					}
				}
				return true;
			}
			return false;
		}
	}
}
