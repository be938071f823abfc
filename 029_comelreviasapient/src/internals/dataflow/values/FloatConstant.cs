/*
 * Holds one float value with a state mask and folds arithmetic on it: if the other operand is also
 * constant, the op computes the float result and builds a new FloatConstant, otherwise it defers
 * to FloatDomain. Binary ops merge the operands' masks but keep only 36, the NaN mask from
 * getValueMask, then add the new value's mask; unary ops take the mask from the result alone.
 */
namespace com.elrevia.sapient.internals.dataflow.values {
	public class FloatConstant:FloatDomain, com.elrevia.sapient.dataflow.values.AptFloatingPointDomain, com.elrevia.sapient.dataflow.values.AptValueDomain {
		override public bool Constant {
			get {
				return true;
			}
			
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doADD(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain) {
			if (domain.Constant) {
				// Infinity and zero bits are recomputed from val, and only the NaN bit carries
				// over: +inf (9) plus -inf (18) gives (9|18)&36 = 0, and the NaN sum then adds 36.
				int mask = (stateMask | domain.StateMask)&36;
				float val = lowValue + (float) domain.LowValue;
				return new FloatConstant(val, mask | getValueMask(val));
			}
			else
				return base.doADD(domain);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doDEC() {
			float val = this.lowValue - (float)1.0;
			return new FloatConstant(val, getValueMask(val));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doDIV(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain) {
			if (domain.Constant) {
				int mask = (stateMask | domain.StateMask)&36;
				// Float division does not throw on a zero divisor: 1/0 is +inf, so the result is
				// marked 9.
				float val = lowValue / (float) domain.LowValue;
				return new FloatConstant(val, mask | getValueMask(val));
			}
			else
				return base.doDIV(domain);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doMOD(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain) {
			if (domain.Constant) {
				int mask = (stateMask | domain.StateMask)&36;
				// x % 0 gives NaN for floats, so the result is marked 36.
				float val = lowValue % (float) domain.LowValue;
				return new FloatConstant(val, mask | getValueMask(val));
			}
			else
				return base.doMOD(domain);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doINC() {
			float val = this.lowValue + (float)1.0;
			return new FloatConstant(val, getValueMask(val));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doMUL(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain) {
			if (domain.Constant) {
				int mask = (stateMask | domain.StateMask)&36;
				float val = lowValue * (float) domain.LowValue;
				return new FloatConstant(val, mask | getValueMask(val));
			}
			else
				return base.doMUL(domain);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doNEG() {
			// -0 compares equal to 0.0, so negating zero keeps mask 64.
			float val = - lowValue;
			return new FloatConstant(val, getValueMask(val));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doSUB(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain) {
			if (domain.Constant) {
				int mask = (stateMask | domain.StateMask)&36;
				float val = lowValue - (float) domain.LowValue;
				return new FloatConstant(val, mask | getValueMask(val));
			}
			else
				return base.doSUB(domain);
		}

		/// <summary>
		/// +inf maps to 9, -inf to 18, NaN to 36, zero of either sign to 64 and any other finite
		/// value to 0; NaN needs IsNaN because it never compares equal.
		/// </summary>
		private static int getValueMask(float val) {
			return (val == float.PositiveInfinity?9
				:val == float.NegativeInfinity?18
				:float.IsNaN(val)?36
				:val == 0.0?64
				:0);
		}
		
		/// <summary>
		/// Uses the given mask as is, which lets the binary ops pass in merged operand bits.
		/// </summary>
		public FloatConstant(float val, int mask):base(val, val, mask) {
		}
		
		public FloatConstant(float val):base(val, val, getValueMask(val)) {
		}
	}
}
