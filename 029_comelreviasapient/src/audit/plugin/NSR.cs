/*
 * Tracks each variable of a non-builtin type through a per-variable automaton to find variables
 * that are both dereferenced and checked against null. The start, step, stepTrue and stepFalse
 * callbacks of NullSuspiciousFSA move the variable between START, CHECKED, DEREF, SUSPECT and
 * VALID. Each move into SUSPECT records the variable and its state in suspectVars. visitMethod
 * turns every recorded entry into one message with sub-messages for each check and each
 * dereference, then empties the table.
 */
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.dataflow.fsa;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;
namespace com.elrevia.sapient.audit.plugin
{
	public class NSR : AuditRuleImpl
	{
		/// <summary>
		/// Exposes a single automaton bound to this rule instance, so its transitions can write
		/// into suspectVars.
		/// </summary>
		public override FSA[] FSA
		{
			get
			{
				FSA[] automata = new FSA[1];
				automata[0] = new NSR.NullSuspiciousFSA(this);
				return automata;
			}
		}
		/// <summary>
		/// Maps each AptVariable to the SUSPECT VarState it last reached; a later suspect
		/// transition for the same variable replaces the entry.
		/// </summary>
		internal Hashtable suspectVars = new Hashtable();
		/// <summary>
		/// Ids used by VarState. The transition code compares against the literals 1 to 5, so these
		/// values must stay in step with those literals.
		/// </summary>
		private const int START = 1;
		private const int CHECKED = 2;
		private const int DEREF = 3;
		private const int SUSPECT = 4;
		private const int VALID = 5;
		/// <summary>
		/// START and VALID states shared by every variable. Code never adds to their lists; leaving
		/// START always creates a new VarState.
		/// </summary>
		internal static readonly NSR.VarState undefState = new NSR.VarState(1);
		internal static readonly NSR.VarState validState = new NSR.VarState(5);

		public NSR() : base(DECLARATION_GRP | DATAFLOW_REQ)
		{
		}

		/// <summary>
		/// Reports each suspect variable with one AuditNSR.1 message carrying the variable name. It
		/// adds a sub-message per recorded check (AuditNSR.6 when the check is an assignment,
		/// AuditNSR.3 otherwise) and one per dereference (AuditNSR.5).
		/// </summary>
		public override void visitMethod(AptMethod method)
		{
			foreach (DictionaryEntry dictionaryEntry in this.suspectVars)
			{
				AptVariable aptVariable = (AptVariable)dictionaryEntry.Key;
				NSR.VarState varState = (NSR.VarState)dictionaryEntry.Value;
				object[] args = new object[]
				{
					aptVariable.Name
				};
				IAuditMessage auditMessage = this.message(aptVariable, "AuditNSR.1", args);
				// message may yield null, in which case no detail sub-messages are attached.
				if (auditMessage != null)
				{
					int count = varState.@checked.size();
					for (int i = 0; i < count; i++)
					{
						AptObject item = (AptObject)varState.@checked.getItem(i);
						this.message(auditMessage, item, (!(item is AptAssignmentExpression)) ? "AuditNSR.3" : "AuditNSR.6", args);
					}
					count = varState.dereferenced.size();
					for (int j = 0; j < count; j++)
					{
						this.message(auditMessage, (AptObject)varState.dereferenced.getItem(j), "AuditNSR.5", args);
					}
				}
			}
			// Emptying the table keeps this method's entries from being reported again along with
			// the next one's.
			this.suspectVars.Clear();
		}

		/// <summary>
		/// Automaton state holding the check sites and dereference sites seen on the current path;
		/// each list stays null until a transition creates it.
		/// </summary>
		internal class VarState : FSAState
		{
			internal SafeArrayList @checked;
			internal SafeArrayList dereferenced;

			internal VarState(int id) : base(id)
			{
			}
		}

