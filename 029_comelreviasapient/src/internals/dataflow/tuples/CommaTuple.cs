using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    /// <summary>
    /// There is no source construct corresponding to this ExprTuple. It
    /// is required when a statement such as "i = someFun(), 3;" 
    /// is used. The value of "i" depends on the value of both
    /// the left- and right-hand side. The value of the right-hand side
    /// must be available to get the value of the left-hand side, and since
    /// ExprTuples are traversed in postfix order, the only thing that gets
    /// to do this is CommaTuple. 
    /// 
    /// This tuple is never constrained because the DerefTuple of the target
    /// will provide that to the right operand of the comma operator.
    /// This will then find its way to the CommaTuple by means of the
    /// "prevTuple()" pointer.
    /// </summary>
    public class CommaTuple : ExprTuple
    {
		public CommaTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, AptExpression associatedObject)
            : base(prevTuple, associatedObject)
        {
            setupOperands(leftOperand, rightOperand);
        }

		public override int Code
        {
			get
			{
				return 69;
			}
		}

		public override string mnemo()
        {
            return ("COMMA");
        }

        public override void propagateValues()
        {
            // The left operand is still updated so its side effects reach the flow state, even
            // though only the right operand's value becomes the result.
            updateOperandValue(0);
            var value = updateOperandValue(1);

            // If either operand has no value the result is left unset rather than built from a
            // partial value.
            if (voidValues())
            {
                return;
            }

            // The comma expression takes the value of its right operand alone; for "i = someFun(),
            // 3" the result is the domain of 3.
            setResultValue(value);
        }
        
        public override void constrain(AptValueDomain val, ConstraintCollection coll)
        {
            // This is handled by reverse propagation because of the
            // relative order placement of DerefTuple and CommaTuple
        }
    }
}
