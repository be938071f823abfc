/*
 * Models a set-membership test that yields a boolean: the left operand is the member value and the
 * right operand the set. propagateValues refreshes both operand domains and asks the array domain
 * to evaluate membership. constrain runs with a known true or false outcome and narrows the set
 * variable through constrainForIn.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples {
	using InternalConstants = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.dataflow.flowgraph;
	using com.elrevia.sapient.internals.dataflow.values;
	using System;

	public class IN_Tuple : ExprTuple {
			/** @return 65  */
		public override int Code { // 65;
			get  {
				return (65);
			}
		} // Code
				/** @return "IN"  */
		public override String mnemo() {
			return ("IN");
		}
				/** Propate integer domains for children. */
		public override void propagateValues() {

			AptValueDomain opndDom1 = this.updateOperandValue(0);
			AptValueDomain opndDom2 = this.updateOperandValue(1);
			if (this.voidValues()) {
				return;
			}

			AptValueDomain result;
			// Only an integral member tested against an array-object domain can be evaluated; any
			// other pairing gives the default, undetermined boolean domain.
			if (opndDom1 is AptIntegralDomain && opndDom2 is AptArrayObjectDomain) {
				AptArrayObjectDomain arrDom = (AptArrayObjectDomain)opndDom2;
				AptIntegralDomain mbrDom = (AptIntegralDomain)opndDom1;
				result = arrDom.doIN(mbrDom);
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
			AptValueDomain op0v = this.operandValue(0);
			IVal opnd1 = this.operand(1);
			AptValueDomain opnd1v = this.operandValue(1);

			// Only the set operand is narrowed here; the member operand never receives a
			// constraint from this tuple.
			if (opnd1 is IVar) {
				constrainForIn((IVar)opnd1, opnd1v, op0v, coll, isTrue);
			}
			return;
		}
		private static void constrainForIn(
			IVar setVar, AptValueDomain setDomain, AptValueDomain mbrDomain,
				ConstraintCollection coll, bool contains) {
			if (mbrDomain.Integral && setDomain is AptArrayObjectDomain) {
				long setmbr = ((AptIntegralDomain)mbrDomain).LowValue;
				long setmbrhi = ((AptIntegralDomain)mbrDomain).HighValue;
				// Only a member pinned to one value, such as the range [5,5], changes the set; a
				// range like [3,5] gives no constraint because no single element is known.
				if (setmbr == setmbrhi) {

					// The add or remove acts on this clone, not on setDomain itself; a true
					// outcome adds the member and a false outcome removes it.
					AptArrayObjectDomain arrayDomain = (AptArrayObjectDomain)setDomain.Clone();
					if (contains) {
						arrayDomain.addElement(setmbr);
					} else {
						arrayDomain.removeElement(setmbr);
					}
					ExprTuple.constrainOperand(setVar, arrayDomain, coll);
				}
			}
		}
		public IN_Tuple(IVal leftOperand, IVal rightOperand,
			ITuple prevTuple, AptExpression associatedObject)
			: base(InternalConstants.BOOLEAN,
			 prevTuple, associatedObject) {

			this.setupOperands(leftOperand, rightOperand);
		} // <ctor> IN_Tuple
	} // com.elrevia.sapient.internals.dataflow.tuples.IN_Tuple class
}
