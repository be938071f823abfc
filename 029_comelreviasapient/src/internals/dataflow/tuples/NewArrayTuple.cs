/*
 * Models array creation. It produces an array object domain whose size range comes from the size
 * operands or from a list of initial values. propagateValues refreshes every size operand, narrows
 * the size range to the array-index default, and picks a constant or general array domain by the
 * isConstant flag. It then records the low value of each initial value that converts to an
 * integral. constrain does nothing.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using IntegralDomain = com.elrevia.sapient.internals.dataflow.values.IntegralDomain;
    using ArrayObjectConstant = com.elrevia.sapient.internals.dataflow.values.ArrayObjectConstant;
    using ArrayObjectDomain = com.elrevia.sapient.internals.dataflow.values.ArrayObjectDomain;
    using ValueDomain = com.elrevia.sapient.internals.dataflow.values.ValueDomain;

    public class NewArrayTuple : VarArgsTuple
    {
        /// <summary>
        /// Initial element values; null when none were given to the constructor.
        /// </summary>
        private com.elrevia.sapient.dataflow.flowgraph.IVal[] values = null;
        private bool isConstant = false;

        public override int Code
        {
            get
            {
                return 30;
            }
        }
        public override string mnemo()
        {
            return "NEWARR";
        }

        public override void propagateValues()
        {
            com.elrevia.sapient.dataflow.values.AptIntegralDomain sizeRange = IntegralDomain.defaultDomainForArrayIndex();
            int nsizes = nOperands();
            if (nsizes != 0)
            {
                com.elrevia.sapient.dataflow.values.AptValueDomain op = null;
                int i = nsizes;
                // Operands are refreshed from last to first, so op ends up holding operand 0's
                // value, the only one used for the size.
                while (--i >= 0)
                {
                    op = updateOperandValue(i);
                }
                if (op is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    // The size is clamped to the default index domain; a non-integral size leaves
                    // that default in place.
                    sizeRange = (com.elrevia.sapient.dataflow.values.AptIntegralDomain) ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)op).intersect(IntegralDomain.defaultDomainForArrayIndex());
                }
            }
            else
            {
                if (this.values != null)
                {
                    // With no size operands, the size comes from the initial values: three values
                    // give a range from 0 to 3.
                    sizeRange = IntegralDomain.build(5, 0L, this.values.Length, 0L, 0L, 0);
                }
            }
            if (voidValues())
            {
                return;
            }
            ArrayObjectDomain valv = this.isConstant ? new ArrayObjectConstant(this.TypeReference, sizeRange, this.values) : new ArrayObjectDomain(10, this.TypeReference, this.TypeReference, sizeRange);
            if (this.values != null)
            {
                for (int i = 0; i < this.values.Length; i++)
                {
                    com.elrevia.sapient.dataflow.values.AptIntegralDomain valid = null;
                    if (this.values[i] is ValueDomain)
                    {
                        valid = ((ValueDomain)this.values[i]).asIntegral();
                        if (valid != null)
                        {
                            // Only entries that are ValueDomain instances and convert to an
                            // integral contribute, each by its low value.
                            valv.addElement(valid.LowValue);
                        }
                    }
                }
            }
            setResultValue(valv);
        }

        public override void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
        }

        public NewArrayTuple(com.elrevia.sapient.dataflow.flowgraph.IVal[] operands, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject, com.elrevia.sapient.dataflow.flowgraph.IVal[] values, bool isConstant) : base(operands, prevTuple, associatedObject)
        {
            this.values = values;
            this.isConstant = isConstant;
        }
    }
}
