using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{


    /// <summary>
    /// A <code>VariableAccessTuple</code> represents a read access to a variable.
    /// </summary>
    public class VariableAccessTuple : Tuple
    {
        private AptValueDomain resultDomain;
        private IVar @var;

        /// <summary>
        /// Retrieves the numeric name of this tuple.
        /// </summary>
        /// <returns> The name number. </returns>
        public override int Code
        {
            get
            {
                return 62;
            }
        }

        /// <summary>
        /// Determines if this tuple is the target of other tuples or not.
        /// </summary>
        /// <returns> true if this tuple is the target of other tuples. </returns>
        public override bool isTarget()
        {
            return false;
        }

        /// <summary>
        /// Retrieves the code name of this tuple.
        /// </summary>
        /// <returns> The name. </returns>
        public override string mnemo()
        {
            return "VAR";
        }

        /// <summary>
        /// Reads the value the enclosing basic block currently holds for the variable, so the
        /// result depends on the tuples already propagated in that block.
        /// </summary>
        private AptValueDomain ResultValue
        {
            get
            {
                return ((BasicBlock)myBasicBlock).getCurrentValue(@var);
            }
        }

        public override void propagateValues()
        {
            // Caches the block's value at this point; later writes to the variable in the block do
            // not change what resultValue() returns.
            resultDomain = ResultValue;

            AptObject associatedObject = AptObject;

            // Only expression-backed accesses get a symbolic value; the constructor accepts an
            // AptExpression, but the base may hold any AptObject.
            if (associatedObject is AptExpression)
            {
                AptExpression exp = (AptExpression)associatedObject;

                ((ValueDomain)resultDomain).setSymbolicValue(exp);

                // After a by-reference pass the callee may have changed the variable, so its
                // tracked value is reset to the variable's default domain. The value cached above
                // stays the one read before the call.
                if (exp.PassedByRef)
                {
                    ((BasicBlock)myBasicBlock).setCurrentValue(@var, ((Var)@var).defaultDomain());
                }
            }
        }

        /// <summary>
        /// Retrieves the result of this tuple.
        /// </summary>
        /// <returns> The variable storing the result or <code>null</code>. </returns>
        public override IVar result()
        {
            // A read access defines no variable, so there is no result variable; the value is
            // available through resultValue().
            return null;
        }

        /// <summary>
        /// Retrieves the result value of this tuple.
        /// </summary>
        /// <returns> The value result. </returns>
        public override AptValueDomain resultValue()
        {
            return resultDomain;
        }

        /// <summary>
        /// Decides if this tuple transfers control or not (this is import for dataflow analysis).
        /// </summary>
        /// <returns> true if this tuple transfers control. </returns>
        public override bool transfersControl()
        {
            return false;
        }

        /// <summary>
        /// Retrieves the target(s) if this tuple transfers control.
        /// </summary>
        /// <returns> The target or <code>null</code>. </returns>
        public override ITuple[] targets()
        {
            return null;
        }

        public override ITuple getTarget(int targetNumber)
        {
            return null;
        }

        /// <summary>
        /// The variable is stored but its value is read only in propagateValues(), so resultValue()
        /// is null until propagation has run.
        /// </summary>
        public VariableAccessTuple(IVar @var, ITuple prevTuple, AptExpression associatedObject)
            : base(prevTuple, associatedObject)
        {
            this.@var = @var;
        }
    }
}
