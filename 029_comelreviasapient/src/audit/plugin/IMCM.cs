/*
 * Finds, within one class, same-named methods or constructors whose parameter lists match in
 * length and differ only by types assignable one way or the other, and reports such groups whose
 * members have different access. visitClass runs processMethods twice, first on constructors and
 * then on methods, each with its own message keys. putMethod places each method into a MethodGroup
 * kept in groups by name. MethodGroup.contains both tests a candidate and, on success, adds it,
 * may move the group's head and records the group in violations. processMethods empties both
 * collections after each run, so nothing carries over between calls.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.plugin
{
	
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AuditRuleImpl = com.elrevia.sapient.audit.impl.AuditRuleImpl;
    using IAuditMessage = com.elrevia.sapient.core.plugin.audit.IAuditMessage;

	public class IMCM:com.elrevia.sapient.audit.impl.AuditRuleImpl
	{
        /// <summary>
        /// Maps a method name to the list of MethodGroup objects for that name; filled by putMethod
        /// and cleared at the end of each processMethods.
        /// </summary>
        private System.Collections.Hashtable groups = new System.Collections.Hashtable();
        /// <summary>
        /// Groups that took in a member whose access code differed from the head's; only these
        /// produce messages.
        /// </summary>
        private Hashset violations = new Hashset();
		public IMCM():base(DECLARATION_GRP)
		{
		}
		
		public override void  visitClass(com.elrevia.sapient.apt.AptClass decl)
		{
			this.processMethods(decl.Constructors, "AuditIMCM.1.2", "AuditIMCM.2.2");
			this.processMethods(decl.Methods, "AuditIMCM.1.1", "AuditIMCM.2.1");
		}
		
		private void  processMethods(com.elrevia.sapient.apt.AptMethod[] methods, System.String msg1, System.String msg2)
		{
            int i = 0;
			for (; i < methods.Length; i++)
			{
				this.putMethod(methods[i]);
			}
			groups.Clear();
			IEnumerator enumerator = violations.GetEnumerator();
			MethodGroup gr;
			while (enumerator.MoveNext())
			{
				gr = (MethodGroup) enumerator.Current;
				gr.generateMessage(msg1, msg2);
			}
			this.violations.Clear();
		}
		
		private void  putMethod(com.elrevia.sapient.apt.AptMethod method)
		{
			com.elrevia.sapient.apt.AptVariable[] parameters = method.getParameters();
            // Methods without parameters never join or start a group.
            if (parameters.Length == 0)
            {
                return ;
            }

			// findGroup stops at the first group that accepts the method, and that acceptance
			// already adds it; only when none accepts does the method start a new group as its
			// head.
			if (!this.findGroup(method))
			{
				MethodGroup gr = new MethodGroup(this, method);
                System.Collections.ArrayList l = (System.Collections.ArrayList) groups[method.Name];
                if (l == null)
                {
                    l = new System.Collections.ArrayList();
                }
                l.Add(gr);
				// This extends any existing list for the name. Earlier groups for that name keep
				// taking new members.
				groups[method.Name] = l;
			}
		}
		
		private bool findGroup(com.elrevia.sapient.apt.AptMethod method)
		{
			System.Collections.ArrayList list = (System.Collections.ArrayList) groups[method.Name];
			if (list == null)
			{
				return false;
			}
			else
			{
				
				foreach(MethodGroup gr in list)
				{
					if (gr.contains(method))
					{
						return true;
					}
				}
				return false;
			}
		}

		private class MethodGroup
		{
            private System.Collections.ArrayList methods = new System.Collections.ArrayList();
			
			internal MethodGroup(IMCM enclosingInstance, com.elrevia.sapient.apt.AptMethod method)
			{
				this.enclosingInstance = enclosingInstance;
				head = method;
				methods.Add(method);
			}
			
			/// <summary>
			/// Every parameter whose type differs must be assignable in one direction or the other,
			/// otherwise the result is false. Which direction counts as strict depends on whether
			/// the candidate has a lower access code than the head. The candidate joins only if at
			/// least one parameter was strict, so identical signatures never join. Example: head
			/// f(Object) and candidate f(String) with equal access codes; String is assignable to
			/// Object, so the candidate joins and no violation is recorded.
			/// </summary>
			public bool contains(com.elrevia.sapient.apt.AptMethod method)
			{
				com.elrevia.sapient.apt.AptVariable[] hParms = head.getParameters();
				com.elrevia.sapient.apt.AptVariable[] mParms = method.getParameters();
				if (hParms.Length != mParms.Length)
				{
					return false;
				}
				int headAccess = ODCM.getAccessCode(head);
				int methodAccess = ODCM.getAccessCode(method);
				bool strictlyOverridden = false;
				for (int i = 0; i < hParms.Length; i++)
				{
					com.elrevia.sapient.apt.AptType hType = hParms[i].getType();
					com.elrevia.sapient.apt.AptType mType = mParms[i].getType();
					if (!hType.Equals(mType))
					{
						if (methodAccess < headAccess)
						{
							if (hType.isAssignableTo(mType))
							{
								strictlyOverridden = true;
							}
							else if (!mType.isAssignableTo(hType))
							{
								return false;
							}
						}
						else
						{
							if (mType.isAssignableTo(hType))
							{
								strictlyOverridden = true;
							}
							else if (!hType.isAssignableTo(mType))
							{
								return false;
							}
						}
					}
				}
				
				if (!strictlyOverridden)
				{
					return false;
				}
				else
				{
					methods.Add(method);
					if (methodAccess < headAccess)
					{
						head = method; // Extending the scope
					}

					// Do not doble warn
					if (headAccess != methodAccess)
					{
						enclosingInstance.violations.Add(this);
					}

					return true;
				}
			}
			
			/// <summary>
			/// Issues one parent message on the head, then a child message for every member, the
			/// head included. A member gets msg1 when its access code equals the head's, and msg2
			/// with both access strings when it differs.
			/// </summary>
			public void  generateMessage(System.String msg1, System.String msg2)
			{
				IAuditMessage msgDescriptor = enclosingInstance.message(head, "AuditIMCM.1", new object [] {head});
				System.String headAccess = getAccessStr(head);
				System.Collections.IEnumerator it = methods.GetEnumerator();
                com.elrevia.sapient.apt.AptMethod method;
				while (it.MoveNext())
				{
					method = (com.elrevia.sapient.apt.AptMethod) it.Current;
					if (ODCM.getAccessCode(method) == ODCM.getAccessCode(head))
					{
						enclosingInstance.message(msgDescriptor, method, msg1, new object [] {method.Name, headAccess});
					}
					else
					{
						enclosingInstance.message(msgDescriptor, method, msg2, new object [] {method.Name, getAccessStr(method), headAccess});
					}
				}
			}

			/// <summary>
			/// The combined protected internal case must be tested before protected and internal
			/// alone; a Java member with the internal flag reads as package, and a member with no
			/// flag set falls back to package.
			/// </summary>
			private System.String getAccessStr(AptMethod method)
			{
				if (method.Public)
				{
					return "public";
				}
				if (method.Protected && method.Internal)
				{
					return "protected internal";
				}
				if (method.Protected)
				{
					return "protected";
				}
				if (method.Internal)
				{
					return (method.Language == com.elrevia.sapient.apt.AptObject_Fields.JAVA_LANGUAGE) ? "package" : "internal";
				}
				if (method.Private)
				{
					return "private";
				}
				return "package";
			}
			private com.elrevia.sapient.apt.AptMethod head;
			private IMCM enclosingInstance;
		}
	}
}
