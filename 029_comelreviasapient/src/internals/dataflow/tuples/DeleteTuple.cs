using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    /// <summary>
    /// Represents the "delete" dataflow operation on an expression.
    /// </summary>
    public class DeleteTuple : ExprTuple
    {
		public DeleteTuple(IVal operandVal, ITuple prevTuple, AptExpression associatedObject)
            : base(prevTuple, associatedObject)
        {
            setupOperand(operandVal);
		}


		public override int Code
        {
			get
			{
				return 68;
			}
		}

		public override string mnemo()
        {
			return "DELETE";
		}

        public override void propagateValues()
        {
            // There is no voidValues check here; a non-object operand simply leaves the state
            // untouched.
            AptValueDomain operands = updateOperandValue(0);

            if (operands is AptObjectDomain)
            {
                AptObjectDomain odm = (AptObjectDomain)operands;
                AptType type = odm.CompileTimeType;
                // After delete the operand is recorded as no longer holding its previous value;
                // only the mask is kept and the value is reset to its compile-time type.
                int mask = 0x5; // null: NULL_ONLY | NULL_HERE

                AptValueDomain result = ObjectDomain.build(mask, type, type);
                // The updated domain is written back to the operand, not to a result, because
                // delete yields no value of its own.
                updateOperandValue(0, result);
            }
        }

        public override void constrain(AptValueDomain val, ConstraintCollection coll)
        {
            // We don't have any real way of matching the delete against
            // the matching new. This means that we can't seriously say
            // what arrangement should be done here to back-propagate
            // constraints on the result of the new.
        }
    }
}
