using static com.elrevia.sapient.dataflow.flowgraph.ITuple_Fields;
using static com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;
using AptObjectDomain = com.elrevia.sapient.dataflow.values.AptObjectDomain;
using AptValue = com.elrevia.sapient.dataflow.values.AptValueDomain;
using ValueTable = com.elrevia.sapient.internals.dataflow.flowgraph.ValueTable;
using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;


namespace com.elrevia.sapient.internals.dataflow.tuples
{

  /// <summary> An Indirect tuple.</summary>
  public class IndirectTuple : ExprTuple
  {
    /// <value> The code.</value>
    public override int Code => INDIRECT;

    /// <returns> A string.</returns>
    public override string mnemo()
    {
      return "INDIRECT";
    }

    public override void propagateValues()
    {
      var op1v = updateOperandValue(0);
      AptValue op2v = null;
      if(myOperands.Length > 1)
        op2v = updateOperandValue(1);

      if(voidValues())
        return;

      // Nested pointer domains are unwrapped down to the object they finally refer to.
      while(op1v.ValueType == POINTER)
        op1v = ((com.elrevia.sapient.dataflow.values.AptPointerDomain)op1v).Base;

      AptValue val = null;
     
      if(op1v is AptObjectDomain) 
      {
        AptObjectDomain oval = (AptObjectDomain)op1v;
        var otype = oval.frontEndType();
        var trefType = TypeReference;
        AptType elm = null;
        int mask = 0;
        if(otype != null) 
        {
          elm = otype.ElementType; 
          // The mask is carried over only for a plain dereference. When a shift operand is
          // present, the mask is left at zero and a default value is built.
          if(elm != null && op2v == null)
            mask = oval.getMask();
        }
        // When the object's type gives no element type, the type reference of this tuple is used
        // instead.
        if (elm == null)
          elm = trefType;
        if(elm != null) 
        {
          if(mask != 0 && !elm.BuitlinType)
            val = ObjectDomain.build(mask, trefType, elm);
          else
            val = ValueDomain.getDefault(ValueTable.translateType(elm), elm);
        }
      }
      // When the pointed-to object cannot be resolved, the result is the bad domain rather than
      // null.
      if(val == null)
        val = BadDomain.getInstance();
      setResultValue(val);
    }

    /// <summary> Gets the actual var described by var.</summary>
    /// <param name="var"> The variable.</param>
    /// <returns> The actual variable.</returns>
    public override IVar getRealVariable(IVar var)
    {
      // the operand must be build from address of the variable, check for it...
      var op = operand(0) as IVar;
      if(op != null) 
      {
        var pVal = ((com.elrevia.sapient.internals.dataflow.flowgraph.BasicBlock)myBasicBlock).getCurrentValue(op) 
          as com.elrevia.sapient.dataflow.values.AptPointerDomain;
        if(pVal != null) 
        {
          // When the operand's current value in this block is a pointer with a known target, that
          // target variable is returned; in all other cases the variable passed in is returned
          // unchanged.
          if(pVal.PointsTo != null)
            return pVal.PointsTo;
        }
      }
      return var;
    }

    /// <summary> Constrains.</summary>
    /// <param name="val">  the value.</param>
    /// <param name="coll"> The collection.</param>
    public override void constrain(AptValue val, 
      ConstraintCollection coll)
    {
    }

    /// <summary> Initializes a new instance of the IndirectTuple
    ///           class.</summary>
    /// <param name="pointerVal"> The pointer value.</param>
    /// <param name="shiftVal"> The shift value.</param>
    /// <param name="prevTuple"> The previous tuple.</param>
    /// <param name="associatedObject"> The associated source
    ///                                 construct.</param>
    public IndirectTuple(IVal pointerVal, IVal shiftVal, 
      ITuple prevTuple, AptExpression associatedObject)
      : base(prevTuple, associatedObject)
    {
      // A null shift builds a one-operand tuple, and propagateValues checks the operand count
      // before it reads the shift.
      if(shiftVal == null)
        setupOperand(pointerVal);
      else
        setupOperands(pointerVal, shiftVal);
    }
  }

}
