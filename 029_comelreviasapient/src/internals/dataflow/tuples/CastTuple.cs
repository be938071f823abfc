/*
 * Computes the abstract value of a cast expression in a dataflow flow graph and, in reverse,
 * narrows the operand from a constraint placed on the cast's result. propagateValues picks a
 * branch by the tuple's back-end type, then by the operand domain's value type. It passes the
 * operand to private converters that either truncate a constant or rebuild a range, widening it to
 * the whole target range when the source bounds do not fit. Object, string, nullable and
 * pointer-like targets rebuild object-style domains from TypeReference and carry the operand's
 * symbolic value across. constrain reuses the same converters in the opposite direction,
 * intersects their output with the operand's current value and hands it to constrainOperand.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    /// <summary>
    /// Tuple for a single-operand cast; both constructors register the operand through
    /// setupOperand, and every method reads it back as operand 0.
    /// </summary>
    public class CastTuple : ExprTuple
    {
        /// <summary>
        /// Target type set at construction and never reassigned; exposed through TypeReference and
        /// used as the type to build in the object, string, nullable and pointer branches of
        /// propagateValues.
        /// </summary>
        private AptType targetType;

        public override int Code
        {
            // The same constant for every instance, whatever the operand or target type.
            get { return 28; }
        }

        public override AptType TypeReference
        {
            // Returns the cast's target type, not the operand's type, so the object and nullable
            // branches build their results for the type being cast to.
            get { return targetType; }
        }

        /// <summary>
        /// Overload that hands an explicit back-end type value to the base; backEndType() later
        /// selects the outer branch of propagateValues.
        /// </summary>
        public CastTuple(IVal operandVal, AptType targetType, int backEndTypeValue, ITuple prevTuple, AptExpression associatedObject)
            : base(backEndTypeValue, prevTuple, associatedObject)
        {
            setupOperand(operandVal);
            this.targetType = targetType;
        }

        /// <summary>
        /// Overload without a back-end type value; the base constructor receives only the previous
        /// tuple and the associated expression.
        /// </summary>
        public CastTuple(IVal operandVal, AptType targetType, ITuple prevTuple, AptExpression associatedObject)
            : base(prevTuple, associatedObject)
        {
            setupOperand(operandVal);
            this.targetType = targetType;
        }

        public override string mnemo()
        {
            // Short text tag for this tuple kind, fixed for every instance.
            return "CAST";
        }

        /// <summary>
        /// Forward propagation: reads operand 0's domain, converts it to the domain of the cast
        /// result and stores that with setResultValue.
        /// </summary>
        public override void propagateValues()
        {
            // The operand value is refreshed first because every branch below reads op0v; when
            // voidValues() reports true the method returns before setResultValue, so this call
            // stores no result.
            AptValueDomain op0v = updateOperandValue(0);
            if (voidValues())
            {
                return;
            }

            // val stays null only in branches that may skip assigning it; the nullable and object
            // branches test for that and substitute a default, and every other branch assigns it
            // before break.
            AptValueDomain val = null;
            // The outer switch is on the tuple's own back-end type (the target), the inner one on
            // the operand's value type (the source). In each numeric target the matching source
            // reuses op0v, other integral or char sources go through integralToX, float and double
            // through floatToX, and value types 14 and 21 through objectToX; anything else becomes
            // BadDomain.
            switch (backEndType())
            {
                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                    switch (op0v.ValueType)
                    {
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
					        // Same type on both sides: the operand's domain object itself becomes
					        // the result; no new domain is built.
					        val = op0v;
					        break;
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
					        // Includes the wider I8 and U8 sources; integralToU1 keeps the low 8
					        // bits of a constant and widens an out-of-range interval to 0..255.
					        val = integralToU1(op0v);
					        break;
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
					        val = floatToU1(op0v);
					        break;
				        // For value types 14 and 21 the operand is unwrapped as an integral
				        // payload, a nullable's first and then an object constant's, before the U1
				        // conversion; with no payload the result is BadDomain.
				        case 14:
				        case 21:
					        val = objectToU1(op0v);
					        break;
				        default:
					        // Sources not listed, BOOLEAN among them, give the BadDomain
					        // singleton.
					        val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
					        break;
                    }
                    break;
                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                            val = op0v;
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            // Narrowing to I1 wraps a constant through an sbyte cast, so 200
                            // becomes -56; a range leaving -128..127 is widened to that whole
                            // range.
                            val = integralToI1(op0v);
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                            val = floatToI1(op0v);
                            break;

                        case 14:
                        case 21:
                            val = objectToI1(op0v);
                            break;

                        default:
                            val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                            break;
                    }
                    break;
                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                            val = op0v;
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            // A constant is masked to 16 bits and a range outside 0..0xFFFF is
                            // widened to it, so I4 [-5, 5] becomes U2 [0, 65535].
                            val = integralToU2(op0v);
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                            val = floatToU2(op0v);
                            break;

                        case 14:
                        case 21:
                            val = objectToU2(op0v);
                            break;

                        default:
                            val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                            break;
                    }
                    break;

                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            val = op0v;
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                            // A U2 source is not reused here but converted, which retags the same
                            // 0..0xFFFF range as CHAR.
                            val = integralToChar(op0v);
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                            val = floatToChar(op0v);
                            break;

                        case 14:
                        case 21:
                            val = objectToChar(op0v);
                            break;

                        default:
                            val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                            break;
                    }
                    break;

                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                            val = op0v;
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            // Sources outside -32768..32767 are widened to the full I2 range;
                            // constants wrap through a short cast.
                            val = integralToI2(op0v);
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                            val = floatToI2(op0v);
                            break;

                        case 14:
                        case 21:
                            val = objectToI2(op0v);
                            break;

                        default:
                            val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                            break;
                    }
                    break;

                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                            val = op0v;
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            // Constants keep their low 32 bits; a range with a negative bound or
                            // one above 0xFFFFFFFF becomes the full 32-bit unsigned range.
                            val = integralToU4(op0v);
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                            val = floatToU4(op0v);
                            break;

                        case 14:
                        case 21:
                            val = objectToU4(op0v);
                            break;

                        default:
                            val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                            break;
                    }
                    break;
                
                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                            val = op0v;
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            // Constants wrap through an int cast; a range that does not fit a
                            // signed 32-bit int becomes the full int range.
                            val = integralToI4(op0v);
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                            val = floatToI4(op0v);
                            break;

                        case 14:
                        case 21:
                            val = objectToI4(op0v);
                            break;

                        default:
                            val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                            break;
                    }
                    break;

                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                    switch (op0v.ValueType)
                    {
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
					        val = op0v;
					        break;
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                            // For a U8 target, bounds and bit masks pass through unchanged, with
                            // no range check.
                            val = integralToU8(op0v);
                            break;
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
					        val = floatToU8(op0v);
					        break;
				        case 14:
				        case 21:
					        val = objectToU8(op0v);
					        break;
				        default:
					        val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
					        break;
                    }
                    break;

                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
				    switch (op0v.ValueType) 
                    {
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
					        val = op0v;
					        break;
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
					        val = integralToI8(op0v);
					        break;
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
				        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
					        val = floatToI8(op0v);
					        break;
				        case 14:
				        case 21:
					        val = objectToI8(op0v);
					        break;
				        default:
					        val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
					        break;
                    }
                    break;

                // FLOAT target: only value type 21 goes through objectToFloat; value type 14,
                // accepted by the integral targets, falls to default here and yields BadDomain.
                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            val = integralToFloat(op0v);
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                            val = op0v;
                            break;

                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                            // Narrowing from double rounds each bound to the nearest float.
                            val = doubleToFloat(op0v);
                            break;

                        case 21:
                            val = objectToFloat(op0v);
                            break;

                        default:
                            val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                            break;
                    }
                    break;

                // DOUBLE target, same shape as FLOAT: float sources are widened by floatToDouble
                // and value type 14 again falls to BadDomain.
                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            val = integralToDouble(op0v);
                            break;
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.DOUBLE:
                            val = op0v;
                            break;
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.FLOAT:
                            val = floatToDouble(op0v);
                            break;
                        case 21:
                            val = objectToDouble(op0v);
                            break;
                        default:
                            val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                            break;
                    }
                    break;
                // BOOLEAN target: integral sources become true or false by comparing a constant
                // with zero, value type 21 reads a nullable boolean payload, and types 14, 15 and
                // 16 take their truth from nullness. Unlisted sources, FLOAT and DOUBLE among
                // them, get the default boolean domain rather than BadDomain.
                case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.BOOLEAN:
                    switch (op0v.ValueType)
                    {
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.BOOLEAN:
                            val = op0v;
                            break;
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U2:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U4:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.U8:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.I1:
                        case com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable.CHAR:
                            val = integralToBoolean(op0v);
                            break;
                        case 21:
                            val = objectToBoolean(op0v);
                            break;
                        case 14:
                        case 15:
                        case 16:
                            val = pointerToBoolean(op0v);
                            break;

                        default:
                            // Unlike every numeric target, an unmatched source here yields a
                            // general boolean domain, not BadDomain.
                            val = com.elrevia.sapient.internals.dataflow.values.BooleanDomain.getDefault();
                            break;

                    }
                    break;
                // Back-end type 20 passes through only an operand of value type 14; every other
                // operand yields an empty PointerDomain built for the target type.
                case 20:
                    if (op0v.ValueType == 14)
                    {
                        val = op0v;
                    }
                    else
                    {
                        val = PointerDomain.getEmpty(TypeReference);
                    }
                    break;

                // Back-end type 21 selects by the runtime class of the operand domain, not its
                // value type. Each helper returns null when the target's template argument has no
                // matching converter; an object constant holding null becomes a NullableConstant
                // holding null, while a non-null object constant leaves val null.
                case 21:
                    AptType toType = TypeReference;
                    if (op0v is IntegralDomain)
                    {
                        val = integralToNullable((IntegralDomain)op0v, toType);
                    }
                    else if (op0v is AptFloatingPointDomain)
                    {
                        val = floatToNullable((AptFloatingPointDomain)op0v, toType);
                    }
                    else if (op0v is AptBooleanDomain)
                    {
                        val = booleanToNullable((AptBooleanDomain)op0v, toType);
                    }
                    else if (op0v is AptNullableDomain)
                    {
                        val = nullableToNullable(op0v, toType);
                    }
                    else if (op0v is AptObjectConstant) {
                        if (((AptObjectConstant)op0v).Value == null) {
                            val = new NullableConstant(toType, null);
                        }
                    }
                
                    // Anything that produced nothing falls back to the default nullable domain for
                    // the target type, so setResultValue never receives null from this branch.
                    if (val == null) {
                        val = NullableDomain.getDefault(toType);
                    }
                    break;
                // Back-end type 14: an object operand is retyped to the target, and an integral
                // operand is wrapped as an object value.
                case 14:
                    if (op0v is AptObjectDomain) {
                        AptObjectDomain operand = (AptObjectDomain)op0v;
                        AptType opType = operand.frontEndType();
                        AptType type = TypeReference;
                        // Without a front-end type on the operand there is nothing to compare with
                        // the target, so the default object domain of the target is used.
                        if (opType == null) {
                            val = ObjectDomain.getDefault(type);
                        }
                        else {
                            // Keeps the more specific type: when the operand's type derives from
                            // the target, for instance a derived class cast to its base, the
                            // operand's type becomes the third build argument; otherwise the
                            // target type does.
                            AptType toType1 = opType.isDerivedFrom(type) ? opType : type;
                            if (op0v is AptObjectConstant)
                            {
                                // A constant keeps its payload object and is rebuilt with the
                                // target type.
                                val = new ObjectConstant(type, ((AptObjectConstant)op0v).Value);
                            }
                            else
                            {
                                // The non-constant result carries the operand's mask; on both
                                // paths the operand's symbolic value is then copied onto the new
                                // domain.
                                val = ObjectDomain.build(operand.getMask(), type, toType1);
                            }
                        }
                        ((ObjectDomain)val).setSymbolicValue(operand.getSymbolicValue());
                    }
                    else if (op0v is AptIntegralDomain) {
                        // An integral operand cast to this object kind; its symbolic value is also
                        // copied onto the result below.
                        AptIntegralDomain integralDomain = (AptIntegralDomain)op0v;
                        AptType castType = TypeReference;
                        AptType fromType = integralDomain.frontEndType();
                        if (fromType == null) {
                            val = ObjectDomain.getDefault(castType);
                        } else {
                            if (integralDomain.Constant) {
                                // A constant zero cast to a pointer target becomes a constant with
                                // a null value. Any other constant is stored whole as the payload
                                // of an ObjectConstant, which objectAsIntegral later recovers when
                                // the value is cast back to a number.
                                if (integralDomain.LowValue == 0L && castType.Pointer) {
                                    val = new ObjectConstant(castType, null);
                                }
                                else {
                                    val = new ObjectConstant(castType, integralDomain);
                                }
                            }
                            else {
                                // A non-constant integral is built with a fixed first argument of
                                // 10 and the operand's front-end type as the contained type.
                                val = ObjectDomain.build(10, castType, fromType);
                            }
                        }
                        ((ObjectDomain)val).setSymbolicValue(integralDomain.getSymbolicValue());
                    }
                    // Operands that are neither object nor integral domains get the default object
                    // domain of the target.
                    if (val == null) {
                        val = ObjectDomain.getDefault(TypeReference);
                    }
                    break;
                // Back-end type 16 follows the same retyping as back-end type 14, but a constant's
                // payload is cast to String, so it must be a string or null or the cast throws
                // InvalidCastException.
                case 16:
                    if (op0v is AptObjectDomain) {
                        AptObjectDomain operand = (AptObjectDomain)op0v;
                        AptType opType = operand.frontEndType();
                        AptType type = TypeReference;
                        // A null front-end type is folded into the condition here: toType1 becomes
                        // the target type instead of taking the default-domain path used for
                        // back-end type 14.
                        AptType toType1 = opType != null && opType.isDerivedFrom(type) ? opType : type;
                        if (op0v is AptObjectConstant) {
                            val = new StringConstant(type, (String)((AptObjectConstant)op0v).Value);
                        }
                        else {
                            val = ObjectDomain.build(operand.getMask(), type, toType1);
                        }
                        ((ObjectDomain)val).setSymbolicValue(operand.getSymbolicValue());
                    }
                    else {
                        // Non-object operands get the default string domain of the target.
                        val = StringDomain.getDefault(TypeReference);
                    }
                    break;
                // Back-end type 15 tests the concrete ObjectDomain class; its result also carries
                // an array length domain, the operand's own when present, else the default domain
                // for an array index.
                case 15:
                    if (op0v is ObjectDomain) {
                        ObjectDomain operand = (ObjectDomain)op0v;
                        AptType opType = operand.frontEndType();
                        AptType type = TypeReference;
                        AptType toType1 = opType != null && opType.isDerivedFrom(type) ? opType : type;
                        val = ObjectDomain.build( operand.getMask(), type, toType1, 
                            operand.arrayLengthDomain() == null ? IntegralDomain.defaultDomainForArrayIndex() : operand.arrayLengthDomain());
                        ((ObjectDomain)val).setSymbolicValue(operand.getSymbolicValue());
                    }
                    else if (op0v is AptObjectConstant && ((AptObjectConstant)op0v).Value == null) {
                        // Constant 'nil' cast as a pointer type
                        val = new ObjectConstant(TypeReference, null);
                    }
                    else {
                        // Any other operand, including a non-null constant that did not match the
                        // first test, gets the default object domain of the target.
                        val = ObjectDomain.getDefault(TypeReference);
                    }
                    break;
                default:
                    // Back-end types with no branch get BadDomain.
                    val = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                    break;
            } // switch (backEndType())
            // Single store point for the forward result; every branch above leaves val non-null by
            // here.
            setResultValue(val);
        }

        /// <summary>
        /// No range check: the 64-bit bounds and both bit masks are copied as they are, and a
        /// constant keeps its long bit pattern, so -1 becomes a U8 constant whose 64 bits are all
        /// ones.
        /// </summary>
        private static AptValueDomain integralToU8(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new U8Constant(aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);
                val = IntegralDomain.build(ValueTable.U8, op0c.LowValue, op0c.HighValue, op0c.ZeroBitMask, op0c.OnesBitMask, 2);
            }
            return val;
        }

        /// <summary>
        /// C# casts double to long by truncating toward zero, so 3.9 becomes 3 and -2.7 becomes -2;
        /// the range path passes the truncated bounds unchecked, with both bit masks set to 0L.
        /// </summary>
        private static AptValueDomain floatToU8(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new U8Constant((long)aDouble);
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);
                val = IntegralDomain.build(ValueTable.U8, (long)op0c.LowValue, (long)op0c.HighValue, 0L, 0L, 2);
            }
            return val;
        }

        /// <summary>
        /// Unwraps a nullable's integral payload first and, failing that, an integral stored inside
        /// an ObjectConstant; with neither, the result is BadDomain. Every objectToX helper for an
        /// integral or char target follows this same order.
        /// </summary>
        private static AptValueDomain objectToU8(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToU8(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToU8(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// Like integralToU8 but tagged I8: bounds and masks are copied unchanged, and a constant
        /// keeps its value.
        /// </summary>
        private static AptValueDomain integralToI8(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new I8Constant(aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);
                val = IntegralDomain.build(ValueTable.I8, op0c.LowValue, op0c.HighValue, op0c.ZeroBitMask, op0c.OnesBitMask, 2);
            }
            return val;
        }

        /// <summary>
        /// Truncates toward zero as floatToU8 does, so a range [-1.5, 2.5] becomes [-1, 2] with
        /// zero bit masks.
        /// </summary>
        private static AptValueDomain floatToI8(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new I8Constant((long)aDouble);
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);
                val = IntegralDomain.build(ValueTable.I8, (long)op0c.LowValue, (long)op0c.HighValue, 0L, 0L, 2);
            }
            return val;
        }

        /// <summary>
        /// Same unwrapping order as objectToU8, ending in integralToI8.
        /// </summary>
        private static AptValueDomain objectToI8(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToI8(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToI8(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// A constant is cast to int, keeping only its low 32 bits: 0x100000005 becomes 5, and
        /// 4294967295 is passed on as int -1. A range survives only if both bounds lie in
        /// 0..0xFFFFFFFF; otherwise the full 32-bit unsigned range replaces it, so [-1, 10] becomes
        /// [0, 4294967295] while [3, 10] stays.
        /// </summary>
        private static AptValueDomain integralToU4(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new U4Constant((int)aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);

                long minVal = op0c.LowValue;
                long maxVal = op0c.HighValue;
                if (minVal < 0L || minVal > 0xFFFFFFFFL || maxVal < 0L || maxVal > 0xFFFFFFFFL) {
                    minVal = 0L;
                    maxVal = 0xFFFFFFFFL;
                }
                // ANDing with -1L leaves all 64 bits of each mask unchanged, so the operand's bit
                // masks carry over as they are.
                val = IntegralDomain.build(ValueTable.U4, minVal, maxVal, op0c.ZeroBitMask & -1L, op0c.OnesBitMask & -1L, 2);
            }
            return val;
        }

        /// <summary>
        /// Bounds are truncated to long before the range test, so [0.2, 9.8] becomes [0, 9], while
        /// [-1.5, 9.8] truncates to [-1, 9], fails the test and becomes the full 0..0xFFFFFFFF
        /// range.
        /// </summary>
        private static AptValueDomain floatToU4(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new U4Constant((int)aDouble);
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);
                long minVal = (long)op0c.LowValue;
                long maxVal = (long)op0c.HighValue;
                if (minVal < 0L || minVal > 0xFFFFFFFFL || maxVal < 0L || maxVal > 0xFFFFFFFFL) {
                    minVal = 0L;
                    maxVal = 0xFFFFFFFFL;
                }
                val = IntegralDomain.build(ValueTable.U4, minVal, maxVal, 0L, 0L, 2);
            }
            return val;
        }

        /// <summary>
        /// Same unwrapping order as objectToU8, ending in integralToU4.
        /// </summary>
        private static AptValueDomain objectToU4(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToU4(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToU4(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// The int cast wraps a constant, so 2147483648 becomes -2147483648. A range survives only
        /// when both bounds fit a signed 32-bit int; [0, 3000000000] is replaced by the full int
        /// range.
        /// </summary>
        private static AptValueDomain integralToI4(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new I4Constant((int)aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);

                long minVal = op0c.LowValue;
                long maxVal = op0c.HighValue;
                if (minVal < -2147483648L || minVal > 2147483647L || maxVal < -2147483648L || maxVal > 2147483647L) {
                    minVal = -2147483648L;
                    maxVal = 2147483647L;
                }

                val = IntegralDomain.build(ValueTable.I4, minVal, maxVal, op0c.ZeroBitMask & -1L, op0c.OnesBitMask & -1L, 2);
            }
            return val;
        }

        /// <summary>
        /// A constant is cast straight from double to int; a range is truncated to long first and
        /// widened to the full int range if either bound falls outside.
        /// </summary>
        private static AptValueDomain floatToI4(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new I4Constant((int)aDouble);
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);
                long minVal = (long)op0c.LowValue;
                long maxVal = (long)op0c.HighValue;
                if (minVal < -2147483648L || minVal > 2147483647L || maxVal < -2147483648L || maxVal > 2147483647L) {
                    minVal = -2147483648L;
                    maxVal = 2147483647L;
                }
                val = IntegralDomain.build(ValueTable.I4, minVal, maxVal, 0L, 0L, 2);
            }
            return val;
        }

        /// <summary>
        /// Same unwrapping order as objectToU8, ending in integralToI4.
        /// </summary>
        private static AptValueDomain objectToI4(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToI4(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToI4(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// The constant is cast to int and masked to 16 bits, so 65537 becomes 1 and -1 becomes
        /// 65535. A range outside 0..0xFFFF is widened to that range, and both bit masks are cut to
        /// their low 16 bits.
        /// </summary>
        private static AptValueDomain integralToU2(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new U2Constant((int)aLong & 0xFFFF);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);

                long minVal = op0c.LowValue;
                long maxVal = op0c.HighValue;
                if (minVal < 0L || minVal > 0xFFFFL || maxVal < 0L || maxVal > 0xFFFFL) {
                    minVal = 0L;
                    maxVal = 0xFFFFL;
                }
                val = IntegralDomain.build(ValueTable.U2, minVal, maxVal, op0c.ZeroBitMask & 0xFFFFL, op0c.OnesBitMask & 0xFFFFL, 2);

            }
            return val;
        }

        /// <summary>
        /// A constant is truncated to int before masking, so 70000.7 becomes 70000 and then 4464; a
        /// range is truncated and widened to 0..0xFFFF if either bound falls outside.
        /// </summary>
        private static AptValueDomain floatToU2(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new U2Constant((int)aDouble & 0xFFFF);
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);

                long minVal = (long)op0c.LowValue;
                long maxVal = (long)op0c.HighValue;
                if (minVal < 0L || minVal > 0xFFFFL || maxVal < 0L || maxVal > 0xFFFFL) {
                    minVal = 0L;
                    maxVal = 0xFFFFL;
                }
                val = IntegralDomain.build(ValueTable.U2, minVal, maxVal, 0L, 0L, 2);
            }
            return val;
        }

        /// <summary>
        /// Same unwrapping order as objectToU8, ending in integralToU2.
        /// </summary>
        private static AptValueDomain objectToU2(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToU2(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToU2(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// The short cast wraps a constant, so 40000 becomes -25536. A range outside -32768..32767
        /// is widened to that range, and both masks keep only their low 16 bits.
        /// </summary>
        private static AptValueDomain integralToI2(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new I2Constant((short)aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);

                long minVal = op0c.LowValue;
                long maxVal = op0c.HighValue;
                if (minVal < -32768L || minVal > 32767L || maxVal < -32768L || maxVal > 32767L) {
                    minVal = -32768L;
                    maxVal = 32767L;
                }

                val = IntegralDomain.build(ValueTable.I2, minVal, maxVal, op0c.ZeroBitMask & 0xFFFFL, op0c.OnesBitMask & 0xFFFFL, 2);
            }
            return val;
        }

        /// <summary>
        /// A constant is cast straight from double to short; a range is truncated and widened to
        /// -32768..32767 if either bound falls outside, with zero bit masks.
        /// </summary>
        private static AptValueDomain floatToI2(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new I2Constant((short)aDouble);
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);

                long minVal = (long)op0c.LowValue;
                long maxVal = (long)op0c.HighValue;
                if (minVal < -32768L || minVal > 32767L || maxVal < -32768L || maxVal > 32767L) {
                    minVal = -32768L;
                    maxVal = 32767L;
                }


                val = IntegralDomain.build(ValueTable.I2, minVal, maxVal, 0L, 0L, 2);
            }
            return val;
        }

        /// <summary>
        /// Same unwrapping order as objectToU8, ending in integralToI2.
        /// </summary>
        private static AptValueDomain objectToI2(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToI2(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToI2(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// The char cast keeps the low 16 bits of a constant, so 65601 becomes 65 ('A'). Ranges use
        /// the same 0..0xFFFF bounds and 16-bit masks as U2 but are tagged CHAR.
        /// </summary>
        private static AptValueDomain integralToChar(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new CharConstant((char)aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);
                long minVal = op0c.LowValue;
                long maxVal = op0c.HighValue;
                if (minVal < 0L || minVal > 0xFFFFL || maxVal < 0L || maxVal > 0xFFFFL) {
                    minVal = 0L;
                    maxVal = 0xFFFFL;
                }
                val = IntegralDomain.build(ValueTable.CHAR, minVal, maxVal, op0c.ZeroBitMask & 0xFFFFL, op0c.OnesBitMask & 0xFFFFL, 2);
            }
            return val;
        }

        /// <summary>
        /// The constant passes through ushort before char, so 65.9 becomes 65; ranges are truncated
        /// and widened to 0..0xFFFF as in floatToU2.
        /// </summary>
        private static AptValueDomain floatToChar(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new CharConstant((char)(ushort)aDouble);
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);

                long minVal = (long)op0c.LowValue;
                long maxVal = (long)op0c.HighValue;
                if (minVal < 0L || minVal > 0xFFFFL || maxVal < 0L || maxVal > 0xFFFFL) {
                    minVal = 0L;
                    maxVal = 0xFFFFL;
                }
                val = IntegralDomain.build(ValueTable.CHAR, minVal, maxVal, 0L, 0L, 2);
            }
            return val;
        }

        /// <summary>
        /// Same unwrapping order as objectToU8, ending in integralToChar.
        /// </summary>
        private static AptValueDomain objectToChar(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToChar(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToChar(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// The constant is masked to 8 bits before the short cast, so 300 becomes 44 and -1 becomes
        /// 255. A range outside 0..0xFF is widened to 0..255, and both masks keep their low 8 bits.
        /// </summary>
        private static AptValueDomain integralToU1(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new U1Constant((short)(aLong & 0xFF));
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);

                long minVal = op0c.LowValue;
                long maxVal = op0c.HighValue;
                if (minVal < 0L || minVal > 0xFFL || maxVal < 0L || maxVal > 0xFFL) {
                    minVal = 0L;
                    maxVal = 0xFFL;
                }
                val = IntegralDomain.build(ValueTable.U1, minVal, maxVal, op0c.ZeroBitMask & 0xFFL, op0c.OnesBitMask & 0xFFL, 2);
            }
            return val;
        }

        /// <summary>
        /// A constant is truncated to long and masked to 8 bits, so 257.5 becomes 257 and then 1; a
        /// range is truncated and widened to 0..255 if either bound falls outside.
        /// </summary>
        private static AptValueDomain floatToU1(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new U1Constant((short)((long)aDouble & 0xFF));
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);
                long minVal = (long)op0c.LowValue;
                long maxVal = (long)op0c.HighValue;
                if (minVal < 0L || minVal > 0xFFL || maxVal < 0L || maxVal > 0xFFL) {
                    minVal = 0L;
                    maxVal = 0xFFL;
                }
                val = IntegralDomain.build(ValueTable.U1, minVal, maxVal, 0L, 0L, 2);
            }
            return val;
        }

        /// <summary>
        /// Same unwrapping order as objectToU8, ending in integralToU1.
        /// </summary>
        private static AptValueDomain objectToU1(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToU1(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToU1(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// The sbyte cast wraps a constant, so 200 becomes -56 and 128 becomes -128; a range
        /// outside -128..127 is widened to that range, with 8-bit masks.
        /// </summary>
        private static AptValueDomain integralToI1(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new I1Constant((sbyte)aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);

                long minVal = op0c.LowValue;
                long maxVal = op0c.HighValue;
                if (minVal < -128L || minVal > 127L || maxVal < -128L || maxVal > 127L) {
                    minVal = -128L;
                    maxVal = 127L;
                }

                val = IntegralDomain.build(ValueTable.I1, minVal, maxVal, op0c.ZeroBitMask & 0xFFL, op0c.OnesBitMask & 0xFFL, 2);
            }
            return val;
        }
        /// <summary>
        /// A constant is cast straight from double to sbyte; the range is truncated to long and
        /// widened to -128..127 if either bound falls outside.
        /// </summary>
        private static AptValueDomain floatToI1(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new I1Constant((sbyte)aDouble);
            }
            else {
                FloatingPointDomain op0c = ((FloatingPointDomain)op0);
                long minVal = (long)op0c.LowValue;
                long maxVal = (long)op0c.HighValue;
                if (minVal < -128L || minVal > 127L || maxVal < -128L || maxVal > 127L) {
                    minVal = -128L;
                    maxVal = 127L;
                }
                val = IntegralDomain.build(ValueTable.I1, minVal, maxVal, 0L, 0L, 2);
            }
            return val;
        }


        /// <summary>
        /// Same unwrapping order as objectToU8, ending in integralToI1.
        /// </summary>
        private static AptValueDomain objectToI1(AptValueDomain op0) {
            AptIntegralDomain integralDomain = nullableAsIntegral(op0);
            if (integralDomain != null) {
                return integralToI1(integralDomain);
            }
            else {
                integralDomain = objectAsIntegral(op0);
                if (integralDomain != null) {
                    return integralToI1(integralDomain);
                }
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// The constant's value is already read as a double, so it carries over. The range path
        /// casts op0 to FloatDomain, so a non-constant operand must be of that class; callers reach
        /// it for a FLOAT value type, a FloatDomain, or an operand that is not a DoubleDomain.
        /// </summary>
        private static AptValueDomain floatToDouble(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new DoubleConstant(aDouble);
            }
            else {
                FloatDomain op0c = ((FloatDomain)op0);
                val = DoubleDomain.build(op0c.LowValue, op0c.HighValue);
            }
            return val;
        }

        /// <summary>
        /// Neither path checks the range: the integral low value, or both bounds, go straight into
        /// the double constant or domain.
        /// </summary>
        private static AptValueDomain integralToDouble(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new DoubleConstant(aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);
                val = DoubleDomain.build(op0c.LowValue, op0c.HighValue);
            }
            return val;
        }

        /// <summary>
        /// Only nullable payloads are looked at: a float payload is widened, a double payload
        /// returned unchanged, and any other floating class falls through to the integral test.
        /// Unlike the integral targets, an ObjectConstant wrapping an integral is not unwrapped, so
        /// it yields BadDomain.
        /// </summary>
        private static AptValueDomain objectToDouble(AptValueDomain op0) {
            AptValueDomain operand = nullableAsFloatingPoint(op0);
            if (operand != null) {
                if (operand is FloatDomain) {
                    return floatToDouble(operand);
                }
                else if (operand is DoubleDomain) {
                    return operand;
                }
            }
            operand = nullableAsIntegral(op0);
            if (operand != null) {
                return integralToDouble(operand);
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// The float cast rounds to the nearest float, so 0.1 becomes about 0.100000001490116 and
        /// magnitudes beyond the float range become infinity; range bounds are cast the same way.
        /// </summary>
        private static AptValueDomain doubleToFloat(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                double aDouble = ((AptFloatingPointDomain)op0).LowValue;
                val = new FloatConstant((float)aDouble);
            }
            else {
                DoubleDomain op0c = ((DoubleDomain)op0);
                val = FloatDomain.build((float)op0c.LowValue, (float)op0c.HighValue);
            }
            return val;
        }

        /// <summary>
        /// Range bounds are cast to float, which holds integers exactly only up to 2^24, so a bound
        /// of 16777217 becomes 16777216.
        /// </summary>
        private static AptValueDomain integralToFloat(AptValueDomain op0) {
            AptValueDomain val;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                val = new FloatConstant(aLong);
            }
            else {
                IntegralDomain op0c = ((IntegralDomain)op0);
                val = FloatDomain.build((float)op0c.LowValue, (float)op0c.HighValue);
            }
            return val;
        }

        /// <summary>
        /// Mirror of objectToDouble: a float payload is returned unchanged, a double payload
        /// narrowed, then an integral payload converted; anything else is BadDomain.
        /// </summary>
        private static AptValueDomain objectToFloat(AptValueDomain op0) {
            AptValueDomain operand = nullableAsFloatingPoint(op0);
            if (operand != null) {
                if (operand is FloatDomain) {
                    return operand;
                }
                else if (operand is DoubleDomain) {
                    return doubleToFloat(operand);
                }
            }
            operand = nullableAsIntegral(op0);
            if (operand != null) {
                return integralToFloat(operand);
            }
            return BadDomain.getInstance();
        }

        /// <summary>
        /// An operand that is already a BooleanDomain is returned as it is. A constant maps to
        /// false only when it is exactly 0, so 5 and -1 both give true; any non-constant range
        /// gives the default boolean domain, even one that excludes 0.
        /// </summary>
        private static AptValueDomain integralToBoolean(AptValueDomain op0) {
            if (op0 is BooleanDomain)
                return op0;
            if (op0.Constant) {
                long aLong = ((AptIntegralDomain)op0).LowValue;
                if (aLong == 0L) {
                    return BooleanConstant.forFalse();
                }
                else {
                    return BooleanConstant.forTrue();
                }
            }
            return BooleanDomain.getDefault();
        }

        /// <summary>
        /// Truth follows nullness: a null constant is false and any other constant true. For a
        /// non-constant domain the four nullness queries set bits 8, 4, 2 and 1 in that order, so a
        /// domain that contains null and may be null but neither contains nor may be non-null
        /// builds mask 10. Non-object domains and domains without a front-end type give the
        /// default.
        /// </summary>
        private static AptValueDomain pointerToBoolean(AptValueDomain op0) {
            if (op0 is AptObjectDomain) {
                AptObjectDomain objectDomain = (AptObjectDomain)op0;
                AptType containedType = objectDomain.frontEndType();
                if (containedType == null) {
                    return BooleanDomain.getDefault();
                }
                else if (op0 is AptObjectConstant) {
                    if (((AptObjectConstant)op0).Value == null) {
                        return BooleanConstant.forFalse();
                    }
                    else {
                        return BooleanConstant.forTrue();
                    }
                }
                else {
                    int mask = 0;
                    if (objectDomain.containsNull()) {
                        mask |= 8;
                    }
                    if (objectDomain.containsNonNull()) {
                        mask |= 4;
                    }
                    if (objectDomain.mayBeNull()) {
                        mask |= 2;
                    }
                    if (objectDomain.mayBeNonNull()) {
                        mask |= 1;
                    }
                    return BooleanDomain.build(mask);
                }
            }
            else {
                return BooleanDomain.getDefault();
            }
        }

        /// <summary>
        /// A constant payload is copied into a fresh BooleanConstant rather than shared, and a
        /// non-constant one is rebuilt from its mask. Used forward for value type 21 and by
        /// constrain on a nullable result constraint.
        /// </summary>
        private static AptValueDomain objectToBoolean(AptValueDomain op0) {
            AptBooleanDomain booleanDomain = nullableAsBoolean(op0);
            if (booleanDomain != null) {
                if (booleanDomain is BooleanConstant) {
                    return new BooleanConstant(((BooleanConstant)booleanDomain).Value);
                }
                return BooleanDomain.build(booleanDomain.getMask());
            }
            return BooleanDomain.getDefault();
        }

        /// <summary>
        /// The first template parameter of the target type, translated to a value type, selects the
        /// converter. Value type 14, BOOLEAN and any unlisted type leave val null, which callers
        /// treat as no conversion. For example a constant 300 whose template argument translates to
        /// U1 becomes U1Constant 44, then is wrapped in a NullableConstant of toType.
        /// </summary>
        private static AptValueDomain integralToNullable(AptIntegralDomain op0, AptType toType) {
            AptValueDomain val = null;
            AptType terminalArgType = (AptType)toType.getTemplateParameters()[0];
            switch (ValueTable.translateType(terminalArgType)) {
                case (ValueTable.I1):
                    val = integralToI1(op0);
                    break;
                case (ValueTable.U1):
                    val = integralToU1(op0);
                    break;
                case (ValueTable.I2):
                    val = integralToI2(op0);
                    break;
                case (ValueTable.U2):
                    val = integralToU2(op0);
                    break;
                case (ValueTable.I4):
                    val = integralToI4(op0);
                    break;
                case (ValueTable.U4):
                    val = integralToU4(op0);
                    break;
                case (ValueTable.I8):
                    val = integralToI8(op0);
                    break;
                case (ValueTable.U8):
                    val = integralToU8(op0);
                    break;
                case (ValueTable.CHAR):
                    val = integralToChar(op0);
                    break;
                case (ValueTable.DOUBLE):
                    val = integralToDouble(op0);
                    break;
                case (ValueTable.FLOAT):
                    val = integralToFloat(op0);
                    break;
                case 14:
                    break;
            }
            // The converted inner value is wrapped: a constant operand gives a NullableConstant,
            // any other an object domain built with first argument 10 around the inner value.
            if (val != null) {
                if (op0.Constant) {
                    val = new NullableConstant(toType, val);
                }
                else {
                    val = ObjectDomain.build(10, toType, val);
                }
            }

            return val;
        }

        /// <summary>
        /// Same selection as integralToNullable using the floating converters; for DOUBLE and FLOAT
        /// the operand itself is reused when it is already DoubleDomain or FloatDomain, and
        /// converted otherwise.
        /// </summary>
        private static AptValueDomain floatToNullable(AptFloatingPointDomain op0, AptType toType) {
            AptValueDomain val = null;
            AptType terminalArgType = (AptType)toType.getTemplateParameters()[0];
            switch (ValueTable.translateType(terminalArgType)) {
                case (ValueTable.I1):
                    val = floatToI1(op0);
                    break;
                case (ValueTable.U1):
                    val = floatToU1(op0);
                    break;
                case (ValueTable.I2):
                    val = floatToI2(op0);
                    break;
                case (ValueTable.U2):
                    val = floatToU2(op0);
                    break;
                case (ValueTable.I4):
                    val = floatToI4(op0);
                    break;
                case (ValueTable.U4):
                    val = floatToU4(op0);
                    break;
                case (ValueTable.I8):
                    val = floatToI8(op0);
                    break;
                case (ValueTable.U8):
                    val = floatToU8(op0);
                    break;
                case (ValueTable.CHAR):
                    val = floatToChar(op0);
                    break;
                case (ValueTable.DOUBLE):
                    if (op0 is DoubleDomain) {
                        val = op0;
                    }
                    else {
                        val = floatToDouble(op0);
                    }
                    break;
                case (ValueTable.FLOAT):
                    if (op0 is FloatDomain) {
                        val = op0;
                    }
                    else {
                        val = doubleToFloat(op0);
                    }
                    break;
                case 14:
                    break;
            }
            if (val != null) {
                if (op0.Constant) {
                    val = new NullableConstant(toType, val);
                }
                else {
                    val = ObjectDomain.build(10, toType, val);
                }
            }
            return val;
        }

        /// <summary>
        /// Only a BOOLEAN template argument produces a value: a constant operand is reused and a
        /// non-constant one rebuilt from its mask before wrapping. Any other argument returns null.
        /// </summary>
        private static AptValueDomain booleanToNullable(AptBooleanDomain op0, AptType toType) {
            AptValueDomain val = null;
            AptType terminalArgType = (AptType)toType.getTemplateParameters()[0];
            switch (ValueTable.translateType(terminalArgType)) {
                case ValueTable.BOOLEAN:
                    if (op0.Constant) {
                        val = op0;
                    }
                    else {
                        val = BooleanDomain.build(op0.getMask());
                    }
                    break;
                case 14:
                    break;
            }
            if (val != null) {
                if (op0.Constant) {
                    val = new NullableConstant(toType, val);
                }
                else {
                    val = ObjectDomain.build(10, toType, val);
                }
            }
            return val;
        }

        /// <summary>
        /// Tries the operand's payload as integral, then floating point, then boolean, stopping at
        /// the first helper that returns non-null; that helper picks the target by toType's
        /// template argument. A null return reaches propagateValues, which substitutes the default
        /// nullable domain.
        /// </summary>
        private static AptValueDomain nullableToNullable(AptValueDomain op0, AptType toType) {
            AptValueDomain val = null;
            // Check if the incoming value is an integer.
            // If so, map it to a nullable of the proper type and return
            AptIntegralDomain incomingPrimitive = nullableAsIntegral(op0);
            if (incomingPrimitive != null) {
                val = integralToNullable(incomingPrimitive, toType);
            }
            if (val == null) {
                // Check if the incoming value is a float
                // If so, map it to a nullable of the proper type and return
                AptFloatingPointDomain floatPrimitive = nullableAsFloatingPoint(op0);
                if (floatPrimitive != null) {
                    val = floatToNullable(floatPrimitive, toType);
                }
            }
            if (val == null) {
                // Check if the incoming value is a boolean
                // If so, map it to a nullable of the proper type and return
                AptBooleanDomain booleanPrimitive = nullableAsBoolean(op0);
                if (booleanPrimitive != null) {
                    val = booleanToNullable(booleanPrimitive, toType);
                }
            }
            // When both the result and the operand are NullableDomain instances, the operand's
            // mask is copied onto the result, replacing the one the helper set.
            if (val is NullableDomain && op0 is NullableDomain) {
                ((NullableDomain)val).setMask(((NullableDomain)op0).getMask());
            }

            return val;
        }

        /// <summary>
        /// Null for anything that is not a nullable domain; otherwise the nullable's own integral
        /// view, which may itself be null. Callers read null as a cue to try the next kind.
        /// </summary>
        private static AptIntegralDomain nullableAsIntegral(AptValueDomain op0) {
            if (op0 is AptNullableDomain) {
                return ((AptNullableDomain)op0).nullableAsIntegral();
            }
            return null;
        }


        /// <summary>
        /// Recovers the integral domain stored as the payload of an ObjectConstant, as built when
        /// propagateValues casts an integral constant to back-end type 14; any other payload yields
        /// null.
        /// </summary>
        private static AptIntegralDomain objectAsIntegral(AptValueDomain op0) {
            if (op0 is ObjectConstant) {
                object payload = ((ObjectConstant)op0).Value;
                if (payload is AptIntegralDomain) {
                    return (AptIntegralDomain)payload;
                }
            }
            return null;
        }

        /// <summary>
        /// Null for non-nullable domains; otherwise the nullable's floating view, which may be
        /// null.
        /// </summary>
        private static AptFloatingPointDomain nullableAsFloatingPoint(AptValueDomain op0) {
            if (op0 is AptNullableDomain) {
                return ((AptNullableDomain)op0).nullableAsFloatingPoint();
            }
            return null;
        }

        /// <summary>
        /// Null for non-nullable domains; otherwise the nullable's boolean view, which may be null.
        /// </summary>
        private static AptBooleanDomain nullableAsBoolean(AptValueDomain op0) {
            if (op0 is AptNullableDomain) {
                return ((AptNullableDomain)op0).nullableAsBoolean();
            }
            return null;
        }

        /// <summary>
        /// Backward step: val is a constraint on the cast's result, and the method derives the
        /// matching constraint on operand 0. Nothing happens unless goodResult() holds and the
        /// operand is an IVar, since constrainOperand takes the operand as an IVar.
        /// </summary>
        public override void constrain(AptValueDomain val, ConstraintCollection coll)
        {
            if (!goodResult())
                return;
        
            IVal op0 = operand(0);
            if (op0 is IVar) {
                AptValueDomain newConstraint = null;
                AptValueDomain op0v = operandValue(0);
                // An integral operand takes the constraint, or a nullable constraint's inner
                // domain, converted back into its own type. Example: operand I4 and constraint [0,
                // 10] go through integralToI4, the range fits, and I4 [0, 10] is passed on.
                if (op0v is AptIntegralDomain) {
                    //casting from an integral type
                    if (val is AptIntegralDomain || val is AptFloatingPointDomain) {
                        newConstraint = toIntegralConstraint(op0v, val);
                    } else if (val is AptNullableDomain) {
                        AptNullableDomain nullableDomain = (AptNullableDomain)val;
                        AptValueDomain nullableValDomain = nullableDomain.ValDomain;
                        if (nullableValDomain is AptIntegralDomain || nullableValDomain is AptFloatingPointDomain) {
                            newConstraint = toIntegralConstraint(op0v, nullableValDomain);
                        }
                    }
                } else if (op0v is AptFloatingPointDomain) {
                    //casting from a floating point
                    if (val is AptFloatingPointDomain || val is AptIntegralDomain) {
                        // A floating operand takes the constraint, or a nullable constraint's
                        // inner domain, converted to its own floating type.
                        newConstraint = toFloatingPointConstraint(op0v, val);
                    } else if (val is AptNullableDomain) {
                        AptNullableDomain nullableDomain = (AptNullableDomain)val;
                        AptValueDomain nullableValDomain = nullableDomain.ValDomain;
                        if (nullableValDomain is AptFloatingPointDomain || nullableValDomain is AptIntegralDomain) {
                            newConstraint = toFloatingPointConstraint(op0v, nullableValDomain);
                        }
                    }
                } else if (op0v is AptBooleanDomain) {
                    // A boolean operand reacts only to a nullable constraint whose inner domain is
                    // boolean, unwrapped through objectToBoolean.
                    if (val is AptNullableDomain) {
                        AptNullableDomain nullableDomain = (AptNullableDomain)val;
                        if (nullableDomain.ValDomain is AptBooleanDomain) {
                            newConstraint = objectToBoolean(nullableDomain);
                        }
                    }
                } else if (op0v is AptNullableDomain) {
                    // A nullable operand gets a plain numeric or boolean constraint wrapped as a
                    // nullable of its compile-time type; when the helper returns null, nothing is
                    // applied.
                    AptNullableDomain op0Null = (AptNullableDomain)op0v;
                    if (val is AptIntegralDomain){
                        newConstraint = integralToNullable((AptIntegralDomain)val, op0Null.CompileTimeType);
                    } else if (val is AptFloatingPointDomain){
                        newConstraint = floatToNullable((AptFloatingPointDomain)val, op0Null.CompileTimeType);
                    } else if (val is AptBooleanDomain){
                        newConstraint = booleanToNullable((AptBooleanDomain)val, op0Null.CompileTimeType);
                    }
                } else if (op0v is AptObjectDomain) {
                    AptObjectDomain op0Obj = (AptObjectDomain)op0v;
                    AptType opType = op0Obj.CompileTimeType;
                    // For a pointer operand with a boolean constraint, contains-false and
                    // contains-true set bits 1 and 2, may-be-false and may-be-true set 4 and 8,
                    // and the mask builds an object domain of the operand's own type.
                    if (opType != null && opType.Pointer) {
                        if (val is AptBooleanDomain) {
                            AptBooleanDomain bdom = (AptBooleanDomain)val;
                            int mask = 0;
                            if (bdom.containsFalse()) {
                                mask |= 1;
                            }
                            if (bdom.containsTrue()) {
                                mask |= 2;
                            }
                            if (bdom.mayBeFalse()) {
                                mask |= 4;
                            }
                            if (bdom.mayBeTrue()) {
                                mask |= 8;
                            }
                            newConstraint = ObjectDomain.build(mask, opType, opType);
                        }
                    }
                }
                // The new constraint is intersected with the operand's current domain before it is
                // recorded in coll.
                if (newConstraint != null) {
                    AptValueDomain newVal = newConstraint.intersect(op0v);
                    ExprTuple.constrainOperand((IVar)op0, newVal, coll);
                }
            }
        }

        /// <summary>
        /// Maps a result constraint into the operand's floating type. Float and double swap through
        /// the converters; the same floating type is rebuilt with the operand's value type and the
        /// constraint's state mask and bounds. An integral constraint becomes a double or float
        /// range, or for another value type a floating domain with state mask 0; null is returned
        /// when val is neither kind.
        /// </summary>
        private static AptValueDomain toFloatingPointConstraint(AptValueDomain op0v, AptValueDomain val) {
            AptValueDomain newVal = null;
            if (val is AptFloatingPointDomain) {
                AptFloatingPointDomain fpDom = (AptFloatingPointDomain)val;
                if (op0v.ValueType == ValueTable.DOUBLE && fpDom.ValueType == ValueTable.FLOAT) {
                    newVal = floatToDouble(fpDom);
                } else if (op0v.ValueType == ValueTable.FLOAT && fpDom.ValueType == ValueTable.DOUBLE) {
                    newVal = doubleToFloat(fpDom);
                } else {
                    newVal = FloatingPointDomain.build(
                            op0v.ValueType,
                            fpDom.StateMask,
                            fpDom.LowValue,
                            fpDom.HighValue);
                }
            } else if (val is AptIntegralDomain) {
                AptIntegralDomain intDom = (AptIntegralDomain)val;
                if (op0v.ValueType == ValueTable.DOUBLE) {
                    newVal = integralToDouble(intDom);
                } else if (op0v.ValueType == ValueTable.FLOAT) {
                    newVal = integralToFloat(intDom);
                } else {
                    newVal = FloatingPointDomain.build(
                            op0v.ValueType,
                            0,
                            intDom.LowValue,
                            intDom.HighValue);
                }
            }
            return newVal;
        }

        /// <summary>
        /// Maps the result constraint into the operand's integral type with the forward converters,
        /// so the same wrapping and widening apply: operand I1 with constraint [0, 200] goes
        /// through integralToI1 and becomes [-128, 127]. Value types without a case are rebuilt
        /// from the constraint's bounds, masks and out-of-bounds value; floating constraints use
        /// floatToX or truncated bounds with zero masks.
        /// </summary>
        private static AptValueDomain toIntegralConstraint(AptValueDomain op0v, AptValueDomain val) {
            AptValueDomain newVal = null;
            if (val is AptIntegralDomain) {
                AptIntegralDomain intDom = (AptIntegralDomain)val;
                switch (op0v.ValueType) {
                    case (ValueTable.I1):
                        newVal = integralToI1(intDom);
                        break;
                    case (ValueTable.U1):
                        newVal = integralToU1(intDom);
                        break;
                    case (ValueTable.I2):
                        newVal = integralToI2(intDom);
                        break;
                    case (ValueTable.U2):
                        newVal = integralToU2(intDom);
                        break;
                    case (ValueTable.I4):
                        newVal = integralToI4(intDom);
                        break;
                    case (ValueTable.U4):
                        newVal = integralToU4(intDom);
                        break;
                    case (ValueTable.I8):
                        newVal = integralToI8(intDom);
                        break;
                    case (ValueTable.U8):
                        newVal = integralToU8(intDom);
                        break;
                    case (ValueTable.CHAR):
                        newVal = integralToChar(intDom);
                        break;
                    default:
                        newVal = IntegralDomain.build(
                                op0v.ValueType,
                                intDom.LowValue,
                                intDom.HighValue,
                                intDom.ZeroBitMask,
                                intDom.OnesBitMask,
                                intDom.getOutOfBounds());
                        break;
                }
            } else if (val is AptFloatingPointDomain) {
                AptFloatingPointDomain floatDom = (AptFloatingPointDomain)val;
                switch (op0v.ValueType) {
                    case (ValueTable.I1):
                        newVal = floatToI1(floatDom);
                        break;
                    case (ValueTable.U1):
                        newVal = floatToU1(floatDom);
                        break;
                    case (ValueTable.I2):
                        newVal = floatToI2(floatDom);
                        break;
                    case (ValueTable.U2):
                        newVal = floatToU2(floatDom);
                        break;
                    case (ValueTable.I4):
                        newVal = floatToI4(floatDom);
                        break;
                    case (ValueTable.U4):
                        newVal = floatToU4(floatDom);
                        break;
                    case (ValueTable.I8):
                        newVal = floatToI8(floatDom);
                        break;
                    case (ValueTable.U8):
                        newVal = floatToU8(floatDom);
                        break;
                    case (ValueTable.CHAR):
                        newVal = floatToChar(floatDom);
                        break;
                    default:
                        double minArg = ((AptFloatingPointDomain)val).LowValue;
                        double maxArg = ((AptFloatingPointDomain)val).HighValue;
                        newVal = IntegralDomain.build(op0v.ValueType, (long)minArg, (long)maxArg, 0, 0, 0);
                        break;
                }
            }
            return newVal;
        }
    }
}
