/*
 * Describes an unsigned 64-bit value held in signed longs as the bounds l and h, with c for the
 * bits known zero and s for the bits known one. build turns these into a U8Constant when the value
 * is fully known or the bounds meet, and into a U8Domain otherwise. The factories give the empty
 * and the unconstrained cases.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
    public class U8Domain : IntegralDomain
    {
        /// <summary>
        /// All 64 bits set. It is cast unchecked to long -1 for the test in build.
        /// </summary>
        private const ulong svalueMask = ~(ulong)0;

        private long l;
        private long h;
        private long c;
        private long s;

        protected override bool Unsigned => true;

        public override long HighValue => h;

        public override long LowValue => l;

        public override long OnesBitMask => s;

        public override long ZeroBitMask => c;

        public override int ValueType => com.elrevia.sapient.dataflow.values.AptDomainType_Fields.U1 * 4;

        public override int bitSize()
        {
            return 64;
        }

        public override long maxTypeValue()
        {
            return -1;
        }

        public override long minTypeValue()
        {
            return 0;
        }

        public override long typeValueMask()
        {
            return ~0;
        }

        public override AptType frontEndType()
        {
            return AptTypeImpl.ULong;
        }

        /// <summary>
        /// Takes the four values as given and only picks the result kind. Every bit known in c or s
        /// gives constant s, equal bounds give constant l, and anything else gives a range.
        /// </summary>
        public static IntegralDomain build(long l, long h, long c, long s)
        {
            if ((c | s) == unchecked((long)svalueMask))
            {
                return new U8Constant(s);
            }
            else if (l == h)
            {
                return new U8Constant(l);
            }
            else
            {
                return new U8Domain(l, h, c, s);
            }
        }

        public static U8Domain getEmpty()
        {
            // The low bound has every bit set and the high bound is 0, the reverse of the default.
            return new U8Domain(~0L, 0, 0, 0);
        }

        public static U8Domain getDefault()
        {
            // The full range from 0 to all bits set, with no bit known either way.
            return new U8Domain(0, ~0L, 0, 0);
        }

        public U8Domain(long l, long h, long c, long s)
        {
            this.l = l;
            this.h = h;
            this.c = c;
            this.s = s;
        }
    }
}
