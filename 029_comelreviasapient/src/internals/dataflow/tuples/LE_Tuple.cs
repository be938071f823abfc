/*
 * Models the <= comparison as a boolean tuple. propagateValues refreshes both operands and picks a
 * result by operand kind. constrain takes a true or false outcome and narrows each operand that is
 * a variable. The narrowing is shared with the other comparison tuples: a true outcome uses
 * constrainForLe here and GE_Tuple.constrainForGe, and a false outcome uses the negated forms from
 * GT_Tuple and LT_Tuple with forNE set to true.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples {
	using InternalConstants = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.dataflow.flowgraph;
	using com.elrevia.sapient.internals.dataflow.values;
	using System;

	public class LE_Tuple : ExprTuple {
			/** @return 17  */
		public override int Code { // 17;
			get  {
				return (17);
			}
		} // Code
						/** @return "LE"  */
		public override String mnemo() {
			return ("LE");
		}
				/** Propate domains for children. */
		public override void propagateValues() {

			// Both operands are refreshed before the void check, so each holds a current domain
			// even when the method returns early without setting a result.
			AptValueDomain opndDom1 = this.updateOperandValue(0);
			AptValueDomain opndDom2 = this.updateOperandValue(1);
			if (this.voidValues()) {
				return;
			}

			AptValueDomain result;
			// When both operands are non-floating variables and hasSymbolicValue holds for either
			// one against the other, the result is fixed to true without consulting ranges. Float
			// and double operands are kept out of this shortcut.
			if (this.operand(0) is IVar &&
				this.operand(0).ValueType != InternalConstants.FLOAT &&
				this.operand(0).ValueType != InternalConstants.DOUBLE &&
				this.operand(1) is IVar &&
				(this.hasSymbolicValue(this.operand(0), 1) ||
				 this.hasSymbolicValue(this.operand(1), 0))) {
				result = BooleanConstant.forTrue();
			} else if (opndDom1 is AptIntegralDomain && opndDom2 is AptIntegralDomain) {
				result = ((AptIntegralDomain)opndDom1).doLE((AptIntegralDomain)opndDom2);
			} else if (opndDom1 is AptFloatingPointDomain && opndDom2 is AptFloatingPointDomain) {
				result = ((AptFloatingPointDomain)opndDom1).doLE((AptFloatingPointDomain)opndDom2);
			} else if (opndDom1 is AptNullableDomain && opndDom2 is AptNullableDomain) {
				result = ((AptNullableDomain)opndDom1).doLE((AptNullableDomain)opndDom2);
			} else {
				result = BooleanDomain.getDefault();
			}

			this.setResultValue(result);
			return;
		} // propagateValues
				/** Propagate constraints from children. */
		public override void constrain(AptValueDomain val, ConstraintCollection coll) {
			if (!this.goodResult()) {
				return;
			} else if (!(val is AptBooleanConstant)) {
				return;
			}

			bool isTrue = ((AptBooleanConstant)val).Value;
			IVal opnd0 = this.operand(0);
			AptValueDomain opnd0v = this.operandValue(0);
			IVal opnd1 = this.operand(1);
			AptValueDomain opnd1v = this.operandValue(1);

			// If a <= b is true, a is bounded above by b; if it is false, a > b holds, so GT_Tuple
			// narrows a with forNE true.
			if (opnd0 is IVar) {
				if (isTrue) {
					constrainForLe(false, (IVar)opnd0, opnd0v, opnd1v, coll);
				} else {
					GT_Tuple.constrainForGt(true, (IVar)opnd0, opnd0v, opnd1v, coll);
				}
			}
			// With the operands swapped, a <= b true means b >= a and false means b < a. The right
			// operand is therefore narrowed through GE_Tuple or LT_Tuple, with b's values passed
			// first.
			if (opnd1 is IVar) {
				if (isTrue) {
					GE_Tuple.constrainForGe(false, (IVar)opnd1, opnd1v, opnd0v, coll);
				} else {
					LT_Tuple.constrainForLt(true, (IVar)opnd1, opnd1v, opnd0v, coll);
				}
			}
			return;
		} // constrain LE
		internal static void constrainForLe(
			bool forNE,
			IVar op0, AptValueDomain op0v, AptValueDomain op1v, ConstraintCollection coll) {
			// A missing domain on either side produces no constraint.
			if (op0v == null || op1v == null) {
				return;
			}
			// Types outside the three listed groups fall through with no constraint, as do domain
			// kinds that do not match the variable's type.
			switch (op0.ValueType) {
			case InternalConstants.CHAR:
			case InternalConstants.SHORT:
			case InternalConstants.INT:
			case InternalConstants.LONG:
			case InternalConstants.UNI:
			case InternalConstants.BIT:
			case InternalConstants.ENUM:
			case InternalConstants.BIG_INTEGER:
				if (op0v is AptIntegralDomain && op1v is AptIntegralDomain) {
					ExprTuple.constrainOperand(op0,
						makeIntegralConstraint((AptIntegralDomain)op0v, (AptIntegralDomain)op1v),
						coll);
				}
				break;
			case InternalConstants.FLOAT:
			case InternalConstants.DOUBLE:
				if (op0v is AptFloatingPointDomain && op1v is AptFloatingPointDomain) {
					ExprTuple.constrainOperand(op0,
						makeFloatingConstraint((AptFloatingPointDomain)op0v, (AptFloatingPointDomain)op1v),
						coll);
				}
				break;
			case InternalConstants.NULLABLE:
				if (op0v is AptNullableDomain && op1v is AptNullableDomain) {
					AptNullableDomain op0dom = ((AptNullableDomain)op0v);
					AptNullableDomain op1dom1 = ((AptNullableDomain)op1v);
					if (op0dom.ValDomain is AptIntegralDomain &&
						op1dom1.ValDomain is AptIntegralDomain) {
						// A constant right side in a non-negated call passes its own mask on;
						// otherwise buildBinaryMask combines the masks of both domains.
						int op0mask;
						/* See LT_Tuple::constrainForLt */
						if (op1dom1.Constant && !forNE) {
							op0mask = op1dom1.getMask();
						} else {
							op0mask = ((NullableDomain)op0dom).buildBinaryMask(op1dom1);
						}
						// The wrapped integral range is narrowed as in the plain integral case,
						// then rewrapped with the chosen mask and the left side's compile-time
						// type.
						ExprTuple.constrainOperand(
							op0,
							ObjectDomain.build(op0mask, op0dom.CompileTimeType, makeIntegralConstraint(
								(AptIntegralDomain)op0dom.ValDomain,
								(AptIntegralDomain)op1dom1.ValDomain)),
							coll);
					} else if (op0dom.ValDomain is AptFloatingPointDomain &&
						op1dom1.ValDomain is AptFloatingPointDomain) {
						int op0mask;

						/* See LT_Tuple::constrainForLt */
						if (op1dom1.Constant && !forNE) {
							op0mask = op1dom1.getMask();
						} else {
							op0mask = ((NullableDomain)op0dom).buildBinaryMask(op1dom1);
						}
						ExprTuple.constrainOperand(
							op0,
							ObjectDomain.build(op0mask, op0dom.CompileTimeType, makeFloatingConstraint(
								(AptFloatingPointDomain)op0dom.ValDomain,
								(AptFloatingPointDomain)op1dom1.ValDomain)),
							coll);
					}
				}
				break;
			} // op0.ValueType
		}	// constrainForLe
		/// <summary>
		/// Intersects idm0 with the span from idm1's type minimum up to idm1's high value. For b in
		/// [3,7], a true a &lt;= b leaves a at most 7, with no lower limit beyond its type.
		/// </summary>
		private static AptValueDomain makeIntegralConstraint(AptIntegralDomain idm0, AptIntegralDomain idm1) {
			long newmax = idm1.minTypeValue();
			long newmin = idm1.HighValue;
			return (IntegralDomain.intersectRange(idm0, newmax, newmin));
		} // makeIntegralConstraint
		/// <summary>
		/// Same bounding for floating domains, with no adjustment, because &lt;= admits equality
		/// with the high value.
		/// </summary>
		private static AptValueDomain makeFloatingConstraint(AptFloatingPointDomain rdm0, AptFloatingPointDomain rdm1) {
			double newmax = rdm1.minTypeValue();
			double newmin = rdm1.HighValue;
			return (FloatingPointDomain.intersectRange(rdm0, newmax, newmin));
		} // makeFloatingConstraint

				/**
				* Construct a tuple for a &lt;=; operator.
				* @param leftOperand Left operand.
				* @param rightOperand Right operand.
				* @param prevTuple Parent tuple.
				* @exception  java.lang.NullPointerException if any parameter is null. */
		public LE_Tuple(IVal leftOperand, IVal rightOperand,
			ITuple prevTuple, AptExpression associatedObject)
			: base(InternalConstants.BOOLEAN,
			 prevTuple, associatedObject) {

			this.setupOperands(leftOperand, rightOperand);
		} // <ctor> LE_Tuple
	} // com.elrevia.sapient.internals.dataflow.tuples.LE_Tuple class
}
