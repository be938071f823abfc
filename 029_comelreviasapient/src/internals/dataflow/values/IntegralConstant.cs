/*
 * Base for single-value integral domains: each operation folds two constants into a new constant
 * of the same value type, or hands off to a range domain when the other operand is not constant.
 * Commutative ops and comparisons call the other operand's method, with comparisons mirrored, so
 * LT becomes GT and LE becomes GE; the other ops first widen this constant with buildSelfDomain.
 * Results come from buildSelf, which switches on ValueType to pick the concrete constant class and
 * stores an out-of-bounds flag of 1 when the operation left the type's range.
 */
using System;

namespace com.elrevia.sapient.internals.dataflow.values {
	
	public abstract class IntegralConstant:IntegralDomain {
		override public bool Constant {
			get {
				return true;
			}
			
		}
		
		/// <summary>
		/// The constant's value, read from LowValue because a constant's low and high bounds are
		/// equal.
		/// </summary>
		private long LongValue {
			get {
				return LowValue;
			}
			
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doMUL(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			long val = this.LongValue;
			// 0 times anything is 0, so this constant is returned unchanged, even when the operand
			// is not constant.
			if (val == 0)
				return (this);
			
			// 1 times x is x, so the operand itself is returned.
			if (val == 1)
				return (domain);
			
			if (!domain.Constant) {
				// we go back to a domain (commutativity of multiplication)
				return (domain.doMUL(this));
			}
			
			long multiplier = domain.LowValue;
			
			// The operand already holds 0, which is the product, so it is returned without
			// building a new constant.
			if (multiplier == 0)
				return (domain);
			
			// we protect against overflows...
			long result = val * multiplier;
			// Overflow is flagged when canMultiply rejects the pair or the long product falls
			// outside the type range: for I1, 100*2 = 200 > 127, so the flag is 1 and buildSelf
			// narrows 200 to sbyte -56.
			int outOfBounds = (IntegralDomain.canMultiply(val, multiplier) && result <= maxTypeValue() && result >= minTypeValue())?0:1;
			return (buildSelf(result, outOfBounds));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doDIV(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// we first convert ourselves to a Domain and then we do the operation
				com.elrevia.sapient.dataflow.values.AptIntegralDomain selfDomain = buildSelfDomain();
				return selfDomain.doDIV(domain);
			}
			
			long dividend = this.LongValue;
			long divisor = domain.LowValue;
			
			// division by 0
			if (divisor == 0) {
				// Division by zero has no result, so the empty domain of this type is returned
				// instead of throwing.
				return buildSelfEmptyDomain();
			}
			
			// we protect against overflow...
			int outOfBounds = (dividend == minTypeValue() && divisor == - 1)?1:0;
			// A divisor of -1 is done by negation, because long.MinValue / -1 throws in C#;
			// unchecked negation returns long.MinValue itself, and buildSelf narrows the results
			// for smaller types.
			return buildSelf((divisor == - 1)?unchecked(- dividend):dividend / divisor, outOfBounds);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doMOD(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// we first convert ourselves to a Domain and then we do the operation
				com.elrevia.sapient.dataflow.values.AptIntegralDomain selfDomain = buildSelfDomain();
				return selfDomain.doMOD(domain);
			}
			
			long divisor = domain.LowValue;
			
			if (divisor == 0) {
				return buildSelfEmptyDomain();
			}
			
			// x % -1 is always 0, and long.MinValue % -1 would throw, so 0 is used directly; a
			// remainder never exceeds the dividend's range, so the flag stays 0.
			return buildSelf((divisor == - 1)?0:LongValue % divisor, 0);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doShiftLeft(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// we first convert ourselves to a Domain and then we do the operation
				com.elrevia.sapient.dataflow.values.AptIntegralDomain selfDomain = buildSelfDomain();
				return (selfDomain.doShiftLeft(domain));
			}
			
			// The shift runs on the 64-bit value and buildSelf then truncates it to the type, with
			// no overflow flag; C# uses only the low 6 bits of a long shift count, so a count of
			// 65 acts as 1. For I1, 64 << 1 = 128 is stored as -128.
			return (buildSelf(LongValue << (int) domain.LowValue, 0));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doShiftRight(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// we first convert ourselves to a Domain and then we do the operation
				com.elrevia.sapient.dataflow.values.AptIntegralDomain selfDomain = buildSelfDomain();
				return (selfDomain.doShiftRight(domain));
			}
			
			// Arithmetic shift keeps the sign: for I1, -8 >> 1 = -4.
			return (buildSelf(LongValue >> (int) domain.LowValue, 0));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doUnsignedShiftRight(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// we first convert ourselves to a Domain and then we do the operation
				com.elrevia.sapient.dataflow.values.AptIntegralDomain selfDomain = buildSelfDomain();
				return (selfDomain.doUnsignedShiftRight(domain));
			}
			// The unsigned shift runs on the 64-bit long, so a negative narrow signed value is first
			// masked to its type width.
			long shifted = LongValue;
			if (ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER1 || ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER2 || ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER4)
				shifted &= typeValueMask();
			// For I1, -8 reaches URShift as 248 rather than -8, so only the type's own 8 bits take
			// part in the shift.
			return (buildSelf(com.elrevia.sapient.util.SupportClass.URShift(shifted, domain.LowValue), 0));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doBAND(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// back to the domain's (commutativity of BAND)
				return (domain.doBAND(this));
			}
			
			// Bitwise results need no range check here and are simply narrowed by buildSelf: for
			// I1, -1 & 0x0F gives 15.
			return (buildSelf(LongValue & domain.LowValue, 0));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doBOR(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// back to the domain (commutativity)
				return (domain.doBOR(this));
			}
			
			return (buildSelf(LongValue | domain.LowValue, 0));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doBXOR(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// back to the domain (commutativity)
				return (domain.doBXOR(this));
			}
			
			return (buildSelf(LongValue ^ domain.LowValue, 0));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptBooleanDomain doLT(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// back to the domain
				return (domain.doGT(this));
			}
			
			return (BooleanConstant.forValue((LongValue < domain.LowValue)));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptBooleanDomain doGT(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// back to the domain
				return (domain.doLT(this));
			}
			
			return (BooleanConstant.forValue((LongValue > domain.LowValue)));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptBooleanDomain doLE(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// back to the domain
				return (domain.doGE(this));
			}
			
			return (BooleanConstant.forValue((LongValue <= domain.LowValue)));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptBooleanDomain doGE(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// back to the domain
				return (domain.doLE(this));
			}
			
			return (BooleanConstant.forValue((LongValue >= domain.LowValue)));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptBooleanDomain doEQ(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				// Equality is symmetric, so the non-constant operand gets the same question
				// unmirrored.
				return domain.doEQ(this);
			}
			
			return (BooleanConstant.forValue(LongValue == domain.LowValue));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptBooleanDomain doNE(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain) {
			if (!domain.Constant) {
				return domain.doNE(this);
			}
			
			return (BooleanConstant.forValue(!(LongValue == domain.LowValue)));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doNEG() {
			// Only the type minimum overflows on negation: for I2, -32768 negates to 32768, which
			// is outside 0x7fff, and buildSelf truncates it back to -32768.
			int outOfBounds = (LongValue == minTypeValue())?1:0;
			return (buildSelf(- LongValue, outOfBounds));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doCOM() {
			// Complement never raises the overflow flag; buildSelf narrows the result to the type.
			return (buildSelf(~ LongValue, 0));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doINC() {
			// Only the maximum overflows on increment: for I1, 127 + 1 = 128 is flagged and stored
			// as -128.
			int outOfBounds = (LongValue == maxTypeValue())?1:0;
			return (buildSelf(LongValue + 1, outOfBounds));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain doDEC() {
			int outOfBounds = (LongValue == minTypeValue())?1:0;
			return (buildSelf(LongValue - 1, outOfBounds));
		}
		
		/// <summary>
		/// Picks the constant class from ValueType codes 1 to 9 and narrows val with a cast, so
		/// out-of-range results wrap to the type's width; setOutOfBounds then records whether the
		/// caller detected overflow. Any other code throws.
		/// </summary>
		private com.elrevia.sapient.dataflow.values.AptIntegralDomain buildSelf(long val, int outOfBounds) {
			
			IntegralDomain retVal = null;
			
			switch (ValueType) {
				
				case 1: 
					retVal = new I1Constant((sbyte) val);
					break;
				
				case 2: 
					retVal = new U1Constant((short) val);
					break;
				
				case 3: 
					retVal = new I2Constant((short) val);
					break;
				
				case 4: 
					retVal = new U2Constant((int) val);
					break;
				
				case 5: 
					retVal = new I4Constant((int) val);
					break;
				
				case 6: 
					retVal = new U4Constant(val);
					break;
				
				case 7: 
					retVal = new I8Constant(val);
					break;
				
				case 8: 
					retVal = new U8Constant(val);
					break;
				
				case 9: 
					retVal = new CharConstant((char) val);
					break;
				
				default:
					throw new System.ApplicationException("Bad internal constant type " + ValueType);
				
			}
			retVal.setOutOfBounds(outOfBounds);
			return (retVal);
		}
		
		/// <summary>
		/// Builds a range whose low and high bounds are both the value, with zero-bit mask ~val and
		/// ones-bit mask val, matching what the constant itself exposes. It calls the constructors
		/// directly because each build method would collapse a one-value range straight back into a
		/// constant.
		/// </summary>
		private com.elrevia.sapient.dataflow.values.AptIntegralDomain buildSelfDomain() {
			
			IntegralDomain retVal = null;
			long val = LongValue;
			long low = val;
			long high = val;
			long zero = ~ val;
			long ones = val;
			
			int type = ValueType;
			switch (type) {
				
				case 1: 
					retVal = new I1Domain((sbyte) low, (sbyte) high, (sbyte) zero, (sbyte) ones);
					break;
				
				case 2: 
					retVal = new U1Domain((short) low, (short) high, (short) zero, (short) ones);
					break;
				
				case 3: 
					retVal = new I2Domain((short) low, (short) high, (short) zero, (short) ones);
					break;
				
				case 4: 
					retVal = new U2Domain((int) low, (int) high, (int) zero, (int) ones);
					break;
				
				case 5: 
					retVal = new I4Domain((int) low, (int) high, (int) zero, (int) ones);
					break;
				
				case 6: 
					retVal = new U4Domain(low, high, zero, ones);
					break;
				
				case 7: 
					retVal = new I8Domain(low, high, zero, ones);
					break;
				
				case 8: 
					retVal = new U8Domain(low, high, zero, ones);
					break;
				
				case 9: 
					retVal = new CharDomain((char) low, (char) high, (char) zero, (char) ones);
					break;
				
				default:
					throw new System.ApplicationException("Bad internal type " + type);
				
			}
			// Copying the flag lets a widened constant keep its overflow status through the range
			// operation.
			retVal.setOutOfBounds(getOutOfBounds());
			return (retVal);
		}
		
		private com.elrevia.sapient.dataflow.values.AptIntegralDomain buildSelfEmptyDomain() {
			// The empty domain is looked up by this constant's ValueType, so it has the same
			// integral type as the operand.
			return (IntegralDomain.emptyDomainFor(ValueType));
		}
	}
}
