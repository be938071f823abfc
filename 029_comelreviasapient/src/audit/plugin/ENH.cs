/*
 * Finds exceptions that can escape a method without being caught where it is called. The visit
 * methods record, per method, the exception classes thrown and not caught locally, and every call
 * site with the catch classes around it. Both are kept in a MethodThrows attached to the method
 * and linked into one chain. analyzeModel then spreads thrown classes from callees to callers
 * until nothing changes. It reports main methods that still throw, plus call sites whose catches
 * miss a thrown class.
 */
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.util;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary>ENH - Possible uncaught exceptions.</summary>
	public class ENH : AuditRuleImpl
	{
		/// <summary>
		/// Constructs an instance of ENH.
		/// </summary>
		public ENH() : base(STATEMENT_GRP | EXPRESSION_GRP | DECLARATION_GRP)
		{
		}
		
		internal class MethodThrows : AptAuditData
		{
			/// <summary>
			/// Holds the call sites that may reach this method, directly or through a method it
			/// overrides, each naming the calling method's record.
			/// </summary>
			internal SafeArrayList propagatedExceptions;
			internal Hashset thrownExceptions;
			/// <summary>
			/// Caches m.getOverriders(), filled on the first recorded call to this method.
			/// </summary>
			internal AptMethod[] overrideBy;
			internal MethodThrows next;
			internal AptMethod method;
			
			internal MethodThrows(AptMethod method, MethodThrows chain)
			{
				this.method = method;
				propagatedExceptions = new SafeArrayList();
				thrownExceptions = new Hashset();
				next = chain;
			}
		}
		
		internal class ThrownException
		{
			internal AptClass exception;
			internal AptPosition throwPos;
			
			/// <summary>
			/// Equality and hash use only the exception class, so the set keeps one entry per class
			/// per method.
			/// </summary>
			public  override bool  Equals(System.Object o)
			{
				return (o is ThrownException) && (((ThrownException) o).exception == exception);
			}
			
			public  override int GetHashCode()
			{
				return exception.GetHashCode();
			}
		}
		
		internal class PropagatedException
		{
			internal AptPosition call;
			internal AptClass[] catchedExceptions;
			internal MethodThrows caller;
		}
		
		/// <summary>Collects all the propagated exceptions.</summary>
		public override void  visitMethodCallExpression(AptMethodCallExpression expr)
		{
			AptMethod m = expr.Method;
			AptMethod gm = expr.DeclaringMethod;
			if (m != null && gm != null && m != gm)
			{
				MethodThrows mt = getThrows(m);
				MethodThrows gt = getThrows(gm);
				SafeArrayList catched = new SafeArrayList();
				AptObject child, parent;
				child = parent = expr;
				// Collects the catch classes of every try whose body encloses the call, so the
				// catches of nested tries all count.
				while ((parent = parent.getParent()) != gm)
				{
					if (parent is AptTryStatement)
					{
						AptTryStatement t = (AptTryStatement) parent;
						if (t.Body == child)
						{
							AptCatchClause[] cc = t.CatchClauses;
							for (int j = 0; j < cc.Length; j++)
							{
								AptVariable p = cc[j].Parameter;
								// A catch clause without a parameter drops the whole call site, so
								// nothing propagates through it.
								if (p != null)
								{
									AptType jt = p.getType();
									if (jt != null)
									{
										AptClass c = jt.ReferencedClass;
										if (c != null)
											catched.add(c);
									}
								}
								else
									return ; // unknow type catched
							}
						}
					}
					child = parent;
				}
				PropagatedException pe = new PropagatedException();
				pe.call = expr.Position;
				pe.caller = gt;
				pe.catchedExceptions = (AptClass[]) catched.toArray(new AptClass[catched.size()]);
				mt.propagatedExceptions.add(pe);
				if (mt.overrideBy == null)
					mt.overrideBy = m.getOverriders();
				AptMethod[] a = mt.overrideBy;
				// The call site is also recorded on every overrider of the callee except the
				// calling method, so exceptions thrown by any override reach the caller.
				for (int i = 0; i < a.Length; i++)
				{
					if (a[i] != gm)
						getThrows(a[i]).propagatedExceptions.add(pe);
				}
            }
        }
		
		/// <summary>Collects all the thrown exceptions.</summary>
		public override void  visitThrowStatement(AptThrowStatement stmt)
		{
			AptMethod method = stmt.DeclaringMethod;
			if (method == null)
				return ;
			AptExpression exp = stmt.Expression;
			AptType type;
			if (exp != null)
				type = exp.Type;
			else
			{
				// A bare throw rethrows the caught exception, so its type comes from the enclosing
				// catch parameter.
				AptObject ancestor = stmt;
				do
				{
					ancestor = ancestor.getParent();
				}
				while (ancestor != null && ancestor != method && !(ancestor is AptCatchClause));
				if (ancestor == null)
					return ;
				AptVariable p = ((AptCatchClause) ancestor).Parameter;
				if (p == null)
					return ;
				type = p.getType();
			}
			if (type == null)
				return ;
			AptClass expt = type.ReferencedClass;
			if (expt != null)
			{
				MethodThrows mt = getThrows(method);
				AptObject child = stmt, parent;
				while ((parent = child.getParent()) != method)
				{
					if (parent is AptTryStatement)
					{
						AptTryStatement t = (AptTryStatement) parent;
						// Only a throw inside a try body can be caught by that try's catches. A
						// throw in a catch block is checked against outer tries instead.
						if (t.Body == child)
						{
							AptCatchClause[] cc = t.CatchClauses;
							for (int j = 0; j < cc.Length; j++)
							{
								AptVariable p = cc[j].Parameter;
								if (p != null)
								{
									AptType jt = p.getType();
									if (jt != null)
									{
										AptClass caught = jt.ReferencedClass;
										if (expt.isDerivedFrom(caught))
											return ;
									}
								}
								else
									return ; // unknow type catched
							}
						}
					}
					child = parent;
				}
				ThrownException te = new ThrownException();
				te.throwPos = stmt.Position;
				te.exception = expt;
				mt.thrownExceptions.Add(te);
			}
		}
		
		private MethodThrows chain;
		
		private MethodThrows getThrows(AptMethod method)
		{
			MethodThrows mt = (MethodThrows) method.getAuditData(typeof(MethodThrows));
			if (mt == null)
			{
				// New records go to the head of chain, so each method appears there once and
				// buildClosure can visit all of them.
				chain = mt = new MethodThrows(method, chain);
				method.setAuditData(mt);
			}
			return mt;
		}
		
		public override void  analyzeModel(AptModel model)
		{
			// The closure must run first, so that callers hold their callees' exceptions before
			// reporting.
			buildClosure();
			checkForUnhandledExceptions();
		}
		
		private void  buildClosure()
		{
			bool updated;
			// Repeats until a full pass adds nothing. Sets only grow and are bounded by the
			// classes seen, so the loop ends. Example: c throws E, b calls c outside any try, and
			// a calls b inside a catch of a base class of E. E is added to b, then blocked at a's
			// call.
			do 
			{
				updated = false;
				for (MethodThrows m = chain; m != null; m = m.next)
				{
					for (int i = 0, s = m.propagatedExceptions.size(); i < s; i++)
					{
						PropagatedException m1 = (PropagatedException) m.propagatedExceptions.getItem(i);
						if (m.thrownExceptions.Count != 0)
						{
							IEnumerator iter = m.thrownExceptions.GetEnumerator();
							for (; iter.MoveNext(); )
							{
								//if thrown exp is not caught in propagated method
								ThrownException m2 = (ThrownException) iter.Current;
								bool caught = false;
								int j;
								for (j = 0; j < m1.catchedExceptions.Length; j++)
								{
									if (m2.exception.isDerivedFrom(m1.catchedExceptions[j]))
									{
										caught = true;
										break;
									}
								}
								if (!caught && !m1.caller.thrownExceptions.Contains(m2))
								{
									m1.caller.thrownExceptions.Add(m2);
									updated = true;
								}
							}
						}
					}
				}
			}
			while (updated);
		}
		
		private void  checkForUnhandledExceptions()
		{
			for (MethodThrows m = chain; m != null; m = m.next)
			{
				if (m.thrownExceptions.Count != 0)
				{
					AptMethod method = m.method;
					IAuditMessage msg;
					// A main method has no caller to handle its exceptions, so everything left in
					// its set is reported, each at its throw position.
					if (Util.isMainMethod(method))
					{
						msg = message(method, "AuditENH.1");
						System.Collections.IEnumerator iter = m.thrownExceptions.GetEnumerator();
						for (; iter.MoveNext(); )
						{
							ThrownException te = (ThrownException) iter.Current;
							message(msg, te.throwPos, "AuditENH.2", new object[]{te.exception});
						}
					}
					else
					{
						for (int c = 0, s = m.propagatedExceptions.size(); c < s; c++)
						{
							PropagatedException prop = (PropagatedException) m.propagatedExceptions.getItem(c);
							msg = null;
							System.Collections.IEnumerator iter = m.thrownExceptions.GetEnumerator();
							for (; iter.MoveNext(); )
							{
								ThrownException te = (ThrownException) iter.Current;
								int length = prop.catchedExceptions.Length;
								// Call sites with no surrounding catch are not reported here,
								// because the closure already moved their exceptions to the
								// caller.
								if (length > 0)
								{
									bool caught = false;
									for (int j = 0; j < length; j++)
									{
										if (te.exception.isDerivedFrom(prop.catchedExceptions[j]))
										{
											caught = true;
											break;
										}
									}
									if (caught)
										continue;
									// There is one AuditENH.3 message per call site, created at
									// the first uncaught class, with a sub-message for each
									// uncaught class.
									if (msg == null)
										msg = message(prop.call, "AuditENH.3");
									message(msg, te.throwPos, "AuditENH.2", new object[]{te.exception});
								}
							}
						}
					}
				}
			}
		}
	}
}
