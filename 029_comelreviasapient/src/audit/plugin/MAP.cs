/*
 * Flags calls where a variable that is named like one of the callee's parameters is passed in a
 * different slot, which suggests swapped arguments. During the method-body pass,
 * visitMethodCallExpression records one signature per call on the called method, and also on the
 * template it instantiates. Each signature holds the variable name passed at each position.
 * analyzeMethod runs only for root methods. It feeds the root and then every overrider through
 * checkInvocations with one shared name-to-position map, so a name passed at index 0 in one call
 * and at index 1 in another call anywhere in the hierarchy is reported. It also reports overriders
 * that repeat a root parameter name at a later position.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.util;
using System;
using System.Collections;
namespace com.elrevia.sapient.audit.plugin
{	public class MAP : AuditRuleImpl
	{
		/// <summary>
		/// Audit data kept on a called method: a list of CallSignature entries, one for each
		/// recorded call site.
		/// </summary>
		internal class MethodInvocations : AptAuditData
		{
			internal SafeArrayList calls = new SafeArrayList();
			public MethodInvocations() {}
		}
		/// <summary>
		/// One call site: its position and, for each argument index, the name of the variable
		/// passed there. The name is null when the argument is not a plain variable access, with or
		/// without a cast.
		/// </summary>
		internal class CallSignature
		{
			internal string[] argNames;
			internal AptPosition pos;
			internal CallSignature( AptPosition pos, string[] argNames)
			{
				this.argNames = argNames;
				this.pos = pos;
			}
		}
		/// <summary>
		/// Singly linked list node recording that a name was seen at index in the call at call. New
		/// nodes are inserted directly after the list head.
		/// </summary>
		internal class ParameterPosition
		{
			internal ParameterPosition next;
			internal int index;
			internal AptPosition call;
			internal ParameterPosition( int index, AptPosition call, ParameterPosition next)
			{
				this.index = index;
				this.call = call;
				this.next = next;
			}
		}
		public MAP() : base( (int)(
                AuditRuleTypes.AUDIT_CLASS_INTERFACE | 
                AuditRuleTypes.AUDIT_METHOD_BODY))
		{
		}
		/// <summary>
		/// Builds argNames so that f(a, x + 1, (T) b) yields {"a", null, "b"}. A call whose target
		/// method is not resolved is ignored.
		/// </summary>
		public override void  visitMethodCallExpression( AptMethodCallExpression call)
		{
			AptMethod method = call.Method;
			if (method == null)
			{
				return ;
			}
			AptExpression[] argExprs = call.getArguments();
			string[] argNames = new string[argExprs.Length];
			for (int i = 0; i < argExprs.Length; i++)
			{
				AptVariableAccessExpression argExpr = null;
				if (argExprs[i] is AptVariableAccessExpression)
				{
					argExpr = (AptVariableAccessExpression) argExprs[i];
				}
				else if (argExprs[i].ExpressionBeforeCast is AptVariableAccessExpression)
				{
					argExpr = (AptVariableAccessExpression) argExprs[i].ExpressionBeforeCast; // NB: allow cast.
				}
				if (argExpr == null)
				{
					continue;
				}
				AptVariable argVar = argExpr.ReferencedVariable;
				if (argVar != null)
				{
					argNames[i] = argVar.Name;
				}
			}
            // Gets the invocation list on the called method, or creates it on first use. The same
            // argNames array is shared by both entries added below.
            MethodInvocations invs = (MethodInvocations)method.getAuditData(typeof(MethodInvocations));
            if (invs == null)
            {
                invs = new MethodInvocations();
                method.setAuditData(invs);
            }

			invs.calls.add(new CallSignature(call.Position, argNames));
			// When the callee is an instantiation of a template method, the call is also recorded
			// on the template, so the template's own analysis sees it.
			if (method.getReferencedTemplate() is AptMethod)
			{
				method = (AptMethod) method.getReferencedTemplate();
                invs = (MethodInvocations)method.getAuditData(typeof(MethodInvocations));
                if (invs == null)
                {
                    invs = new MethodInvocations();
                    method.setAuditData(invs);
                }

				invs.calls.add(new CallSignature(call.Position, argNames));
			}
		}
		/// <summary>
		/// parameterMap is shared across the whole hierarchy and maps each argument name to the
		/// positions where it was seen. msg is created on the first finding and handed back, so
		/// every finding for one hierarchy nests under one message.
		/// </summary>
		private IAuditMessage checkInvocations( AptMethod method, Hashtable parameterMap, IAuditMessage msg)
		{
			MethodInvocations invs = (MethodInvocations) method.getAuditData(typeof(MethodInvocations));
			AptVariable[] paramTypes = method.getParameters();
			if (invs == null)
			{
				return msg;
			}
			for (int i = 0, length = invs.calls.size(); i < length; i++)
			{
				CallSignature sig = (CallSignature) invs.calls.getItem(i);
				for (int j = 0; j < sig.argNames.Length; j++)
				{
					string name = sig.argNames[j];
					// Arguments past the last declared parameter have no parameter to compare
					// against and are skipped.
					if (name == null || j >= paramTypes.Length)
					{
						continue;
					}
					for (int k = 0; k < paramTypes.Length; k++)
					{
						if (k == j)
						{
							continue;
						}
						// Example: for m(int a, int b) called as m(b, a), at j = 0 the name b
						// equals parameter k = 1 and int is assignable to int, so this call is
						// reported. The break ends the search for this argument after the first
						// report.
						if (true == name.Equals(paramTypes[k].Name) && true == paramTypes[j].getType().isAssignableTo(paramTypes[k].getType()))
						{
							// If parameter name is same as an existing one but they
							// are different at the same meaning (k != j) and assignable
							if (msg == null)
							{
								msg = message(method, "AuditMAP.1", null);
							}
							if (msg != null)
							{
								message(msg, sig.pos, "AuditMAP.2", new object[]{name});
								break;
							}
						}
					}
					// Finally, check that the occurrence (index j) of parameter in
					// call signature is the same as any other occurrences in the
					// method hierarchy.
					ParameterPosition first = (ParameterPosition) parameterMap[name];
					if (first != null)
					{
						// Not first occurrence; compare occurrences.
						ParameterPosition pp = first;
						// Looks in the chain for an earlier sighting of this name at the same
						// index; a match means the positions agree and nothing is reported.
						while (pp != null && pp.index != j)
						{
							pp = pp.next;
						}
						// If not in list; reorganize parameters or rename one.
						if (pp == null)
						{
							// A name used twice within the call that started the chain, as in m(x,
							// x), only extends the chain without a report.
							if (first.call == sig.pos)
							{
								// Same call signature; just append.
								first.next = new ParameterPosition(j, sig.pos, first.next);
							}
							else if (paramTypes[j].getType().isAssignableTo(paramTypes[first.index].getType()))
							{
								// The parameters are assignable for this call. Tell the
								// programmer to reorganize parameters or pick different names.
								if (msg == null)
								{
									msg = message(method, "AuditMAP.1", null);
								}
								if (msg != null)
								{
									// Both positions are reported 1-based, so index 0 prints as 1.
									message(msg, sig.pos, "AuditMAP.3", new object[]{name, j + 1});
									message(msg, first.call, "AuditMAP.3", new object[]{name, first.index + 1});
								}
							}
						}
					}
					else
					{
						// The first sighting of a name in the hierarchy becomes the reference
						// position for every later call.
						parameterMap[name] = new ParameterPosition(j, sig.pos, null);
					}
				}
			}
			return msg;
		}
		/// <summary>
		/// Only a method that overrides nothing starts the check, so each hierarchy is checked
		/// once, from its root, with the root's calls examined before those of its overriders.
		/// </summary>
		public override void  analyzeMethod( AptMethod method)
		{
			if (method.getOverridden().Length != 0)
			{
				return ; // Not root method.
			}
			AptVariable[] parameters = method.getParameters();
			AptMethod[] methodHierarchy = method.OverridersClosure;
			IAuditMessage msg = null;
			Hashtable parameterMap = new Hashtable();
			msg = checkInvocations(method, parameterMap, msg);
			for (int k = 0; k < methodHierarchy.Length; k++)
			{
				msg = checkInvocations(methodHierarchy[k], parameterMap, msg);
				AptVariable[] paramTypes = methodHierarchy[k].getParameters();
				for (int i = 0; i < parameters.Length; i++)
				{
					string name = parameters[i].Name;
					// j starts at i + 1, so only a root parameter name that reappears later in an
					// overrider's list is flagged. For root f(a, b) and overrider f(b, a), a at
					// index 1 is flagged but b, which moved earlier, is not.
					for (int j = i + 1; j < paramTypes.Length; j++)
					{
						if (true == name.Equals(paramTypes[j].Name))
						{
							if (msg == null)
							{
								msg = message(method, "AuditMAP.4", null);
							}
							if (msg != null)
							{
								message(msg, methodHierarchy[k], "AuditMAP.5", new object[]{name});
                            }
						}
					}
				}
			}
			return ;
		}
	}
}
