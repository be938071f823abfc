/*
 * Folds small integer expression trees into long values to get the low and high bounds of range
 * types and array dimensions. A range expression supplies both ends. For a non-range C++ or C#
 * expression the low end is 0 and the high end is the expression's own value. Anything else, and
 * any evaluation that throws, falls back to the full value range of the type's kind.
 * evaluateExpression recurses through literals, variable initializers and unary and binary
 * operators, with a depth counter so a self-referencing initializer ends in an exception rather
 * than endless recursion.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.util;
using Type = com.elrevia.sapient.apt.AptType_Fields;

namespace com.elrevia.sapient.internals.apt
{
    /// <summary>
    /// Range type whose bounds are recomputed from the stored bound expression on every read of
    /// LowBound or HighBound; nothing is cached.
    /// </summary>
    public class AptRangeTypeImpl : AptTypeImpl, AptRangeType
    {
        public AptRangeTypeImpl(int kind, int primitiveLanguage, AptExpression bound) : base(kind, primitiveLanguage)
        {
            this.bound = bound;
        }

        public long LowBound => evaluateLowExpression(this.bound, this);

        public long HighBound => evaluateHighExpression(this.bound, this);

        public AptExpression BoundExpression => this.bound;

        /// <summary>
        /// Returns the low end: the range's low expression if it evaluates, 0 for a non-range C++
        /// or C# expression, and otherwise the minimum of the kind. Exceptions from evaluation are
        /// swallowed, logged only in debug mode, and lead to the kind default.
        /// </summary>
        public static long evaluateLowExpression(AptExpression expr, AptType type)
        {
            long result;
            if (expr != null)
            {
                if (expr is AptRangeExpression)
                {
                    AptRangeExpression range = (AptRangeExpression)expr;
                    try
                    {
                        return evaluateExpression(range.LowExpression);
                    }
                    catch (System.Exception e)
                    {
                        // Leaving the catch continues into the kind defaults below, so a failing
                        // range still yields a usable bound.
                        if (ErrorLog.debug) ErrorLog.log(4, e);
                    }
                }
                else if (expr.Language == AptObject_Fields.CPP_LANGUAGE || expr.Language == AptObject_Fields.CSHARP_LANGUAGE)
                {
                    // A single non-range bound in these languages is read as the upper end only,
                    // so the low end is fixed at 0 without evaluating anything.
                    return 0L;
                }
            }
            int kind = type.Kind;
            // A typeof expression takes its defaults from the type it names rather than from the
            // passed type; for example typeof of BYTE gives -128 here and 127 from the high
            // evaluator.
            if (expr != null && expr.Kind == Type.TYPEOF_EXPRESSION) kind = expr.Type.Kind;
            // Signed kinds give their minimum, while unsigned kinds, CHAR, BOOLEAN and any
            // unlisted kind give 0.
            switch (kind)
            {
                case Type.BOOLEAN:
                    result = 0L; break;
                case Type.BYTE:
                    result = -128L; break;
                case Type.UBYTE:
                    result = 0L; break;
                case Type.SHORT:
                    result = -32768L; break;
                case Type.USHORT:
                case Type.CHAR:
                    result = 0L; break;
                case Type.INT:
                    result = int.MinValue; break;
                case Type.UINT:
                    result = 0L; break;
                case Type.LONG:
                    result = long.MinValue; break;
                case Type.ULONG:
                    result = 0L; break;
                default:
                    result = 0L; break;
            }
            return result;
        }

        /// <summary>
        /// Mirrors evaluateLowExpression for the upper end, except that a non-range C++ or C#
        /// expression is evaluated itself, so a literal 10 gives 10 here and 0 as the low end.
        /// </summary>
        public static long evaluateHighExpression(AptExpression expr, AptType type)
        {
            long result;
            if (expr != null)
            {
                if (expr is AptRangeExpression)
                {
                    AptRangeExpression range = (AptRangeExpression)expr;
                    try
                    {
                        return evaluateExpression(range.HighExpression);
                    }
                    catch (System.Exception e)
                    {
                        if (ErrorLog.debug) ErrorLog.log(4, e);
                    }
                }
                else if (expr.Language == AptObject_Fields.CPP_LANGUAGE || expr.Language == AptObject_Fields.CSHARP_LANGUAGE)
                {
                    try
                    {
                        return evaluateExpression(expr);
                    }
                    catch (System.Exception e)
                    {
                        if (ErrorLog.debug) ErrorLog.log(4, e);
                    }
                }
            }
            int kind = type.Kind;
            if (expr != null && expr.Kind == Type.TYPEOF_EXPRESSION) kind = expr.Type.Kind;
            switch (kind)
            {
                case Type.BOOLEAN:
                    result = 1L; break;
                case Type.BYTE:
                    result = 127L; break;
                case Type.UBYTE:
                    result = 255L; break;
                case Type.SHORT:
                    result = 32767L; break;
                case Type.USHORT:
                case Type.CHAR:
                    result = 65535L; break;
                case Type.INT:
                    result = 2147483647; break;
                case Type.UINT:
                    result = 4294967295; break;
                case Type.LONG:
                    result = long.MaxValue; break;
                case Type.ULONG:
                    // The ULONG maximum does not fit in a long, so -1L is returned: the all-ones
                    // 64-bit pattern, which read as unsigned is the largest ULONG value.
                    result = -1L; break;
                default:
                    // Unlisted kinds fall back to the int maximum, not to long.MaxValue.
                    result = 2147483647L; break;
            }
            return result;
        }

        /// <summary>
        /// There may be better to make an visitor but the evaluated expression is pretty small.
        /// </summary>
        public static long evaluateExpression(AptExpression expr)
        {
            // The public entry starts the nesting depth at 0; unlike the bound helpers it lets
            // every exception reach the caller.
            return evaluateExpression(expr, 0);
        }

        private static long evaluateExpression(AptExpression expr, int antiloop)
        {
            // antiloop counts nesting depth, not total calls: each level passes its own
            // incremented copy to all of its children, so only a chain 100 levels deep throws,
            // such as a variable whose initializer reads that same variable.
            if (antiloop == 100) throw new System.Exception("May be infinit loop in evaluate");
            antiloop++;
            if (expr is AptLiteralExpression)
                return ((AptLiteralExpression)expr).LongValue;
            // A variable is folded through its initializer; a null InitValue reaches the final
            // throw, with the kind reported as null.
            if (expr is AptVariableAccessExpression)
                return evaluateExpression(((AptVariableAccessExpression)expr).ReferencedVariable.InitValue, antiloop);
            if (expr is AptBinaryExpression)
            {
                AptBinaryExpression be = (AptBinaryExpression)expr;
                switch (be.Kind)
                {
                    case Type.ADD_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) + evaluateExpression(be.RightOperand, antiloop);
                    case Type.SUB_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) - evaluateExpression(be.RightOperand, antiloop);
                    case Type.MUL_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) * evaluateExpression(be.RightOperand, antiloop);
                    case Type.DIV_EXPRESSION:
                        // DIV and INT_DIV both use long integer division, which truncates toward
                        // zero, so 7 / 2 gives 3 and -7 / 2 gives -3; a zero divisor throws
                        // DivideByZeroException.
                        return evaluateExpression(be.LeftOperand, antiloop) / evaluateExpression(be.RightOperand, antiloop);
                    case Type.INT_DIV_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) / evaluateExpression(be.RightOperand, antiloop);
                    case Type.MOD_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) % evaluateExpression(be.RightOperand, antiloop);
                    case Type.SL_EXPRESSION:
                        // The shift count is cast to int, and C# masks a long shift count to its
                        // low six bits, so a shift by 65 acts as a shift by 1.
                        return evaluateExpression(be.LeftOperand, antiloop) << (int)evaluateExpression(be.RightOperand, antiloop);
                    case Type.SR_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) >> (int)evaluateExpression(be.RightOperand, antiloop);
                    case Type.BAND_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) & evaluateExpression(be.RightOperand, antiloop);
                    case Type.BXOR_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) ^ evaluateExpression(be.RightOperand, antiloop);
                    case Type.BOR_EXPRESSION:
                        return evaluateExpression(be.LeftOperand, antiloop) | evaluateExpression(be.RightOperand, antiloop);
                }
            }
            // Binary kinds not listed above fall through to these checks and end in the
            // unsupported-expression exception.
            if (expr is AptUnaryExpression)
            {
                AptUnaryExpression ue = (AptUnaryExpression)expr;
                switch (ue.Kind)
                {
                    case Type.PLUS_EXPRESSION:
                        return evaluateExpression(ue.Operand, antiloop);
                    case Type.MINUS_EXPRESSION:
                        return -evaluateExpression(ue.Operand, antiloop);
                    case Type.BNOT_EXPRESSION:
                        return ~evaluateExpression(ue.Operand, antiloop);
                    // Casts are transparent: the operand's value is returned unchanged, with no
                    // truncation to the target type.
                    case Type.CAST_EXPRESSION:
                    case Type.IMPLICIT_CAST_EXPRESSION:
                        return evaluateExpression(ue.Operand, antiloop);
                }
            }
            if (expr != null && expr.Kind == Type.SIZEOF_EXPRESSION)
            {
                switch (expr.Type.Kind)
                {
                    case Type.BOOLEAN:
                        return 1L;
                    case Type.BYTE:
                        return 127L;
                    case Type.UBYTE:
                        return 255L;
                    case Type.SHORT:
                        return 32767L;
                    case Type.USHORT:
                    case Type.CHAR:
                        return 65535L;
                    case Type.INT:
                        return 2147483647;
                    case Type.UINT:
                        return 4294967295;
                    case Type.LONG:
                        return long.MaxValue;
                    case Type.ULONG:
                        return -1L;
                }
            }
            throw new System.Exception("Unsupported expression in evaluate. Expression kind=" + (expr == null ? "null" : expr.Kind.ToString()));
        }

        /// <summary>
        /// The bound expression given at construction; null makes both bounds fall back to the kind
        /// defaults.
        /// </summary>
        private AptExpression bound;
    }
}
