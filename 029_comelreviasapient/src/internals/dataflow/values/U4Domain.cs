/*
 * Describes an unsigned 32-bit value held in longs as the bounds l and h, with c for the bits
 * known zero and s for the bits known one. build folds the bits outside valueMask(h) into c, trims
 * h and raises l by the known bits. It returns a U4Constant when every bit is known or the bounds
 * meet, and a U4Domain otherwise.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
    public class U4Domain : IntegralDomain
    {
        /// <summary>
        /// An int -1, widened to long in build's test, so it equals c | s only when all 64 bits are
        /// known.
        /// </summary>
        private const int svalueMask = ~0;

        private long l;
        private long h;
        private long c;
        private long s;

        protected override bool Unsigned => true;

        public override long HighValue => h;

        public override long LowValue => l;

        public override long OnesBitMask => s;

        public override long ZeroBitMask => c;

        public override int ValueType => com.elrevia.sapient.dataflow.values.AptDomainType_Fields.U1 * 3;

        public override int bitSize()
        {
            return 32;
        }

        public override long maxTypeValue()
        {
            return 4294967295;
        }

        public override long minTypeValue()
        {
            return 0;
        }

        public override long typeValueMask()
        {
            return 4294967295;
        }

        public override AptType frontEndType()
        {
            return AptTypeImpl.UInt;
        }

        public static IntegralDomain build(long l, long h, long c, long s)
        {
            // The cast keeps c a long, so the upper 32 bits of the mask carry over as known zero.
            c |= (long)(~valueMask(h));
            h &= ~c;
            l |= s;
            // Example: c = -6 and s = 5 give -1, and the result is constant 5.
            if ((c | s) == svalueMask)
            {
                return new U4Constant(s);
            }
            else if (l == h)
            {
                return new U4Constant(l);
            }
            else
            {
                return new U4Domain(l, h, c, s);
            }
        }

        public static U4Domain getEmpty()
        {
            // A low bound of 4294967295 above a high bound of 0 describes no values.
            return new U4Domain(4294967295, 0, 0, 0);
        }

        public static U4Domain getDefault()
        {
            // The full 32-bit range, where ~4294967295L marks the upper 32 bits as known zero and
            // no bit is known one.
            return new U4Domain(0, 4294967295, ~4294967295L, 0);
        }

        public U4Domain(long l, long h, long c, long s)
        {
            this.l = l;
            this.h = h;
            this.c = c;
            this.s = s;
        }
    }
}
