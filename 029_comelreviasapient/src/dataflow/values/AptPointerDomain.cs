/*
 * Declares the abstract domain for pointers, which has a pointed-to variable, an integral shift
 * and a base domain, with equality tests and pointer arithmetic.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.dataflow.values {
    public interface AptPointerDomain : AptValueDomain {
        IVar              PointsTo { get; }
        AptIntegralDomain Shift    { get; }
        AptValueDomain    Base     { get; }

        AptBooleanDomain  doEQ(AptPointerDomain domain);
        AptBooleanDomain  doNE(AptPointerDomain domain);
        /// <summary>
        /// Adding an integral domain yields a pointer domain, while subtracting two pointers yields
        /// an integral domain.
        /// </summary>
        AptPointerDomain  doADD(AptIntegralDomain domain);
        AptIntegralDomain doSUB(AptPointerDomain domain);
        AptPointerDomain  doDEC();
        AptPointerDomain  doINC();
    }
}
