/*
 * Represents one known unsigned 32-bit value stored in a long, so values up to 4294967295 stay
 * non-negative. Both bounds equal it, and its one bits are the known ones. ~val makes every other
 * bit known zero, including the upper 32.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
    public class U4Constant : IntegralConstant
    {
        public static long MIN_VALUE = 0;
        public static long MAX_VALUE = 4294967295;

        public override long LowValue => val;

        public override long HighValue => val;

        public override long ZeroBitMask => ~val;

        public override long OnesBitMask => val;

        public override long minTypeValue()
        {
            return MIN_VALUE;
        }

        public override long maxTypeValue()
        {
            return MAX_VALUE;
        }

        public override long typeValueMask()
        {
            return 4294967295;
        }

        public override int bitSize()
        {
            return 32;
        }

        /// <summary>
        /// Shared with U4Domain, so constants and ranges of this width report the same kind.
        /// </summary>
        public override int ValueType => com.elrevia.sapient.dataflow.values.AptDomainType_Fields.U1 * 3;
        private long val;

        public U4Constant(long val)
        {
            this.val = val;
        }

        public override AptType frontEndType()
        {
            return AptTypeImpl.UInt;
        }

        public long Value => val;
    }
}
