/*
 * Models an increment expression. propagateValues applies the increment that matches the operand's
 * value domain and stores it as the result. constrain runs the other way: it takes a value known
 * for the result, decrements it, and narrows the operand variable to match.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
  using static com.elrevia.sapient.dataflow.flowgraph.ITuple_Fields;
  using com.elrevia.sapient.apt;
  using com.elrevia.sapient.dataflow.flowgraph;
  using AptObjectDomain = com.elrevia.sapient.dataflow.values.AptObjectDomain;
  using AptValue = com.elrevia.sapient.dataflow.values.AptValueDomain;
  using Var = com.elrevia.sapient.internals.dataflow.flowgraph.Var;
  using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
  using AptType = com.elrevia.sapient.apt.AptType;
  using AptIntegralDomain = com.elrevia.sapient.dataflow.values.AptIntegralDomain;
  using ObjectDomain = com.elrevia.sapient.internals.dataflow.values.ObjectDomain;
  using AptFloatingPointDomain = com.elrevia.sapient.dataflow.values.AptFloatingPointDomain;
  using AptNullableDomain = com.elrevia.sapient.dataflow.values.AptNullableDomain;
  using AptPointerDomain = com.elrevia.sapient.dataflow.values.AptPointerDomain;

  /// <summary> An INC tuple.</summary>
  public class IncTuple : ExprTuple
  {
    /// <value> The code.</value>
    public override int Code => INC;

    /// <returns> A string.</returns>
    public override string mnemo()
    {
      return "INC";
    }

    public override void propagateValues()
    {
      AptValue value;
      AptValue tval = updateOperandValue(0);

      // If voidValues holds after the operand update, no result value is set.
      if(voidValues())
        return ;
      // Integral, floating-point, pointer and nullable values each use their own doINC. A domain
      // of any other kind is passed through unchanged as the result.
      if(tval is AptIntegralDomain)
        value = ((AptIntegralDomain)tval).doINC();
      else if(tval is AptFloatingPointDomain)
        value = ((AptFloatingPointDomain)tval).doINC();
      else if(tval is AptPointerDomain)
        value = ((AptPointerDomain)tval).doINC();
      else if(tval is AptNullableDomain)
        value = ((AptNullableDomain)tval).doINC();
      else if(tval is AptObjectDomain) 
      {
        AptObjectDomain od = (AptObjectDomain)tval;
        // An object domain keeps its mask. When its front-end type is a pointer, the domain is
        // rebuilt with that type in both type positions; otherwise it is reused as is.
        AptType type = od.frontEndType();
        if(type != null && type.Pointer)
          value = ObjectDomain.build(od.getMask(), type, type);
        else
          value = tval;
      }
      else
        value = tval;

      setResultValue(value);
    }

    /// <summary> Constrains.</summary>
    /// <param name="val">  the value.</param>
    /// <param name="coll"> The collection.</param>
    public override void constrain(AptValue val, 
      ConstraintCollection coll)
    {
      // Unlike the comparison tuples, val here is a value range for the result, not a boolean;
      // only integral and floating-point ranges are handled.
      if(goodResult() == false)
        return;
      var op = operand(0);
      if(op is IVar) 
      {
        AptValue opVal = operandValue(0);
        AptValue val1;
        if(val is AptIntegralDomain) 
        {
          // Working backwards, a result in [5, 10] means the operand was in [4, 9]. Intersected
          // with an operand domain of [0, 6], this narrows to [4, 6].
          val1 = ((AptIntegralDomain)val).doDEC();
          var opDomain = (AptIntegralDomain)opVal;
          // When the result variable is the operand itself, the decremented range is widened by
          // joining it with the current result value before the intersection.
          if(result() == operand(0))
            val1 = resultValue().join(val1);
          constrainOperand((IVar)op, val1.intersect(opDomain), coll);
        }
        else if(val is AptFloatingPointDomain) 
        {
          val1 = ((AptFloatingPointDomain)val).doDEC();
          var opDomain = (AptFloatingPointDomain)opVal;
          if(result() == operand(0))
            val1 = resultValue().join(val1);
          constrainOperand((IVar)op, val1.intersect(opDomain), coll);
        }
      }
    }

    /// <summary> Initializes a new instance of the IncTuple class.</summary>
    /// <param name="operandVal"> The operand value.</param>
    /// <param name="prevTuple"> The previous tuple.</param>
    /// <param name="associatedObject"> The associated source
    ///                                 construct.</param>
    public IncTuple(IVal operandVal, ITuple prevTuple, 
      AptExpression associatedObject)
      : base(prevTuple, associatedObject)
    {
      setupOperand(operandVal);
    }
  }
}
