/*
 * Declares the value-domain contract for nullable values, along with integer codes that grade a
 * bounds check as definitely out, definitely in, or unknown. The interface extends both the object
 * domain and the general value domain, and it exposes the wrapped domain through ValDomain. It
 * converts to integral, floating-point or boolean domains, and it offers comparison, arithmetic,
 * bitwise, shift, unary and logical operators that take another nullable domain as the operand.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.dataflow.values {
    /// <summary>
    /// NOT_OUT_OF_BOUNDS is zero, so a result with no flag bit set reads as in bounds, while the
    /// other two codes use the separate bits 0x1 and 0x2.
    /// </summary>
    public  struct AptIntegralDomain_Fields {
        public const int IS_OUT_OF_BOUNDS = 0x1; // It is definitely out of given bounds
        public const int NOT_OUT_OF_BOUNDS = 0x0; // It is definitely not out of given bounds
        public const int MAY_BE_OUT_OF_BOUNDS = 0x2; // We don't know for sure if it is going to be out of the given bounds
    }

    public interface AptNullableDomain : AptObjectDomain, AptValueDomain {
        AptValueDomain ValDomain { get; }

        AptIntegralDomain      nullableAsIntegral();
        AptFloatingPointDomain nullableAsFloatingPoint();
        AptBooleanDomain       nullableAsBoolean();

        /// <summary>
        /// Comparisons yield a boolean domain, while the arithmetic, bitwise and logical operators
        /// below yield a general value domain.
        /// </summary>
        AptBooleanDomain doLT(AptNullableDomain domain);
        AptBooleanDomain doGT(AptNullableDomain domain);
        AptBooleanDomain doLE(AptNullableDomain domain);
        AptBooleanDomain doGE(AptNullableDomain domain);

        AptValueDomain doADD(AptNullableDomain domain);
        AptValueDomain doSUB(AptNullableDomain domain);
        AptValueDomain doMUL(AptNullableDomain domain);
        AptValueDomain doDIV(AptNullableDomain domain);
        AptValueDomain doMOD(AptNullableDomain domain);
        AptValueDomain doBAND(AptNullableDomain domain);
        AptValueDomain doBOR(AptNullableDomain domain);
        AptValueDomain doBXOR(AptNullableDomain domain);
        AptValueDomain doShiftLeft(AptNullableDomain domain);
        AptValueDomain doShiftRight(AptNullableDomain domain);
        AptValueDomain doUnsignedShiftRight(AptNullableDomain domain);
        AptValueDomain doNEG();
        AptValueDomain doCOM();
        AptValueDomain doDEC();
        AptValueDomain doINC();
        AptValueDomain doAND(AptNullableDomain domain);
        AptValueDomain doOR(AptNullableDomain domain);
        AptValueDomain doXOR(AptNullableDomain domain);
        AptValueDomain doNOT();
        int buildBinaryMask(AptNullableDomain op1);
    }
}
