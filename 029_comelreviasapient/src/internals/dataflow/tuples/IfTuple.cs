/*
 * Models a two-way conditional branch. propagateValues only refreshes the condition's value, and
 * markReachableBlocks uses that value to open one or both targets. computeConstraints records, for
 * each target block, what holds about the condition there. For a temporary, it asks the producing
 * expression to constrain itself for true and for false. For a local or parameter, it fixes the
 * variable to the matching boolean constant.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
  using static com.elrevia.sapient.dataflow.flowgraph.ITuple_Fields;
  using com.elrevia.sapient.apt;
  using com.elrevia.sapient.dataflow.flowgraph;
  using AptValue = com.elrevia.sapient.dataflow.values.AptValueDomain;
  using AptBooleanConstant = com.elrevia.sapient.dataflow.values.AptBooleanConstant;
  using ConstraintTable = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintTable;
  using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
  using Var = com.elrevia.sapient.internals.dataflow.flowgraph.Var;
  using ITempVariable = com.elrevia.sapient.dataflow.flowgraph.ITempVariable;
  using BooleanConstant = com.elrevia.sapient.internals.dataflow.values.BooleanConstant;

  /// <summary> An If tuple.</summary>
  public class IfTuple : ControlTuple
  {
    /// <value> The code.</value>
    public override int Code => IF;

    /// <returns> A string.</returns>
    public override string mnemo()
    {
      return "IF";
    }

    public override void propagateValues()
    {
      // Only the condition value is updated; this tuple sets no result value.
      updateOperandValue(0);
    }
        
    /// <summary> Compute constraints.</summary>
    /// <param name="table"> A ConstraintTable to process.</param>
    public override void computeConstraints(ConstraintTable table)
    {
      var trueBranch = target[0].basicBlock();
      var falseBranch = target[1].basicBlock();

      // When both targets share one block, no constraint can hold there for just one outcome, so
      // none are recorded.
      if(trueBranch == falseBranch)
        return;

      var cond = operand(0);

      if(cond.ValueKind == IVal_Fields.VARIABLE) 
      {
        var var = (IVar)cond;

        var varKind = var.VariableKind;
        if(varKind == IVar_Fields.TEMPORARY) 
        {
          // The temporary's source tuple is asked twice, each time into a fresh collection, so the
          // true-branch and false-branch constraints stay separate.
          var expr = (ExprTuple)((ITempVariable)var).sourceTuple();
          var coll = new ConstraintCollection();
          expr.constrain(BooleanConstant.forTrue(), coll);
          table.include(trueBranch, coll);
          coll = new ConstraintCollection();
          expr.constrain(BooleanConstant.forFalse(), coll);
          table.include(falseBranch, coll);
        }
        else if(varKind == IVar_Fields.LOCAL
          || varKind == IVar_Fields.PARAMETER) 
        {
          // A local or parameter tested directly is known to be true in the yes block and false in
          // the no block. A condition that is not a variable, such as a constant, adds nothing.
          var index = ((Var)var).VarIndex;
          table.include(trueBranch, index, BooleanConstant.forTrue());
          table.include(falseBranch, index, BooleanConstant.forFalse());
        }
      }
    }

    /// <summary> Mark reachable blocks.</summary>
    public override void markReachableBlocks()
    {
      var val = operandValue(0);
      // A constant condition marks only its matching target as reachable; any other value marks
      // both.
      if(val is AptBooleanConstant) 
      {
        if(((AptBooleanConstant)val).Value) 
          getTarget(0).basicBlock().setAsReachable();
        else
          getTarget(1).basicBlock().setAsReachable();
      }
      else 
      {
        getTarget(0).basicBlock().setAsReachable();
        getTarget(1).basicBlock().setAsReachable();
      }
    }

    /// <summary> Initializes a new instance of the IfTuple class.</summary>
    /// <param name="condVal">   The condition value.</param>
    /// <param name="yesBranch"> The yes branch.</param>
    /// <param name="noBranch">  The no branch.</param>
    /// <param name="prevTuple"> The previous tuple.</param>
    /// <param name="associatedObject"> The associated object.</param>
    public IfTuple(IVal condVal, ITuple yesBranch, ITuple noBranch, 
      ITuple prevTuple, AptObject associatedObject)
      : base(prevTuple, associatedObject)
    {
      setupOperand(condVal);
      // target[0] must be the yes branch and target[1] the no branch, because computeConstraints
      // and markReachableBlocks rely on that order.
      target = new ITuple[2];
      target[0] = yesBranch;
      target[1] = noBranch;
    }
  }
}
