/*
 * Models reading an array's length as an int-valued tuple. propagateValues takes the length domain
 * carried by an array or pointer operand and falls back to the default array-index domain
 * otherwise. constrain pushes a known length range back onto the array variable.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples {
	using InternalConstants = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.dataflow.flowgraph;
	using com.elrevia.sapient.internals.dataflow.values;
	using System;

	public class LengthTuple : ExprTuple {
						/** @return 32  */
		public override int Code { // 32;
			get  {
				return (32);
			}
		} // Code
				/** @return "LENGTH"  */
		public override String mnemo() {
			return ("LENGTH");
		}
				/** Propate domains for children. */
		public override void propagateValues() {

			AptValueDomain opndDom1 = this.updateOperandValue(0);
			if (this.voidValues()) {
				return;
			}
			AptValueDomain result;
			// Only array and pointer domains carry a length. Any other kind, or a null from
			// arrayLengthDomain, falls back to the default array-index range.
			if (opndDom1.ValueType == InternalConstants.ARRAY ||
						   opndDom1.ValueType == InternalConstants.PTR) {
				result = ((AptObjectDomain)opndDom1).arrayLengthDomain();
			} else
				result = null;
			if (result == null) {
				result = IntegralDomain.defaultDomainForArrayIndex();
			}
			this.setResultValue(result);
			return;
		} // propagateValues
		public override void constrain(AptValueDomain val, ConstraintCollection coll) {
			// Unlike the comparison tuples, this accepts any integral val, not only a boolean
			// constant.
			if (!this.goodResult()) {
				return;
			}

			IVal opnd1 = this.operand(0);
			if (opnd1 is IVar && val is AptIntegralDomain) {
				AptValueDomain op1v = this.operandValue(0);
				if (op1v is ObjectDomain) {
					ObjectDomain objop1 = (ObjectDomain)op1v;
					// The rebuilt domain keeps the array's mask, compile-time type and front-end
					// type and takes val as its length domain. For example, a length constrained
					// to [1,10] gives the array variable a domain with length [1,10].
					ObjectDomain arrConstraint = ObjectDomain.build(objop1.getMask(), objop1.CompileTimeType,
						objop1.frontEndType(),
						(AptIntegralDomain)val);
					ExprTuple.constrainOperand((IVar)opnd1, arrConstraint, coll);
				}
			}
			return;
		}
				/**
				* Construct a tuple for the length  member.
				* @param operandVal Array value.
				* @param prevTuple Previous tuple in the flow.
				* @exception  java.lang.NullPointerException if any parameter is null. */
		public LengthTuple(IVal operandVal, ITuple prevTuple, AptExpression associatedObject)
			: base(InternalConstants.INT, prevTuple, associatedObject) {

			this.setupOperand(operandVal);
		} // <ctor> LengthTuple
	} // com.elrevia.sapient.internals.dataflow.tuples.LengthTuple class
}
