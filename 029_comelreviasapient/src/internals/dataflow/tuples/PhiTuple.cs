/*
 * Merges the values reaching a join point. The result starts as the empty domain for the backend
 * type and is joined with each operand's value. An operand that is a TempVariable is left out when
 * the block of its source tuple is unreachable, so values from dead paths do not widen the result.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using TempVariable = com.elrevia.sapient.internals.dataflow.flowgraph.TempVariable;
    using ValueDomain = com.elrevia.sapient.internals.dataflow.values.ValueDomain;

    public class PhiTuple : VarArgsTuple
    {
        public override int Code
        {
            get
            {
                return 50;
            }
        }
        public override string mnemo()
        {
            return "PHI";
        }

        public override void propagateValues()
        {
            int nops = operands().Length;
            com.elrevia.sapient.dataflow.values.AptValueDomain resv = ValueDomain.getEmpty(backEndType(), TypeReference);
            for (int i = 0; i < nops; ++i)
            {
                // Every operand is still refreshed, including those later left out of the join.
                com.elrevia.sapient.dataflow.values.AptValueDomain op = updateOperandValue(i);
                if (operand(i) is TempVariable)
                {
                    TempVariable var = (TempVariable)operand(i);
                    if (!var.sourceTuple().basicBlock().Reachable)
                      continue;
                }
                    // If every operand is skipped, the result stays the empty domain.
                    resv = resv.join(op);
                }

            setResultValue(resv);
        }

        public override void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
            if (!goodResult())
            {
                return;
            }
        }

        public PhiTuple(com.elrevia.sapient.dataflow.flowgraph.IVal[] operands, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject) : base(operands, prevTuple, associatedObject)
        {
        }
    }
}
