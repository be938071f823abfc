/*
 * Models an array indexing expression. When a result is set, it is the default value for the
 * back-end and runtime types, so no element range is tracked. The main work is a side effect in
 * propagateValues. It narrows a local or parameter used as the index to the array's index range
 * and stores that range as the variable's current value in the enclosing basic block.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
  using static com.elrevia.sapient.dataflow.flowgraph.ITuple_Fields;
  using com.elrevia.sapient.apt;
  using com.elrevia.sapient.dataflow.flowgraph;
  using AptObjectDomain = com.elrevia.sapient.dataflow.values.AptObjectDomain;
  using AptValue = com.elrevia.sapient.dataflow.values.AptValueDomain;
  using AptType = com.elrevia.sapient.apt.AptType;
  using UserVariable = com.elrevia.sapient.internals.dataflow.flowgraph.UserVariable;
  using AptIntegralDomain = com.elrevia.sapient.dataflow.values.AptIntegralDomain;
  using BasicBlock = com.elrevia.sapient.internals.dataflow.flowgraph.BasicBlock;
  using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
  using I4Domain = com.elrevia.sapient.internals.dataflow.values.I4Domain;
  using IntegralDomain = com.elrevia.sapient.internals.dataflow.values.IntegralDomain;
  using ValueDomain = com.elrevia.sapient.internals.dataflow.values.ValueDomain;

  /// <summary> An Indexing tuple.</summary>
  public class IndexingTuple : ExprTuple
  {
    /// <value> The code.</value>
    public override int Code => IDX;

    /// <returns> A string.</returns>
    public override string mnemo()
    {
      return "IDX";
    }

    public override void propagateValues()
    {
      var op0v = updateOperandValue(0);
      var op1v = updateOperandValue(1);

      if(voidValues())
        return;

      // op2 holds operand 1, the index, and op1 below holds operand 0, the indexed object.
      var op2 = operand(1);
      if(op2 is UserVariable) 
      {
        var uvar = (UserVariable)op2;
        var vKind = uvar.VariableKind;
        if(vKind == IVar_Fields.LOCAL || vKind == IVar_Fields.PARAMETER) 
        {
          // An index value that is not an integral domain is left as it is.
          if(op1v is AptIntegralDomain) 
          {
            // With declared bounds 0 and 9, an index range of [-5, 20] narrows to [0, 9]. The
            // narrowed range then replaces uvar's current value in this block through
            // setCurrentValue.
            var idm = (AptIntegralDomain)op1v;
            AptType type = null;
            var op1 = operand(0);
            if(op1 is UserVariable) 
            {
              var uv = (UserVariable)op1;
              if(uv.getVariable() != null) 
                type = uv.getVariable().getType();
            }
            // index is constrained only if operand(0) is named object
            if(type != null && type.dimensionIsSet(0))
              idm = (AptIntegralDomain)idm.intersect(
                new I4Domain(type.getLowArrayBound(0), 
                type.getHighArrayBound(0), 0, 0));
            else 
            {
              // Without declared bounds, the index is limited to the object domain's array length
              // domain, or to the default index domain when none is available.
              AptIntegralDomain dom = null;
              if(op0v is AptObjectDomain)
                dom = ((AptObjectDomain)op0v).arrayLengthDomain();
              if(dom == null)
                dom = IntegralDomain.defaultDomainForArrayIndex();
              idm = (AptIntegralDomain)idm.intersect(dom);
            }
            ((BasicBlock)myBasicBlock).setCurrentValue(uvar, idm);
          }
        }
      }

      // The result does not depend on either operand's value; it is the default domain for the
      // back-end type and the runtime type of the source expression.
      var val = ValueDomain.getDefault(backEndType(), ((AptExpression)AptObject).RuntimeType);
      setResultValue(val);
    }

    /// <summary> Constrains.</summary>
    /// <param name="val">  the value.</param>
    /// <param name="coll"> The collection.</param>
    public override void constrain(AptValue val, 
      ConstraintCollection coll)
    {
      
    }

    /// <summary> Initializes a new instance of the IndexingTuple class.</summary>
    /// <param name="leftOperand"> The left operand.</param>
    /// <param name="rightOperand"> The right operand.</param>
    /// <param name="prevTuple"> The previous tuple.</param>
    /// <param name="associatedObject"> The associated source
    ///                                 construct.</param>
    public IndexingTuple(IVal leftOperand, IVal rightOperand, 
      ITuple prevTuple, AptExpression associatedObject)
      : base(prevTuple, associatedObject)
    {
      setupOperands(leftOperand, rightOperand);
    }
  }
}
