/*
 * Flags multiple side-effecting references to one variable inside a single expression.
 * visitVariableAccessExpression collects every access per variable, attaching a VariableReferences
 * record to the variable and threading it into the list. visitMethod pushes a MethodContext whose
 * pop checks each record and detaches it, leaving the list empty for the next method. The level
 * parameter sets how strict the check is.
 */
using System;
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
namespace com.elrevia.sapient.audit.plugin
{
	public class OHSSE : AuditRuleImpl
	{
		/// <summary>
		/// Head of a singly linked list with one record per variable accessed since the last pop,
		/// newest first.
		/// </summary>
		private OHSSE.VariableReferences list;
		/// <summary>
		/// Strictness level; stays 1 unless setParameters finds the level parameter.
		/// </summary>
		private int level = 1;

		public OHSSE() : base(EXPRESSION_GRP | DECLARATION_GRP)
		{
		}

		public override void visitVariableAccessExpression(AptVariableAccessExpression expr)
		{
			AptVariable referencedVariable = expr.ReferencedVariable;
			if (referencedVariable == null)
			{
				return;
			}
			// Audit data on the variable finds its existing record, so each variable gets exactly
			// one record and one list entry.
			OHSSE.VariableReferences variableReferences = (OHSSE.VariableReferences)referencedVariable.getAuditData(typeof(OHSSE.VariableReferences));
			if (variableReferences == null)
			{
				variableReferences = new OHSSE.VariableReferences();
				variableReferences.@var = referencedVariable;
				variableReferences.next = this.list;
				this.list = variableReferences;
				referencedVariable.setAuditData(variableReferences);
			}
			variableReferences.refs.Add(expr);
		}

		public override void visitMethod(AptMethod method)
		{
			base.pushContext(new OHSSE.MethodContext(this));
		}

		/// <summary>
		/// Walks the references in collection order, comparing each one to the last retained
		/// reference when both sit in the same top-level expression. Level 0 reports two written
		/// references. Level 1 reports a written, non-post previous followed by a written current,
		/// or a post increment or decrement followed by any reference. Level 2 reports a written
		/// previous. Other levels never report. Fewer than two references are skipped.
		/// </summary>
		private void checkReferences(AptVariable var, IList references)
		{
			if (references.Count < 2)
			{
				return;
			}
			IEnumerator enumerator = references.GetEnumerator();
			enumerator.MoveNext();
			AptExpression previous = (AptExpression)enumerator.Current;
			AptExpression previousTop = OHSSE.getTopExpression(previous);
			while (enumerator.MoveNext())
			{
				AptExpression current = (AptExpression)enumerator.Current;
				AptExpression currentTop = OHSSE.getTopExpression(current);
				// When a branch continues without reassigning previous, the earlier reference
				// stays the comparison point, so it can get one message for each later match.
				if (previousTop == currentTop)
				{
					if (this.level != 0)
					{
						if (this.level != 1)
						{
							if (this.level != 2)
							{
								continue;
							}
							if (previous.LValue)
							{
								this.message(previous, "AuditOHSSE.1", (object)null);
								continue;
							}
							previous = current;
							previousTop = currentTop;
							continue;
						}
						else
						{
							if (OHSSE.isPreSideEffectExpression(previous))
							{
								if (current.LValue)
								{
									this.message(previous, "AuditOHSSE.1", (object)null);
									continue;
								}
								continue;
							}
							else
							{
								if (OHSSE.isPostSideEffectExpression(previous))
								{
									this.message(previous, "AuditOHSSE.1", (object)null);
									continue;
								}
							}
							previous = current;
							previousTop = currentTop;
							continue;
						}
					}
					else
					{
						if (current.LValue)
						{
							if (previous.LValue)
							{
								this.message(previous, "AuditOHSSE.1", (object)null);
								continue;
							}
							previous = current;
							previousTop = currentTop;
							continue;
						}
						else
						{
							continue;
						}
					}
				}
				previous = current;
				previousTop = currentTop;
			}
		}

		public override void setParameters(IParameterRegistry registry)
		{
			IEnumParameter enumParameter = (IEnumParameter)Analyzer.ParameterRegistry.getParameter("level", 4);
			if (enumParameter != null)
			{
				this.level = enumParameter.OrdinalValue;
			}
		}

		private static bool isPreSideEffectExpression(AptExpression expr)
		{
			// A written reference whose parent is not a post increment or decrement counts as a
			// pre side effect.
			if (expr.LValue)
			{
				int kind = expr.getParent().Kind;
				switch (kind)
				{
				case AptObject_Fields.POST_INC_EXPRESSION:
				case AptObject_Fields.POST_DEC_EXPRESSION:
					return false;
				}
				return true;
			}
			return false;
		}

		private static bool isPostSideEffectExpression(AptExpression expr)
		{
			if (expr.LValue)
			{
				int kind = expr.getParent().Kind;
				switch (kind)
				{
				case AptObject_Fields.POST_INC_EXPRESSION:
				case AptObject_Fields.POST_DEC_EXPRESSION:
					return true;
				}
			}
			return false;
		}

		private static AptExpression getTopExpression(AptExpression expr)
		{
			// Climbs parents while they are expressions and returns the highest one, so references
			// are grouped by the whole expression that contains them.
			AptObject ancestor = expr;
			AptObject result = ancestor;
			while (ancestor.getParent() is AptExpression)
			{
				ancestor = ancestor.getParent();
				result = ancestor;
			}
			return (AptExpression)result;
		}
		internal class MethodContext : AptVisitorContext
		{
			public MethodContext(OHSSE enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			/// <summary>
			/// Runs the checks for every collected variable, removes the audit data so later
			/// methods start fresh, then clears the list.
			/// </summary>
			public void pop()
			{
				for (OHSSE.VariableReferences variableReferences = this.enclosingInstance.list; variableReferences != null; variableReferences = variableReferences.next)
				{
					this.enclosingInstance.checkReferences(variableReferences.@var, variableReferences.refs);
					variableReferences.@var.removeAuditData(typeof(OHSSE.VariableReferences));
				}
				this.enclosingInstance.list = null;
			}
			private OHSSE enclosingInstance;
		}
		/// <summary>
		/// Per-variable record: the variable, the next record in the list, and its access
		/// expressions in visit order.
		/// </summary>
		internal class VariableReferences : AptAuditData
		{
			internal AptVariable @var;
			internal OHSSE.VariableReferences next;
			internal ArrayList refs = new ArrayList();
		}
}
}
