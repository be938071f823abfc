/*
 * Models a decrement in the dataflow graph. propagateValues reads the single operand's domain and
 * calls that domain's own doDEC, chosen by its kind. constrain runs the step in reverse: a
 * requested result is incremented back to an operand range and intersected with the operand's
 * current domain. Domains with no decrement of their own pass through unchanged.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    /// <summary>
    /// Represents the "DEC" dataflow op-code which implements decrement.
    /// </summary>
    public class DecTuple : ExprTuple
    {
		public DecTuple(IVal operandVal, ITuple prevTuple, AptExpression associatedObject)
            : base(prevTuple, associatedObject)
        {
            setupOperand(operandVal);
        }


		public override int Code
		{
			get
			{
				return 16;
			}
		}

		public override string mnemo()
        {
            return ("DEC");
        }

        public override void propagateValues()
        {
            AptValueDomain result;
            AptValueDomain operandVal = updateOperandValue(0);
            
            if (voidValues())
            {
                return;
            }

            if (operandVal is AptIntegralDomain)
            {
                result = ((AptIntegralDomain)operandVal).doDEC();
            }
            else if (operandVal is AptFloatingPointDomain)
            {
                result = ((AptFloatingPointDomain)operandVal).doDEC();
            }
            else if (operandVal is AptPointerDomain)
            {
                result = ((AptPointerDomain)operandVal).doDEC();
            }
            else if (operandVal is AptNullableDomain)
            {
                result = ((AptNullableDomain)operandVal).doDEC();
            }
            else if (operandVal is AptObjectDomain)
            {
                // Object domains are decremented only when their front-end type is a pointer; the
                // result is then rebuilt from the operand's mask and that front-end type.
                // Otherwise the value passes through unchanged.
                AptObjectDomain odm = (AptObjectDomain)operandVal;
                AptType objectType = odm.frontEndType();
                if (objectType != null && objectType.Pointer)
                {
                    result = ObjectDomain.
                        build(odm.getMask(), objectType, objectType);
                }
                else
                {
                    result = operandVal;
                }
            }
            else 
            { 
                result = operandVal;
            }

            setResultValue(result);
        }
        

        public override void constrain(AptValueDomain val, ConstraintCollection coll)
        {
            // No narrowing happens unless goodResult() holds and the operand is a variable.
            // Integral and floating-point requests are handled, and any other kind is ignored.
            if (!goodResult())
                return;

            IVal op0 = operand(0);
            if (op0 is IVar)
            {
                AptValueDomain op0v = operandValue(0);
                if (val is AptIntegralDomain)
                {
                    // Undoes the decrement: if the result must lie in [3, 7], the operand must
                    // have been in [4, 8]. That range is intersected with the operand's current
                    // integral domain and handed to constrainOperand.
                    AptIntegralDomain result = 
                        ((AptIntegralDomain)val).doINC();

                    AptIntegralDomain idm0 = (AptIntegralDomain)op0v;

                    ExprTuple.constrainOperand((IVar)op0, 
                                               result.intersect(idm0), 
                                               coll);
                }
                else if (val is AptFloatingPointDomain)
                {
                    // The same inversion applies to floating point: the requested range is
                    // incremented and intersected with the operand's current floating-point
                    // domain.
                    AptFloatingPointDomain result = 
                        ((AptFloatingPointDomain)val).doINC();

                    AptFloatingPointDomain fdm0 = (AptFloatingPointDomain)op0v;

                    ExprTuple.constrainOperand((IVar)op0, 
                                               result.intersect(fdm0), 
                                               coll);
                }
            }
        }
    }
}
