/*
 * Runs a dataflow audit over variables of class, interface, struct or pointer type, using a
 * finite-state automaton whose states each hold the set of types the variable is known to carry.
 * start gives a variable's first state, step derives the next state at an expression, and postStep
 * sees every state reaching that expression and does the checks. A cast adds its type to the set
 * only when every current type is assignable to it, and an instanceof is recorded on a state whose
 * types all pass it. Reports come from an instanceof that every incoming state already satisfies,
 * or from a cast or instanceof that no state is compatible with.
 */
using System;
using com.elrevia.sapient;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.dataflow.fsa;
using SupportClass = com.elrevia.sapient.util.SupportClass;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class CTCOC:AuditRuleImpl
	{
		
		/// <summary>
		/// A fresh TypeSetFSA, with its own state counter, is built on each read of this property.
		/// </summary>
		public override com.elrevia.sapient.dataflow.fsa.FSA[] FSA
		{
			get
			{
				com.elrevia.sapient.dataflow.fsa.FSA[] FSAs = new com.elrevia.sapient.dataflow.fsa.FSA[1];
				FSAs[0] = new TypeSetFSA(this);
				return FSAs;
			}
			
		}
		
		public CTCOC():base(DECLARATION_GRP | DATAFLOW_REQ)
		{
		}

		/// <summary>
		/// Two types are compatible when either is assignable to the other, or when they have the
		/// same number of array dimensions and their referenced classes are compatible; for
		/// example, two one-dimensional arrays of unrelated classes are passed on to
		/// isCompatibleClass with those classes.
		/// </summary>
		private static System.Boolean isCompatible(AptType t1, AptType t2)
		{
			if (t1.isAssignableTo(t2) || t2.isAssignableTo(t1))
				return true;
			if (t1.NumberOfArrayDimensions == t2.NumberOfArrayDimensions)
				return isCompatibleClass(t1.ReferencedClass, t2.ReferencedClass);
			return false;
		}

		private static System.Boolean isCompatibleClass(AptClass c1, AptClass c2)
		{
			if (c1 == null || c2 == null)
				return false;
			if (c1.isDerivedFrom(c2) || c2.isDerivedFrom(c1))
				return true;
			AptClass[] descs;
			if (c1.Kind == AptObject_Fields.INTERFACE_DECLARATION || c1.Language == AptObject_Fields.CPP_LANGUAGE)
			{
				descs = c1.Descendants;
				for (int i = 0; i < descs.GetLength(0); i++)
				{
					if (isCompatibleClass(descs[i], c2))
						return true;
				}
			}
			if (c2.Kind == AptObject_Fields.INTERFACE_DECLARATION || c2.Language == AptObject_Fields.CPP_LANGUAGE)
			{
				descs = c2.Descendants;
				for (int i = 0; i < descs.GetLength(0); i++)
				{
					if (isCompatibleClass(c1, descs[i]))
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Pairs a type with the source position where it entered the set; equality and hash use
		/// only the type, so the position is ignored when comparing.
		/// </summary>
		internal class TargetType
		{
			
			internal AptType type;
			
			internal AptPosition pos;
			
			public  override System.Boolean Equals(System.Object o)
			{
				return (o is TargetType) && type.Equals(((TargetType) o).type);
			}
			
			public  override System.Int32 GetHashCode()
			{
				return type.GetHashCode();
			}
			
			internal TargetType(AptType type, AptPosition pos)
			{
				this.type = type;
				this.pos = pos;
			}
		}
		/// <summary>
		/// One automaton state: the types the tracked variable is known to have, plus the
		/// instanceof tests already seen to hold for all of them. Equality compares only the type
		/// sets, and iofs plays no part in it.
		/// </summary>
		internal class ObjectState:FSAState
		{
			
			internal Hashset types;
			
			private Hashset iofs;
			
			internal ObjectState(int id):base(id)
			{
				types = new Hashset();
			}
			
			/// <summary>
			/// Copies the old state's types and adds the new one without changing oldState, so
			/// states reached along other paths keep their own sets.
			/// </summary>
			internal ObjectState(int id, ObjectState oldState, TargetType newType):base(id)
			{
				types = new Hashset();
				System.Collections.IEnumerator oldIt = oldState.types.GetEnumerator();
				while (oldIt.MoveNext())
				{
					types.Add(oldIt.Current);
				}
				types.Add(newType);
			}
			
			internal ObjectState(int id, TargetType type):base(id)
			{
				types = new Hashset();
				types.Add(type);
			}
			
			public  override System.Boolean Equals(System.Object o)
			{
				return (o is ObjectState) && SupportClass.EqualsSupport.Equals(types, ((ObjectState) o).types);
			}
			
			/// <summary>
			/// iofs is created on first use, so a state with no recorded test holds null and
			/// hasInstanceOf answers false.
			/// </summary>
			internal void  addInstanceOf(AptInstanceofExpression iof)
			{
				if (iofs == null)
				{
					iofs = new Hashset();
				}
				iofs.Add(iof);
			}
			
			internal System.Boolean hasInstanceOf(AptInstanceofExpression iof)
			{
				return iofs != null && iofs.Contains(iof);
			}
		}
		
		internal class TypeSetFSA:FSA
		{
			
			/// <summary>
			/// Counter for new state ids. It starts at 1, the id of undefState, so the first new
			/// state gets 2.
			/// </summary>
			private int stateId;
			
			/// <summary>
			/// Shared state with an empty type set, used whenever nothing is known about the
			/// variable; an empty set makes both checks in postStep stand down.
			/// </summary>
			private ObjectState undefState;
      private CTCOC enclosingInstance;

			public override System.Boolean copyPropagateStates()
			{
				return true;
			}


			/// <summary>
			/// Only an assignment initializer with a known runtime type seeds a one-type state,
			/// positioned at the initializer; any other initializer yields undefState.
			/// </summary>
			public override FSAState start(AptVariable v, AptExpression init)
			{
				if (init is AptAssignmentExpression)
				{
					AptType t = init.RuntimeType;
					if (t != null)
					{
						return new ObjectState(++stateId, new TargetType(t, init.Position));
					}
				}
				return undefState;
			}
			
			public override void  postStep(AptVariable v, StateSet stateSet, AptObject t)
			{
				AptType checkedType;
				if (t is AptInstanceofExpression)
				{
					AptInstanceofExpression iof = (AptInstanceofExpression) t;
					if (iof.Expression.ReferencedVariable != v)
						return ;
					
					checkedType = iof.CheckedType;
					if (applicable(checkedType))
					{
						int i = stateSet.nItems();
						ObjectState eqState = null;
						// Scans states from last to first. The loop ends with i below zero only if
						// every state is non-empty and all its types are assignable to the checked
						// type.
						while (--i >= 0)
						{
							ObjectState state = (ObjectState) stateSet.item(i);
							if (state.types.Count == 0)
								break;
							System.Boolean assignable = true;
							System.Collections.IEnumerator e = state.types.GetEnumerator();
							while (e.MoveNext())
							{
								if (!((TargetType) e.Current).type.isAssignableTo(checkedType))
								{
									assignable = false;
									break;
								}
							}
							if (!assignable)
								break;
							if (state.hasInstanceOf(iof))
								eqState = state;
						}
						// Reports only when the test holds in every state and at least one state
						// recorded this same test in step. The last such state scanned, the one
						// with the lowest index, supplies the types named in the secondary
						// messages.
						if (i < 0 && eqState != null)
						{
							IAuditMessage msg = enclosingInstance.message(t, "AuditCTCOC.1", new System.Object[]{checkedType});
							if (msg != null)
							{
                System.Collections.IEnumerator targIt = eqState.types.GetEnumerator();
								while (targIt.MoveNext())
								{
									TargetType targ = (TargetType) targIt.Current;
									enclosingInstance.message(msg, targ.pos, "AuditCTCOC.2", new System.Object[]{targ.type});
								}
							}
						}
					}
				}
				else if (t is AptCastExpression)
				{
					AptCastExpression c = (AptCastExpression) t;
					if (c.ImplicitCast || c.Operand.ReferencedVariable != v)
						return ;
					
					checkedType = c.Type;
				}
				else
					return ;
				
				// The instanceof branch also falls through to here, so both kinds of expression
				// get the compatibility check.
				if (applicable(checkedType))
				{
					int i = stateSet.nItems();
					// With no states there is nothing to compare, so nothing is reported.
					if (i == 0)
						return ;
					// Any state whose types are all compatible with the checked type suppresses
					// the report, and so does a state with an empty set. For example, with states
					// {A} and {B} and checked type C, a report is made only when C is compatible
					// with neither A nor B.
					while (--i >= 0)
					{
						ObjectState state = (ObjectState) stateSet.item(i);
						System.Boolean compatible = true;
            System.Collections.IEnumerator e = state.types.GetEnumerator();
						while (e.MoveNext())
						{
							if (!isCompatible(checkedType, ((TargetType) e.Current).type))
							{
								compatible = false;
								break;
							}
						}
						if (compatible)
							return ;
					}
					IAuditMessage msg2 = enclosingInstance.message(t, "AuditCTCOC.3", new System.Object[]{checkedType});
					if (msg2 != null)
					{
						// Secondary messages point at each stored type, in any state, that is
						// incompatible, placed at the position where that type was recorded.
						i = stateSet.nItems();
						while (--i >= 0)
						{
							ObjectState state = (ObjectState) stateSet.item(i);
							System.Collections.IEnumerator targIt = state.types.GetEnumerator();
							while (targIt.MoveNext())
							{
								TargetType targ = (TargetType) targIt.Current;
								if (!isCompatible(checkedType, targ.type))
								{
									enclosingInstance.message(msg2, targ.pos, "AuditCTCOC.3", new System.Object[]{targ.type});
								}
							}
						}
					}
				}
			}
			
			public override System.Boolean havePostStep()
			{
				return true;
			}
			
			/// <summary>
			/// An explicit cast of v to an applicable type adds that type when every current type
			/// is assignable to it; otherwise the state passes through unchanged. From undefState
			/// the empty set passes this test, which gives a state holding just the cast type.
			/// </summary>
			public override FSAState step(AptVariable v, FSAState state, AptObject t)
			{
				if (t is AptCastExpression)
				{
					AptCastExpression cast = (AptCastExpression) t;
					if (!cast.ImplicitCast && cast.Operand.ReferencedVariable == v)
					{
						AptType newType = cast.Type;
						if (applicable(newType))
						{
							ObjectState oldState = (ObjectState) state;
							System.Boolean assignable = true;
							System.Collections.IEnumerator targetIt = oldState.types.GetEnumerator();
							while (targetIt.MoveNext())
							{
								if (!((TargetType) targetIt.Current).type.isAssignableTo(newType))
								{
									assignable = false;
									break;
								}
							}
							if (assignable)
							{
								return new ObjectState(++stateId, oldState, new TargetType(newType, t.Position));
							}
						}
					}
				}
				else if (t is AptInstanceofExpression)
				{
					AptInstanceofExpression iof = (AptInstanceofExpression) t;
					if (iof.Expression.ReferencedVariable == v)
					{
						AptType checkedType = iof.CheckedType;
						if (applicable(checkedType))
						{
							// Records the test on the existing state object in place, without
							// making a new state, and only when all current types pass it.
							ObjectState sec = (ObjectState) state;
              System.Collections.IEnumerator targetIt = sec.types.GetEnumerator();
							while (targetIt.MoveNext())
							{
								if (!((TargetType) targetIt.Current).type.isAssignableTo(checkedType))
								{
									return state;
								}
							}
							sec.addInstanceOf(iof);
						}
					}
				}
				return state;
			}
			
			public override FSAState start(AptVariable v)
			{
				return undefState;
			}
			
			public override System.Boolean applicable(AptVariable v)
			{
				return applicable(v.getType());
			}
			
			/// <summary>
			/// Only class, interface, struct and pointer types are tracked; step and postStep
			/// ignore every other kind.
			/// </summary>
			public System.Boolean applicable(AptType type)
			{
				return (type.Kind == AptObject_Fields.CLASS_TYPE) || (type.Kind == AptObject_Fields.INTERFACE_TYPE) || (type.Kind == AptObject_Fields.STRUCT_TYPE) || (type.Kind == AptObject_Fields.POINTER_TYPE);
			}
			/// <summary>
			/// stateId and undefState both begin at 1, so they must be kept matching if either is
			/// changed.
			/// </summary>
			internal TypeSetFSA(CTCOC enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
				stateId = 1;
				undefState = new ObjectState(1);
			}
		}
	}
}
