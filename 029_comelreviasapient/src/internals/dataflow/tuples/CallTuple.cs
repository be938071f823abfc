/*
 * Represents a method or constructor call in the dataflow graph. The result value, the backward
 * constraints and the side-effect status come from the called method's KnownMethod info when the
 * constructor found one, and from defaults otherwise.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.known;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public class CallTuple : VarArgsTuple
	{
		/// <summary>
		/// Set only for a constructor declaration reached through a method-call expression that
		/// reports a direct init call.
		/// </summary>
		private bool isDirectInit;
		private KnownMethod knownInfo;

		public override int Code => 27;

		public CallTuple(IVal[] operands, ITuple prevTuple, AptExpression associatedObject)
			: base(operands, prevTuple, associatedObject)
		{
			isDirectInit = false;
			AptDeclaration referencedDeclaration = associatedObject.ReferencedDeclaration;
			if (referencedDeclaration is AptMethod)
			{
				knownInfo = (KnownMethod)((AptMethod)referencedDeclaration).KnownInfo;
				if (referencedDeclaration.Kind == AptObject_Fields.CONSTRUCTOR_DECLARATION && associatedObject is AptMethodCallExpression)
				{
					isDirectInit = ((AptMethodCallExpression)associatedObject).isDirectInitCall();
				}
			}
		}

		public override string mnemo()
		{
			return "CALL";
		}

		public override void propagateValues()
		{
			AptValueDomain newResult = null;
			if (operands() != null)
			{
				// Operands are refreshed from last to first before the block's values are updated
				// for the call's side effect.
				for (int index = operands().Length; (index -= 1) >= 0; updateOperandValue(index))
				{
				}
			}
			if (hasSideEffect())
			{
				((BasicBlock)basicBlock()).updateValuesForCall();
			}
			// A direct init call produces a result even when the values are void.
			if (isDirectInit || !voidValues())
			{
				if (knownInfo != null)
				{
					newResult = knownInfo.propagateValues(this);
				}
				if (newResult == null)
				{
					// Used when there is no known info or it returns null: a direct init gets an
					// object domain of the call's type, and any other call gets the default domain
					// for its back-end type.
					newResult = ((!isDirectInit) ? ValueDomain.getDefault(backEndType(), TypeReference) : ObjectDomain.build(10, TypeReference, TypeReference));
				}
				setResultValue(newResult);
			}
		}

		public override void constrain(AptValueDomain val, ConstraintCollection coll)
		{
			// A call without known info adds no constraints.
			if (goodResult() && knownInfo != null)
			{
				knownInfo.constrain(this, val, coll);
			}
		}

		public override bool hasSideEffect()
		{
			if (knownInfo != null)
			{
				return knownInfo.hasSideEffect();
			}
			return base.hasSideEffect();
		}
	}
}
