/*
 * Declares the base contract that every value domain here extends. It has kind flags, conversions
 * to each specific domain, and the intersect and join operations that combine one domain with
 * another.
 */
using System;
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.dataflow.values {
    public interface AptValueDomain {
        bool Numeric       { get; }
        bool Integral      { get; }
        bool FloatingPoint { get; }
        bool Decimal       { get; }
        bool Boolean       { get; }
        bool Void          { get; }
        bool Bad           { get; }
        bool Object        { get; }
        bool Struct        { get; }
        bool Method        { get; }
        int  ValueType     { get; }
        bool FullDomain    { get; }
        bool Constant      { get; }
        bool AntiConstant  { get; }

        AptExpression getSymbolicValue();
        AptType       frontEndType();

        /// <summary>
        /// Each asX method returns this value as the named specific domain.
        /// </summary>
        AptBooleanDomain       asBoolean();
        AptDecimalDomain       asDecimal();
        AptFloatingPointDomain asFloatingPoint();
        AptIntegralDomain      asIntegral();
        AptObjectDomain        asObject();
        AptStructDomain        asStruct();
        AptMethodDomain        asMethod();

        /// <summary>
        /// isEmpty, equalsValue, intersect and join test or combine this domain against another.
        /// Clone returns an untyped object, so callers must cast the result back.
        /// </summary>
        bool           isEmpty();
        bool           equalsValue(AptValueDomain domain);
        AptValueDomain intersect(AptValueDomain domain);
        AptValueDomain join(AptValueDomain domain);
        string         printBrief(int language);
        object         Clone();
    }
}
