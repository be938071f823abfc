namespace com.elrevia.sapient.internals.dataflow.tuples {
	using System;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.apt;

	/**
	* A tuple reflecting a member access such as a.b;
	*/
	public class MemberAccessTuple : ExprTuple {
						/** @return 26  */
		public override int Code { // 26;
			get {
				return (26);
			}
		} // Code
						/** @return "MBR"  */
		public override String mnemo() {
			return ("MBR");
		}
				/** Propate left operand domain. */
		public override void propagateValues() {

			// The left operand is refreshed for its own sake, but its domain is not used in the
			// result.
			this.updateOperandValue(0);

			AptValueDomain result;
			// A member reached through an instance, rather than a class or library name, cannot
			// keep a tracked value, so it is reset to its default domain on each pass.
			if ((!(this.operand(0) is UserVariable) ||
						  (((IVar)operand(0)).VariableKind != IVar_Fields.CLASS &&
						   ((IVar)operand(0)).VariableKind != IVar_Fields.LIBRARY)) &&
				this.operand(1) is MemberVariable) {
				result = this.updateOperandValue(1,
					(AptValueDomain)((MemberVariable)operand(1)).defaultDomain());
			} else {
				result = this.updateOperandValue(1);
			}
			this.setResultValue(result);
			return;
		} // propagateValues
		/// <summary>
		/// Member access narrows neither operand when its value becomes known.
		/// </summary>
		public override void constrain(AptValueDomain val, ConstraintCollection coll) {
			return;
		} // constrain MemberAccessTuple
				/** Constructor.
					@param leftOperand Left operand expression.
					@param rightOperand Right operand expression.
					@param prevTuple Previous tuple in the flow.
					@exception  java.lang.NullPointerException if any argument is null. */
		public MemberAccessTuple(IVal leftOperand, IVal rightOperand,
			ITuple prevTuple, AptExpression associatedObject)
			: base(prevTuple, associatedObject) {

			this.setupOperands(leftOperand, rightOperand);
		} // <ctor> MemberAccessTuple
	} // com.elrevia.sapient.internals.dataflow.tuples.MemberAccessTuple class
}
