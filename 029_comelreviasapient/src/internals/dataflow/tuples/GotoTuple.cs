namespace com.elrevia.sapient.internals.dataflow.tuples
{
  using static com.elrevia.sapient.dataflow.flowgraph.ITuple_Fields;
  using com.elrevia.sapient.apt;
  using com.elrevia.sapient.dataflow.flowgraph;

  /// <summary>
  /// Goto Tuple
  /// </summary>
  public class GotoTuple : ControlTuple
		{
    public override int Code
    {
      get{return GOTO;}
    }

    public override string mnemo()
			{
				return "GOTO";
			}

    /// <summary>
    /// no implementation
    /// </summary>
    public override void propagateValues()
    {
    }
    	
    /// <summary>
    /// Mark blocks that can be executed
    /// </summary>
    public override void markReachableBlocks()
		{
			// A missing target leaves no block marked reachable.
			ITuple tgt = getTarget(0);
      if (tgt != null)
				tgt.basicBlock().setAsReachable();
		}

    /// <summary>
    /// Construct a new Goto tuple
    /// </summary>
    /// <param name="targetTuple">target tuple</param>
    /// <param name="prevTuple">previous tuple</param>
    /// <param name="assocObject">associated object</param>
    public GotoTuple(ITuple targetTuple,ITuple prevTuple,
				                                  AptObject assocObject):
      base(prevTuple,assocObject)
		{
			// A goto has exactly one target, held at index 0, which markReachableBlocks reads.
			target = new ITuple[1];
			target[0] = targetTuple;
		}
	}
}
