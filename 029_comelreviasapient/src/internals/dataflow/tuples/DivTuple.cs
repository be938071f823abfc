/*
 * Models division in the dataflow graph. propagateValues updates both operand domains, then
 * divides with the domain's own doDIV when both operands share an integral, floating-point or
 * nullable domain. constrain does no backward narrowing, so nothing about either operand is
 * learned from the quotient.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    /// <summary>
    /// Represents the "DIV" dataflow op-code which does division. The main
    /// difficulty here is the issue of zero-length denominators.
    /// </summary>
    public class DivTuple : ExprTuple
    {
		public DivTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, AptExpression associatedObject)
            : base(prevTuple, associatedObject)
        {
            setupOperands(leftOperand, rightOperand);
        }


		public override int Code
        {
			get
			{
				return 2;
			}
		}

		public override string mnemo()
        {
            return ("DIV");
        }

        public override void propagateValues()
        {
            AptValueDomain v1, v2;
            v1 = updateOperandValue(0);
            v2 = updateOperandValue(1);
            
            if (voidValues())
            {
                return;
            }

            AptValueDomain result;
            // Both operands must be of the same domain kind for a real division; mixed kinds fall
            // through to the last branch.
            if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
            {
                result = ((AptIntegralDomain)v1).doDIV((AptIntegralDomain)v2);
            }
            else if (v1 is AptFloatingPointDomain && 
                     v2 is AptFloatingPointDomain)
            {
                result = ((AptFloatingPointDomain)v1).
                    doDIV((AptFloatingPointDomain)v2);
            }
            else if (v1 is AptNullableDomain && 
                     v2 is AptNullableDomain)
            {
                result = ((AptNullableDomain)v1).
                    doDIV((AptNullableDomain)v2);
            }
            else 
            {
                // Unmatched or mixed domains take the left operand's domain as the result. For
                // example, an integral operand divided by a floating-point one yields the integral
                // operand's domain unchanged.
                result = v1;
            }
            
            setResultValue(result);
        }
        
        public override void constrain(AptValueDomain val, ConstraintCollection coll)
        {
            // After the goodResult() check, no constraint is pushed for either operand.
            if (!goodResult())
                return;
        }
    }
}
