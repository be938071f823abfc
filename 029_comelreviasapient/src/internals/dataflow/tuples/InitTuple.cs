namespace com.elrevia.sapient.internals.dataflow.tuples {
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.dataflow.flowgraph;
	using System;

	/// <summary>
	/// Entry tuple that gives a variable its starting domain. The result variable is the one passed
	/// in, so its value type also sets the tuple's type.
	/// </summary>
	public class InitTuple : ExprTuple {
		public const int PARAMETER = 1;
		public const int THIS = 2;
		public const int SUPER = 3;
		public const int EXCEPTION = 4;
					/** @return 33  */
		public override int Code { // 33;
			get  {
				return (33);
			}
		} // Code
				/** Create a parameter of the given type.
					@param variable A variable definition.
					@param prevTuple Previous tuple in the flow.
					@exception  java.lang.NullPointerException if either
					  parameter is null. */
		public InitTuple(IVar variable, ITuple prevTuple, AptObject associatedObject)
			: base(variable.ValueType, prevTuple, associatedObject) {
			this.ResultVar = (IVar)variable;
		}
				/** Do nothing. */
		public override void constrain(AptValueDomain val, ConstraintCollection coll) {
		}
				/** @return "INIT"  */
		public override String mnemo() {
			return ("INIT");
		}
				/** Set result to default domain. */
		public override void propagateValues() {
			// The cast assumes the result is a concrete Var. Another IVar implementation would
			// throw here.
			AptValueDomain defaultDom = ((Var)(result())).defaultDomain();
			this.setResultValue(defaultDom);
		} // propagateValues
	} // com.elrevia.sapient.internals.dataflow.tuples.InitTuple class
}
