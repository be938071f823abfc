/*
 * Wraps an AptVariable as a named flow-graph variable of a given kind that is neither constant nor
 * temporary, and uses the wrapped AptVariable as its key.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
    // SAPIENT User Variable base implementation.
    public class UserVariable : Var, IUserVariable
    {
        public override string Name => name;

        public override int VariableKind => variableKind;

        public com.elrevia.sapient.apt.AptVariable @var;
        protected internal string name;
        private int variableKind;

        public override bool Constant => false;

        public override bool Temp => false;

        /// <summary>
        /// Two instances holding the same AptVariable share this key.
        /// </summary>
        public object Key => @var;

        public override AptVariable getVariable()
        {
            return @var;
        }

        /// <summary>
        /// type and idx go to the base constructor; the other arguments are stored as given,
        /// unchecked for null.
        /// </summary>
        public UserVariable(int type, string nameValue, int varKind, com.elrevia.sapient.apt.AptVariable @var, int idx) : base(type, idx)
        {
            name = nameValue;
            this.@var = @var;
            variableKind = varKind;
        }

        public override string printBrief()
        {
            // For example, kind 2 and name "x" give "User variable(kind=2) x".
            return "User variable(kind=" + VariableKind + ") " + name;
        }
    }
}
