namespace com.elrevia.sapient.internals.dataflow.tuples {
	using InternalConstants = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.dataflow.flowgraph;
	using com.elrevia.sapient.internals.dataflow.values;
	using System;

	/// <summary>
	/// Type-test node. Its result is true, false or unknown, depending on the operand's object
	/// domain and nullness.
	/// </summary>
	public class InstanceofTuple : ExprTuple {
		private AptType checkedType;

				/** Instanceof expression tuple code.
					@return 9  */
		public override int Code { // 9;
			get  {
				return (9);
			}
		} // Code
				/** Operator mnemonic.
					@return "IOF"  */
		public override String mnemo() {
			return ("IOF");
		}
				/** Propate object domains for children. */
		public override void propagateValues() {

			AptValueDomain opndValue = this.updateOperandValue(0);

			// Once the operand has no values, this flow is unreachable and no result is set.
			if (this.voidValues()) {
				return;
			}

			AptValueDomain result = BooleanDomain.getDefault();
			// For an integral operand the test is decided only by its front-end type. An operand
			// with no front-end type stays unknown.
			if (opndValue is AptIntegralDomain) {
				if (opndValue.frontEndType() != null) {
					if (opndValue.frontEndType().Equals(checkedType)) {
						result = BooleanConstant.forTrue();
					} else {
						result = BooleanConstant.forFalse();
					}
				}
			} else if (opndValue is AptObjectDomain) {
				AptObjectDomain objDomain = (AptObjectDomain)opndValue;
				// An operand that can only be null never passes the test, whatever type is
				// checked.
				if (!objDomain.mayBeNonNull()) {
					result = BooleanConstant.forFalse();
				} else if (objDomain.frontEndType() != null && objDomain.frontEndType().isDerivedFrom(checkedType)) {
					// A possible null could still fail the test, so true is claimed only when null
					// is excluded.
					if (!objDomain.mayBeNull()) {
						result = BooleanConstant.forTrue();
					}
				}
			}
			this.setResultValue(result);
			return;
		} // propagateValues
				/** Contstrain children to be of the right type. */
		public override void constrain(AptValueDomain val, ConstraintCollection coll) {
			if (!this.goodResult()) {
				return;
			} else if (!(val is AptBooleanConstant)) {
				return;
			}

			bool isTrue = ((AptBooleanConstant)val).Value;
			IVal opnd0 = this.operand(0);
			AptValueDomain opnd0v = this.operandValue(0);

			// Only locals and parameters are narrowed. Other variable kinds are left alone.
			if (opnd0 is Var) {
				Var opnd0var = (Var)opnd0;
				int kind = opnd0var.VariableKind;
				if (kind == IVar_Fields.LOCAL || kind == IVar_Fields.PARAMETER) {
					// A false outcome adds no constraint, because the operand may be null or of
					// any other type.
					if (isTrue) {
						if (opnd0v is AptObjectDomain) {
							AptObjectDomain opnd0dom = (AptObjectDomain)opnd0v;
							// A true outcome means the operand is non-null and of the checked
							// type, so both facts are intersected into its domain.
							AptValueDomain constraint = opnd0dom.intersect(ObjectDomain.build(ObjectDomain.NON_NULL, checkedType, checkedType));
							coll.push(opnd0var, constraint);
						}
					}
				}
			}
			return;
		} // constrain Instanceof
				/**
				* Tuple constructor.
				* @param operand Value of expression whose type should be checked.
				* @param prevTuple Parent of this tuple.
				* @param associatedObject Apt expression tuple was generated from.
				* @exception  java.lang.NullPointerException if any argument is null.
			* */
		public InstanceofTuple(
			IVal operand,
			ITuple prevTuple, AptInstanceofExpression associatedObject)
			: base(InternalConstants.BOOLEAN, prevTuple, associatedObject) {

			this.checkedType = associatedObject.CheckedType;
			this.setupOperand(operand);
		} // <ctor> InstanceofTuple
	} // com.elrevia.sapient.internals.dataflow.tuples.InstanceofTuple class
}
