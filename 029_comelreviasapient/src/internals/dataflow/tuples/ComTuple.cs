/*
 * Models a bitwise complement in the dataflow graph. propagateValues computes the result forward
 * from the single operand, and constrain works backward from a requested result to narrow the
 * operand variable. Integral and nullable operands use their domain's own doCOM, and any other
 * domain is passed on unchanged.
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
    /// Twiddles an object's bits. Integral and nullable values are
    /// complemented; any other value passes its bit-pattern along.
    /// </summary>
    public class ComTuple : ExprTuple
    {
		public ComTuple(IVal operandVal, ITuple prevTuple, AptExpression associatedObject)
            : base(prevTuple, associatedObject)
        {
            setupOperand(operandVal);
        }


		public override int Code
		{
			get
			{
				return 23;
			}
		}

		public override string mnemo()
        {
            return ("COM");
        }

        public override void propagateValues()
        {
            AptValueDomain result;
            AptValueDomain operandVal = updateOperandValue(0);
            
            // When voidValues() is true, no result value is set on this pass.
            if (voidValues())
            {
                return;
            }

            if (operandVal is AptIntegralDomain)
            {
                result = ((AptIntegralDomain)operandVal).doCOM();
            }
            else if (operandVal is AptNullableDomain)
            {
                result = ((AptNullableDomain)operandVal).doCOM();
            }
            else
            {
                // Any other domain kind is passed on as it is, so the result equals the operand.
                result = operandVal;
            }

            setResultValue(result);
        }
        
        public override void constrain(AptValueDomain val, ConstraintCollection coll)
        {
            // Backward narrowing happens only when goodResult() holds and the requested value is
            // integral.
            if (!goodResult())
                return;

            if (!(val is AptIntegralDomain))
                return;

            IVal op0 = operand(0);
            AptValueDomain op0v = operandValue(0);
            
            // Only a variable operand can be narrowed; any other operand is left alone.
            if (op0 is IVar)
            {
                AptIntegralDomain idm0 = (AptIntegralDomain)op0v;
                AptIntegralDomain result = (AptIntegralDomain)val;
                // Only a single-valued request is inverted, because complement undoes itself: a
                // required result of 5 means the operand was ~5 = -6, which is then intersected
                // with the operand's current domain. A request that is a range is ignored.
                if (result.LowValue == result.HighValue)
                {
                    long l = (~ result.LowValue);
                    AptIntegralDomain idm = IntegralDomain.
                        build(((IVar)op0).ValueType, l, l, ~l, l, 0);

                    ExprTuple.constrainOperand((IVar)op0, 
                                               idm.intersect(idm0), 
                                               coll);
                }
            }
        }
    }
}
