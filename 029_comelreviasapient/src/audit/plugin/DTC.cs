using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.dataflow.fsa;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary>Checks if there are to many casting operations of a variable.</summary>
	public class DTC : AuditRuleImpl
	{
		/// <summary>Each variable is bound to a FSA to check its conversions</summary>
		public override FSA[] FSA
		{
			get
			{
				// One FSA per rule instance; it holds the rule so every step reads the current
				// maxCasts.
				FSA[] fSA = new FSA[1];
				fSA[0] = new TypeSetFSA(this);
				return fSA;
			}
			
		}
		
		// Maximum number of conversions
		private int maxCasts;
		
		/// <summary>Constructor.</summary>
		public DTC() : base(DECLARATION_GRP | DATAFLOW_REQ)
		{
		}
		
		/// <summary>The Etask calls this method to set up the integer parameter value.</summary>
		public override void  setParameters(IParameterRegistry registry)
		{
			maxCasts = (int) registry.getIntegerValue("maxcasts", 1);
		}
		
		internal class VariableState : FSAState
		{
			internal AptCastExpression[] casts;
			/// <summary>Contains the "too many casts"-message if there is one</summary>
			internal IAuditMessage msg;
			/// <summary>
			/// Each new state has Id one above its predecessor, so Id counts the distinct explicit
			/// casts recorded so far.
			/// </summary>
			internal VariableState(int maxCasts, VariableState prev, AptCastExpression cast) : base(prev.Id + 1)
			{
				// We need only an array of length maxCasts for maximal one variable.
				// This is stored in "greatest" state.
				if (prev.casts == null)
				{
					casts = new AptCastExpression[maxCasts];
				}
				else
				{
					// The array is shared along a chain of states, so slot Id-1 is written once
					// per depth; states of equal depth on different paths overwrite each other's
					// slot.
					casts = prev.casts;
				}
				// With maxCasts 3, the third distinct cast creates the state with Id 3 and lands
				// in casts[2].
				casts[Id - 1] = cast; //Id is a previous-one state.
			}
			
			/// <summary>
			/// The initial state has Id 0 and a null casts array, so the first step allocates the
			/// array.
			/// </summary>
			internal VariableState()
				: base(0)
			{
			}
		}
		
		internal class TypeSetFSA : FSA
		{
			public TypeSetFSA(DTC enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private DTC enclosingInstance;
			/// <summary>Returns always the initial state</summary>
			public FSAState start(AptVariable v, AptObject t)
			{
				return initState;
			}
			
			/// <summary>Checks the current state and updates it to the new state.</summary>
			/* We have only local variables, otherwise, we had also to keep the initial state of the variable.
			* This is the reason the "casts": an array on MAXCASTS AptObject's instead of
			* an integer.
			*/
			/* If there are more casts than allowed,
			* and we have not already issued the "too many casts" - message,
			* we have to:
			* 1. issue _all_ non-original casts.
			*    We have already all the casts in this state, and we will issue all of them,
			*    including the original ones.
			*    For the original ones, the message is sent first time, so
			*    we have to create a new message.
			*    Note that at this moment we cannot be sure that the new state
			*    will be reused the next time afterwards this state.
			* 2. create new state from this state and local variable
			* 
			* If the cast is not original, we have to
			* 1. check if the cast is already in the state.
			*    If it is, we do nothing.
			* 2. check if the message was issued. If it was, issue the message.
			*    Note that the AuditMessage itself reports the message only once.
			* 3. create the new one and put the cast to it.
			*/
			override public FSAState step(AptVariable v, FSAState state, AptObject t)
			{
				if (t is AptCastExpression)
				{
					AptCastExpression cast = (AptCastExpression) t;
					if (cast.Operand.ReferencedVariable == v && !cast.ImplicitCast)
					{
						VariableState vs = (VariableState) state;
						int id = vs.Id;
						int i = id;
						// Searches only slots 0..Id-1, the casts recorded on this path; a cast
						// seen again leaves the state unchanged.
						while (--i >= 0)
						{
							if (vs.casts[i] == cast)
								break;
						}
						if (i < 0)
						{
							// The cast is new
							if (id < enclosingInstance.maxCasts)
							{
								// Below the limit a new state records the cast; at the limit the
								// same state is returned and the message is raised instead.
								return new VariableState(enclosingInstance.maxCasts, vs, cast);
							}
							if (vs.msg == null)
							{
								// the counter is exceeded and this is the new one
								vs.msg = enclosingInstance.message(vs.casts[0], "AuditDTC");
								if (vs.msg != null)
								{
									// now the message is issued, issue all previous casts
									for (i = 1; i < enclosingInstance.maxCasts; ++i)
									{
										enclosingInstance.message(vs.msg, vs.casts[i], "AuditDTC");
									}
								}
							}
							// Every later new cast beyond the limit is attached to the same
							// message stored in the state.
							if (vs.msg != null)
							{
								enclosingInstance.message(vs.msg, t, "AuditDTC");
							}
						}
					}
				}
				return state;
			}
			
			/// <summary>Returns always the initial state.</summary>
			public override FSAState start(AptVariable v)
			{
				return initState;
			}
			
			/// <summary>Checks the variable type.</summary>
			/// <returns> true if the variable is of Object type or Array type
			/// </returns>
			public override bool applicable(AptVariable v)
			{
				AptType type = v.getType();
				// Only these three type kinds get an FSA; other variables are never tracked.
				return type.Kind == AptObject_Fields.CLASS_TYPE || type.Kind == AptObject_Fields.INTERFACE_TYPE || type.Kind == AptObject_Fields.POINTER_TYPE;
			}
		}
		
		/// <summary>
		/// Shared by all variables and instances; its casts stay null, so it is never filled.
		/// </summary>
		private static VariableState initState = new VariableState();
	}
}
