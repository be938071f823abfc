/*
 * Tests whether an operand's type equals the type checked by the associated instanceof expression,
 * producing a boolean domain. propagateValues gives true or false only when it can decide, and
 * otherwise keeps the default boolean. constrain narrows a named variable's object domain to the
 * checked type when the test is known to be true.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
using AptType = com.elrevia.sapient.apt.AptType;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public class TypeidEqTuple:ExprTuple
	{
		private AptType checkedType;
		
		public override int Code
		{
			get
			{
				return 71;
			}
			
		}
		
		public override System.String mnemo()
		{
			return "TYPEID_EQ";
		}
		
		public override void  propagateValues()
		{
			/* operand 0: the value whose type is tested */
			AptValueDomain op0 = updateOperandValue(0);
			
			if (voidValues())
				return ;
			
			// Starts as the default boolean domain, which stays the result whenever neither branch
			// can decide.
			AptValueDomain dv = BooleanDomain.getDefault();
			if (op0 is AptIntegralDomain)
			{
				if (op0.frontEndType() != null)
				{
					if (op0.frontEndType().Equals(checkedType))
						dv = BooleanConstant.forTrue();
					else
						dv = BooleanConstant.forFalse();
				}
			}
			else if (op0 is AptObjectDomain)
			{
				AptObjectDomain dvo = (AptObjectDomain) op0;
				// A value that cannot be non-null fails the test.
				if (!dvo.mayBeNonNull())
				{
					dv = BooleanConstant.forFalse();
				}
				else if (dvo.frontEndType() != null && dvo.frontEndType().Equals(checkedType))
				{
					// With a matching type, a value that may be null stays undecided.
					if (!dvo.mayBeNull())
						dv = BooleanConstant.forTrue();
				}
			}
			setResultValue(dv);
		}
		
		public override void  constrain(AptValueDomain val, ConstraintCollection coll)
		{
			if (!goodResult())
			{
				return ;
			}
			
			if (!(val is AptBooleanConstant))
				return ;
			
			bool boolVal = ((AptBooleanConstant) val).Value;
			
			IVal op0 = operand(0);
			AptValueDomain vals0 = operandValue(0);
			
			if (op0 is Var)
			{
				Var v0 = (Var) op0;
				if (v0.VariableKind == 2 || v0.VariableKind == 3)
				{
					// Only a true outcome narrows; a false one says nothing about which other type
					// the value has.
					if (boolVal)
					{
						if (vals0 is AptObjectDomain)
						{
							AptValueDomain newUV;
							AptObjectDomain newVal = (AptObjectDomain) vals0;
							
							newUV = newVal.intersect(ObjectDomain.build(8, checkedType, checkedType));
							coll.push(v0, newUV);
						}
					}
				}
			}
		}

        public TypeidEqTuple(IVal operand, ITuple prevTuple, AptInstanceofExpression associatedObject) : base(13, prevTuple, associatedObject)
		{
			checkedType = associatedObject.CheckedType;
			setupOperand(operand);
		}
	}
}
