/*
 * Evaluates and narrows a strict greater-than comparison, mirroring GE_Tuple except at the bounds.
 * propagateValues derives the boolean result from the operand domains, with a symbolic shortcut
 * that yields false. constrain maps each known outcome onto this class's constrainForGt or onto
 * the LE, LT and GE helpers. The private makers raise the lower bound just past the right
 * operand's low value, which makes the bound exclusive.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
  using static com.elrevia.sapient.dataflow.flowgraph.ITuple_Fields;
  using static com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
  using System;
  using com.elrevia.sapient.apt;
  using com.elrevia.sapient.dataflow.flowgraph;
  using com.elrevia.sapient.internals.dataflow.values;
using AptValue = com.elrevia.sapient.dataflow.values.AptValueDomain;
using AptBooleanConstant = com.elrevia.sapient.dataflow.values.AptBooleanConstant;
using AptIntegralDomain = com.elrevia.sapient.dataflow.values.AptIntegralDomain;
using AptNullableDomain = com.elrevia.sapient.dataflow.values.AptNullableDomain;
using AptFloatingPointDomain = com.elrevia.sapient.dataflow.values.AptFloatingPointDomain;
using FloatingPointDomain = com.elrevia.sapient.internals.dataflow.values.FloatingPointDomain;
using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;


  /// <summary> A GT_Tuple.</summary>
  public class GT_Tuple : ExprTuple
  {
    /// <value> The code.</value>
    public override int Code => GT;

    /// <returns> A string.</returns>
    public override string mnemo()
    {
      return "GT";
    }

    public override void propagateValues()
    {
      // Operands are updated first; when voidValues then holds, the tuple sets no result value.
      var op0v = updateOperandValue(0);
      var op1v = updateOperandValue(1);

      if(voidValues())
        return;

      AptValue resVal;
      
      // If both operands are variables, operand 0 is not a floating type, and hasSymbolicValue
      // links them in either direction, the result is fixed to false, the opposite of GE_Tuple's
      // true for the same case. When operand 0 is FLOAT or DOUBLE, the domain comparisons are used
      // instead.
      if(operand(0) is IVar && operand(1) is IVar && operand(0).ValueType != FLOAT
          && operand(0).ValueType != DOUBLE
          && (hasSymbolicValue(operand(0), 1) 
            || hasSymbolicValue(operand(1), 0)))

        resVal = BooleanConstant.forFalse();

      else if(op0v is AptIntegralDomain && op1v is AptIntegralDomain)
        resVal = ((AptIntegralDomain)op0v).doGT((AptIntegralDomain)op1v);
      else if(op0v is AptFloatingPointDomain && op1v is AptFloatingPointDomain)
        resVal = ((AptFloatingPointDomain)op0v).doGT((AptFloatingPointDomain)op1v);
      else if(op0v is AptNullableDomain && op1v is AptNullableDomain)
        resVal = ((AptNullableDomain)op0v).doGT((AptNullableDomain)op1v);
      else
        resVal = BooleanDomain.getDefault();

      // Unmatched domain kinds fall back to the default boolean domain.
      setResultValue(resVal);
    }

    public override void constrain(AptValue val, 
      ConstraintCollection coll)
    {
      // Nothing is narrowed unless the result is usable and known to be a boolean constant.
      if(!goodResult())
        return;

      if(!(val is com.elrevia.sapient.dataflow.values.AptBooleanConstant))
        return;

      var forTrue = ((AptBooleanConstant)val).Value;

      var op0 = operand(0);
      var op0v = operandValue(0);
      var op1 = operand(1);
      var op1v = operandValue(1);

      // For a > b with a as a variable, true narrows a above b's low value. False means a <= b,
      // which uses LE_Tuple's helper with forNE set.
      if(op0 is IVar)
      {
        if(forTrue)
          constrainForGt(false, (IVar)op0, op0v, op1v, coll);
        else
          LE_Tuple.constrainForLe(true, (IVar)op0, 
            op0v, op1v, coll);
      }

      // b is narrowed with the values swapped: true means b < a, handled by LT_Tuple. False means
      // b >= a, handled by GE_Tuple with forNE set.
      if(op1 is IVar)
      {
        if(forTrue)
          LT_Tuple.constrainForLt(false, (IVar)op1, 
            op1v, op0v, coll);
        else
          GE_Tuple.constrainForGe(true, (IVar)op1, 
            op1v, op0v, coll);
      }
    }

    /// <summary> Constrains for greater than.</summary>
    /// <param name="forNE"> true to for ne.</param>
    /// <param name="op0">   the zero.</param>
    /// <param name="op0v">  the val.</param>
    /// <param name="op1v">  the val.</param>
    /// <param name="coll">  The collection.</param>
    internal static void constrainForGt(bool forNE, IVar op0, AptValue op0v, 
      AptValue op1v,
      ConstraintCollection coll)
    {
      // The dispatch matches GE_Tuple.constrainForGe; only the bound makers below differ. A null
      // value on either side adds nothing.
      if(op0v == null || op1v == null)
        return;
    
      switch(op0.ValueType)
      {
        case SIGNED_CHAR:
        case SIGNED_SHORT:
        case SIGNED_INT:
        case SIGNED_LONG:
        case UNSIGNED_CHAR:
        case UNSIGNED_SHORT:
        case UNSIGNED_INT:
        case UNSIGNED_LONG:
          if(op0v is AptIntegralDomain && op1v is AptIntegralDomain)
          constrainOperand(op0, 
            makeIntegralConstraint((AptIntegralDomain)op0v, 
            (AptIntegralDomain)op1v), coll);
          break;
        case FLOAT:
        case DOUBLE:
        if(op0v is AptFloatingPointDomain 
          && op1v is AptFloatingPointDomain)
          constrainOperand(op0, makeFloatingConstraint(
            (AptFloatingPointDomain)op0v, 
            (AptFloatingPointDomain)op1v), coll);
        break;
        case NULLABLE:
          if(op0v is AptNullableDomain && op1v is AptNullableDomain)
          {
            var d0 = (AptNullableDomain)op0v;
            var d1 = (AptNullableDomain)op1v;
            var mask = 0;
            if(d0.ValDomain is AptIntegralDomain && d1.ValDomain 
              is AptIntegralDomain)
            {
              // With a constant right side and forNE false, the mask comes from d1 alone;
              // otherwise buildBinaryMask combines the two masks.
              if(d1.Constant && !forNE)
                mask = d1.getMask();
              else
                mask = d0.buildBinaryMask(d1);

              // The object domain is rebuilt with the mask, d0's compile-time type and the
              // narrowed inner range.
              constrainOperand(op0, dataflow.values.ObjectDomain.build(mask, 
                d0.CompileTimeType, makeIntegralConstraint(
                (AptIntegralDomain)d0.ValDomain, 
                (AptIntegralDomain)d1.ValDomain)), coll);
            }
            else if(d0.ValDomain is AptFloatingPointDomain 
              && d1.ValDomain 
              is AptFloatingPointDomain)
            {
              if(d1.Constant && !forNE)
                mask = d1.getMask();
              else
                mask = d0.buildBinaryMask(d1);
              constrainOperand(op0, dataflow.values.ObjectDomain.build(mask, 
                d0.CompileTimeType, makeFloatingConstraint(
                (AptFloatingPointDomain)d0.ValDomain, 
                (AptFloatingPointDomain)d1.ValDomain)), coll);
            }
          }
          break;
      }
    }

    /// <summary> Makes an integral constraint.</summary>
    /// <param name="idm0"> The idm 0.</param>
    /// <param name="idm1"> The idm 1.</param>
    /// <returns> An AptValue.</returns>
    private static AptValue makeIntegralConstraint(AptIntegralDomain idm0, 
      AptIntegralDomain idm1)
    {
      // The bound is strict: op1 in [10, 20] means op0 > op1 needs op0 to be at least 11, so op0
      // in [0, 100] narrows to [11, 100].
      var low = idm1.LowValue;
      // At long.MaxValue the increment is skipped, since it would wrap to long.MinValue and widen
      // the range instead of narrowing it. The bound then stays inclusive.
      if(low != long.MaxValue)
        low++;
      long high = idm1.maxTypeValue();

      return IntegralDomain.intersectRange(idm0, low, high);
    }

    /// <summary> Makes a floating constraint.</summary>
    /// <param name="rdm0"> The rdm 0.</param>
    /// <param name="rdm1"> The rdm 1.</param>
    /// <returns> An AptValue.</returns>
    private static AptValue makeFloatingConstraint(AptFloatingPointDomain rdm0, 
      AptFloatingPointDomain rdm1)
    {
      // Floating values have no next integer, so the low bound is nudged up by a step relative to
      // its size: low 4.0 gives eps 2E-15 and a new low of about 4.000000000000002.
      double low = rdm1.LowValue;
      // The nudge is skipped at double.MaxValue, where adding the step would round to infinity.
      if(low != double.MaxValue)
      {
        double eps = low/2E15;
        low = low+eps;
      }
      double high = rdm1.maxTypeValue();

      return FloatingPointDomain.intersectRange(rdm0, low, high);
    }

    /// <summary> Initializes a new instance of the GT_Tuple class.</summary>
    /// <param name="leftOperand"> The left operand.</param>
    /// <param name="rightOperand"> The right operand.</param>
    /// <param name="prevTuple"> The previous tuple.</param>
    /// <param name="associatedObject"> The associated source
    ///                                 construct.</param>
    public GT_Tuple(IVal leftOperand, IVal rightOperand, 
      ITuple prevTuple, AptExpression associatedObject)
      : base(BOOLEAN, prevTuple, associatedObject)
    {
      setupOperands(leftOperand, rightOperand);
    }
  }
}