		internal class NullSuspiciousFSA : FSA
		{
			public NullSuspiciousFSA(NSR enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			/// <summary>
			/// Only variables whose type is not builtin are tracked.
			/// </summary>
			public override bool applicable(AptVariable v)
			{
				return !v.getType().BuitlinType;
			}

			public override FSAState start(AptVariable v)
			{
				return NSR.undefState;
			}

			/// <summary>
			/// An initializer that assigns from an as-expression counts as a check, so the variable
			/// starts in CHECKED with that initializer recorded; any other initializer starts in
			/// START.
			/// </summary>
			public override FSAState start(AptVariable v, AptExpression init)
			{
				FSAState result;
				if (init is AptAssignmentExpression)
				{
					AptAssignmentExpression aptAssignmentExpression = (AptAssignmentExpression)init;
					if (aptAssignmentExpression.RightOperand.Kind == AptObject_Fields.AS_EXPRESSION)
					{
						NSR.VarState varState = new NSR.VarState(2);
						varState.@checked = new SafeArrayList();
						varState.@checked.add(init);
						result = varState;
						return result;
					}
				}
				result = NSR.undefState;
				return result;
			}

			private bool isSimpleAccessToVariable(AptExpression expr, AptVariable @var)
			{
				// True only when expr is non-null and its referenced variable is exactly var.
				return expr != null && expr.ReferencedVariable == @var;
			}

			/// <summary>
			/// Handles the branch where cond holds. Kind 135 is tested with notNull true and kind
			/// 134 with notNull false. Kind 149 unwraps a unary operand and applies the opposite
			/// polarity to 134, 135 or 145 inside it. Kind 145 counts only for C++ code, using the
			/// expression before any cast. Unmatched conditions leave the state unchanged.
			/// </summary>
			public override FSAState stepTrue(AptVariable v, FSAState state, AptExpression cond)
			{
				int kind = cond.Kind;
				if (kind <= 135U)
				{
					if (kind != 134U)
					{
						if (kind == 135U)
						{
							return this.binaryCheckForNull(v, state, cond, true);
						}
					}
					else
					{
						return this.binaryCheckForNull(v, state, cond, false);
					}
				}
				else
				{
					if (kind != 145U)
					{
						if (kind == 149U)
						{
							AptExpression operand = ((AptUnaryExpression)cond).Operand;
							kind = operand.Kind;
							if (kind != 134U)
							{
								if (kind != 135U)
								{
									if (kind == 145U)
									{
										if (cond.Language == AptObject_Fields.CPP_LANGUAGE)
										{
											return this.unaryCheckForNull(v, state, operand.ExpressionBeforeCast, false);
										}
									}
								}
								else
								{
									return this.binaryCheckForNull(v, state, operand, false);
								}
							}
							else
							{
								return this.binaryCheckForNull(v, state, operand, true);
							}
						}
					}
					else
					{
						if (cond.Language == AptObject_Fields.CPP_LANGUAGE)
						{
							return this.unaryCheckForNull(v, state, cond.ExpressionBeforeCast, true);
						}
					}
				}
				return state;
			}

			/// <summary>
			/// Mirror of stepTrue for the branch where cond fails: every notNull argument is
			/// inverted, so one comparison marks the variable VALID on one branch and records a
			/// check on the other.
			/// </summary>
			public override FSAState stepFalse(AptVariable v, FSAState state, AptExpression cond)
			{
				int kind = cond.Kind;
				if (kind <= 135U)
				{
					if (kind != 134U)
					{
						if (kind == 135U)
						{
							return this.binaryCheckForNull(v, state, cond, false);
						}
					}
					else
					{
						return this.binaryCheckForNull(v, state, cond, true);
					}
				}
				else
				{
					if (kind != 145U)
					{
						if (kind == 149U)
						{
							AptExpression operand = ((AptUnaryExpression)cond).Operand;
							kind = operand.Kind;
							if (kind != 134U)
							{
								if (kind != 135U)
								{
									if (kind == 145U)
									{
										if (cond.Language == AptObject_Fields.CPP_LANGUAGE)
										{
											return this.unaryCheckForNull(v, state, operand.ExpressionBeforeCast, true);
										}
									}
								}
								else
								{
									return this.binaryCheckForNull(v, state, operand, true);
								}
							}
							else
							{
								return this.binaryCheckForNull(v, state, operand, false);
							}
						}
					}
					else
					{
						if (cond.Language == AptObject_Fields.CPP_LANGUAGE)
						{
							return this.unaryCheckForNull(v, state, cond.ExpressionBeforeCast, false);
						}
					}
				}
				return state;
			}

			private FSAState unaryCheckForNull(AptVariable v, FSAState state, AptExpression cond, bool notNull)
			{
				FSAState result;
				// Applies checkForNull only when the condition is the variable itself.
				if (this.isSimpleAccessToVariable(cond, v))
				{
					result = this.checkForNull(v, state, cond, notNull);
				}
				else
				{
					result = state;
				}
				return result;
			}

			/// <summary>
			/// A branch where the variable is known non-null moves to VALID. Otherwise the check is
			/// recorded: START becomes a fresh CHECKED, DEREF becomes SUSPECT keeping its
			/// dereference list, CHECKED and SUSPECT append in place, and VALID is kept.
			/// </summary>
			private FSAState checkForNull(AptVariable v, FSAState state, AptExpression cond, bool notNull)
			{
				FSAState result;
				if (notNull)
				{
					result = NSR.validState;
				}
				else
				{
					NSR.VarState varState = (NSR.VarState)state;
					
					// A condition object already recorded returns the state unchanged, so repeated
					// visits add no duplicates.
					if (varState.@checked != null)
					{
						int i = 0;
						int count = varState.@checked.size();
						while (i < count)
						{
							if (varState.@checked.getItem(i) == cond)
							{
								result = state;
								return result;
							}
							i++;
						}
					}
					int id = varState.Id;
					if (id != 5)
					{
						if (id != 3)
						{
							if (id != 1)
							{
								// The list object can be shared with earlier states, because
								// SUSPECT reuses the list of the state it came from, so this
								// append is visible through all of them.
								varState.@checked.add(cond);
								result = state;
							}
							else
							{
								NSR.VarState checkedState = new NSR.VarState(2);
								checkedState.@checked = new SafeArrayList();
								checkedState.@checked.add(cond);
								result = checkedState;
							}
						}
						else
						{
							// Example: a dereference d from START gives DEREF{dereferenced=[d]}; a
							// check c then gives SUSPECT{checked=[c], dereferenced=[d]}, stored in
							// suspectVars for reporting.
							NSR.VarState suspectState = new NSR.VarState(4);
							suspectState.dereferenced = varState.dereferenced;
							suspectState.@checked = new SafeArrayList();
							suspectState.@checked.add(cond);
							this.enclosingInstance.suspectVars[v] = suspectState;
							result = suspectState;
						}
					}
					else
					{
						result = state;
					}
				}
				return result;
			}

			private FSAState binaryCheckForNull(AptVariable v, FSAState state, AptExpression cond, bool notNull)
			{
				AptBinaryExpression aptBinaryExpression = (AptBinaryExpression)cond;
				FSAState result;
				// Counts only a comparison with the variable on one side and an operand whose
				// domain is null on the other; either side may hold the variable.
				if ((this.isSimpleAccessToVariable(aptBinaryExpression.LeftOperand, v) && Util.isNull(aptBinaryExpression.RightOperand.Domain)) || (this.isSimpleAccessToVariable(aptBinaryExpression.RightOperand, v) && Util.isNull(aptBinaryExpression.LeftOperand.Domain)))
				{
					result = this.checkForNull(v, state, cond, notNull);
				}
				else
				{
					result = state;
				}
				return result;
			}


			/// <summary>
			/// Handles a dereference of the variable or an assignment to it; all other objects
			/// leave the state unchanged.
			/// </summary>
			public override FSAState step(AptVariable v, FSAState state, AptObject obj)
			{
				if (obj is AptAccessExpression)
				{
					AptAccessExpression access = (AptAccessExpression)obj;
					AptExpression reference = access.Reference;
					if (this.isSimpleAccessToVariable(reference, v))
					{
						AptObjectDomain referenceDomain = reference.Domain.asObject();
						// A dereference is recorded only when the object domain exists, reports
						// that the reference may be null, and containsNull is false.
						if (referenceDomain == null || !referenceDomain.mayBeNull() || referenceDomain.containsNull())
						{
							return state;
						}
						NSR.VarState varState = (NSR.VarState)state;
						// The same access object already recorded leaves the state unchanged.
						if (varState.dereferenced != null)
						{
							int i = 0;
							int count = varState.dereferenced.size();
							while (i < count)
							{
								if (varState.dereferenced.getItem(i) == obj)
								{
									return state;
								}
								i++;
							}
						}
					
						// VALID ignores the dereference, CHECKED becomes SUSPECT keeping its
						// checks, START becomes a fresh DEREF, and DEREF and SUSPECT append in
						// place.
						int id = varState.Id;
						if (id != 5)
						{
							if (id != 2)
							{
								if (id != 1)
								{
									varState.dereferenced.add(obj);
									return state;
								}
								NSR.VarState derefState = new NSR.VarState(3);
								derefState.dereferenced = new SafeArrayList();
								derefState.dereferenced.add(obj);
								return derefState;
							}
							else
							{
								NSR.VarState suspectState = new NSR.VarState(4);
								suspectState.@checked = varState.@checked;
								suspectState.dereferenced = new SafeArrayList();
								suspectState.dereferenced.add(obj);
								this.enclosingInstance.suspectVars[v] = suspectState;
								return suspectState;
							}
						}
					}
				}
				else
				{
					if (obj is AptAssignmentExpression)
					{
						AptAssignmentExpression aptAssignmentExpression = (AptAssignmentExpression)obj;
						if (this.isSimpleAccessToVariable(aptAssignmentExpression.LeftOperand, v))
						{
							// Assigning an as-expression result counts as a fresh check and drops
							// earlier history; any other assignment makes the variable VALID.
							if (aptAssignmentExpression.RightOperand.Kind == AptObject_Fields.AS_EXPRESSION)
							{
								NSR.VarState checkedState = new NSR.VarState(2);
								checkedState.@checked = new SafeArrayList();
								checkedState.@checked.add(obj);
								return checkedState;
							}
							state = NSR.validState;
						}
					}
				}
				return state;
			}
			private NSR enclosingInstance;
}
}
}
