/*
 * Evaluates and narrows a greater-or-equal comparison in the dataflow graph. propagateValues
 * derives the boolean result from the two operand domains. constrain works backwards from a known
 * true or false result, narrowing each variable operand through constrainForGe or through the LE,
 * LT and GT tuples' helpers. GT_Tuple in turn calls constrainForGe for one of its own cases.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
  using static com.elrevia.sapient.dataflow.flowgraph.ITuple_Fields;
  using static com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
  using System;
  using com.elrevia.sapient.apt;
  using com.elrevia.sapient.dataflow.flowgraph;
  using com.elrevia.sapient.dataflow.values;
  using com.elrevia.sapient.internals.dataflow.flowgraph;
  using com.elrevia.sapient.internals.dataflow.values;

  using AptValue = com.elrevia.sapient.dataflow.values.AptValueDomain;

  /// <summary> A GE_Tuple.</summary>
  public class GE_Tuple : ExprTuple
  {
    /// <value> The code.</value>
    public override int Code => GE;

    /// <returns> A string.</returns>
    public override string mnemo()
    {
      return "GE";
    }

    public override void propagateValues()
    {
      // When voidValues holds after both operands are updated, no result value is set.
      var op0v = updateOperandValue(0);
      var op1v = updateOperandValue(1);

      if(voidValues())
        return;

      AptValue resVal;

      // If both operands are variables, operand 0 is not a floating type, and hasSymbolicValue
      // links them in either direction, the result is fixed to true without consulting the
      // domains. When operand 0 is FLOAT or DOUBLE, this shortcut is skipped; GT_Tuple fixes the
      // same case to false.
      if(operand(0) is IVar && operand(1) is IVar && operand(0).ValueType != FLOAT
          && operand(0).ValueType != DOUBLE
          && (hasSymbolicValue(operand(0), 1) 
            || hasSymbolicValue(operand(1), 0)))

        resVal = BooleanConstant.forTrue();

      else if(op0v is AptIntegralDomain && op1v is AptIntegralDomain)
        resVal = ((AptIntegralDomain)op0v).doGE((AptIntegralDomain)op1v);
      else if(op0v is AptFloatingPointDomain && op1v is AptFloatingPointDomain)
        resVal = ((AptFloatingPointDomain)op0v).doGE((AptFloatingPointDomain)op1v);
      else if(op0v is AptNullableDomain && op1v is AptNullableDomain)
        resVal =((AptNullableDomain)op0v).doGE((AptNullableDomain)op1v);
      else
        resVal = BooleanDomain.getDefault();

      // Mixed domain kinds, such as integral against floating-point, yield the default boolean
      // domain rather than a constant.
      setResultValue(resVal);
    }

    /// <summary> Constrains.</summary>
    /// <param name="val">  the value.</param>
    /// <param name="coll"> The collection.</param>
    public override void constrain(AptValue val, 
      ConstraintCollection coll)
    {
      // Only a usable result known to be a boolean constant gives a branch to narrow for;
      // otherwise coll is left unchanged.
      if(!goodResult())
        return;

      if(!(val is com.elrevia.sapient.dataflow.values.AptBooleanConstant))
        return;

      var forTrue = ((com.elrevia.sapient.dataflow.values.AptBooleanConstant)val).Value;

      var op0 = operand(0);
      var op0v = operandValue(0);
      var op1 = operand(1);
      var op1v = operandValue(1);

      // For a >= b with a as a variable, true raises a to b's low bound via constrainForGe. False
      // means a < b, which LT_Tuple handles with forNE set.
      if(op0 is IVar)
      {
        if(forTrue)
          constrainForGe(false, (IVar)op0, op0v, op1v, coll);
        else
          LT_Tuple.constrainForLt(true, 
            (IVar)op0, op0v, op1v, coll);
      }

      // b is narrowed from its own side with the values swapped: true means b <= a, false means b
      // > a. Both blocks run when both operands are variables.
      if(op1 is IVar)
      {
        if(forTrue)
          LE_Tuple.constrainForLe(false, (IVar)op1, op1v, op0v, coll);
        else
          GT_Tuple.constrainForGt(true, 
            (IVar)op1, op1v, op0v, coll);
      }
    }

    /// <summary> Constrains for greater equal.</summary>
    /// <param name="forNE"> true to for ne.</param>
    /// <param name="op0">   the zero.</param>
    /// <param name="op0v">  the val.</param>
    /// <param name="op1v">  the val.</param>
    /// <param name="coll">  The collection.</param>
    internal static void constrainForGe(bool forNE, IVar op0, AptValue op0v, 
      AptValue op1v,
      ConstraintCollection coll)
    {
      // forNE changes only the mask picked in the nullable case; GT_Tuple passes true when
      // narrowing for its false branch.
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
          // A value that is not an integral domain, or a type outside the three listed groups,
          // leaves the operand unconstrained.
          if(op0v is AptIntegralDomain && op1v is AptIntegralDomain)
            constrainOperand(op0, makeIntegralConstraint(
              (AptIntegralDomain)op0v, (AptIntegralDomain)op1v), coll);
          break;
        case FLOAT:
        case DOUBLE:
          if(op0v is AptFloatingPointDomain 
            && op1v is AptFloatingPointDomain)
            constrainOperand(op0, makeFloatingConstraint(
              (AptFloatingPointDomain)op0v, (AptFloatingPointDomain)op1v), coll);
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
              // otherwise buildBinaryMask combines both.
              if(d1.Constant && !forNE)
                mask = d1.getMask();
              else
                mask = d0.buildBinaryMask(d1);

              // The narrowed inner range is wrapped back into an object domain with that mask and
              // d0's compile-time type.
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
      // The bound is inclusive: op0 in [0, 100] and op1 in [10, 20] give op0 in [10, 100], since
      // op0 >= op1 needs op0 to be at least 10. The top of the range is the type's maximum.
      var low = idm1.LowValue;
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
      var low = rdm1.LowValue;
      double high = rdm1.maxTypeValue();

      return FloatingPointDomain.intersectRange(rdm0, low, high);
    }

    /// <summary> Initializes a new instance of the GE_Tuple class.</summary>
    /// <param name="leftOperand"> The left operand.</param>
    /// <param name="rightOperand"> The right operand.</param>
    /// <param name="prevTuple"> The previous tuple.</param>
    /// <param name="associatedObject"> The associated source
    ///                                 construct.</param>
    public GE_Tuple(IVal leftOperand, IVal rightOperand, 
      ITuple prevTuple, AptExpression associatedObject)
      : base(BOOLEAN, prevTuple, associatedObject)
    {
      setupOperands(leftOperand, rightOperand);
    }
  }
}
