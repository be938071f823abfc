/*
 * Reports methods whose every run must call them again. analyzeMethod starts a depth-first walk
 * from a method over the methods it always calls, with one visited set shared by that whole walk.
 * Nested calls return true when the walk gets back to the starting method, and only the top level,
 * where caller and called match, turns that into a message.
 */
namespace com.elrevia.sapient.audit.plugin
{
	using Elrevia.Together.InternalAPI.Util;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;

	/// <auditrule>
	///   <name>Infinite recursion</name>
	///   <abbreviation>IR</abbreviation>
	///   <group>Implementation</group>
	///   <appliesto>Methods</appliesto>
	///   <category>Exception Handling</category>
	/// 
	///   <description>
	/// 	Finds methods with infinite recursion leading to stack overflow.
	///   </description>
	/// </auditrule>
	public class IR : AuditRuleImpl
	{
		public IR():base(DECLARATION_GRP | DATAFLOW_REQ)
		{
		}
		
		private bool findInfiniteRecursion(Hashset visited, AptMethod caller, AptMethod called)
		{
			AptMethod[] alwaysCalled = called.getAlwaysCalledMethods();
			
			if (alwaysCalled != null)
			{
				// Marking before recursing stops cycles that avoid the starting method from
				// looping forever.
				visited.Add(called);
				for (int i = 0; i < alwaysCalled.Length; i++)
				{
					AptMethod cm = alwaysCalled[i];
					// Targets with overriders are neither followed nor reported.
					if (cm.getOverriders().Length > 0)
						continue;
					
					if (cm == caller)
					{
						if (caller == called)
						{
							// The top level reports and keeps looping, so one method can get
							// several messages.
							message(caller, "AuditIR.1", new object[]{cm});
						}
						else
						{
							return true;
						}
					}
					else if (!visited.Contains(cm))
					{
						if (findInfiniteRecursion(visited, caller, cm))
						{
							if (caller == called)
							{
								message(caller, "AuditIR.1", new object[]{cm});
							}
							else
							{
								return true;
							}
						}
					}
					if (cm.getReferencedTemplate() is AptMethod)
					{
						cm = (AptMethod) cm.getReferencedTemplate();
						if (cm == caller)
						{
							if (caller == called)
							{
								message(caller, "AuditIR.1", new object[]{cm});
							}
							else
							{
								return true;
							}
						}
						else if (!visited.Contains(cm))
						{
							if (findInfiniteRecursion(visited, caller, cm))
							{
							if (caller == called)
							{
								message(caller, "AuditIR.1", new object[]{cm});
							}
							else
							{
								return true;
							}
							}
						}
					}
				}
			}
			return false;
		}
		
		public override void  analyzeMethod(AptMethod method)
		{
			findInfiniteRecursion(new Hashset(), method, method);
		}
	}
}
