/*
 * Counts a method's local variables by walking its tree with a recursive visitor that wraps a
 * counter.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Local Variables.
	/// </summary>
	public class NOLV:MethodMetric
	{
        public override void measure(AptMethod method, IMetricResult result)
		{
			// A new counter is made for every call, so counts never carry over between methods.
			VariableCounter counter = new VariableCounter();
			method.visit(new AptRecursiveVisitor(counter));
			result.setValue(counter.numVariables);
		}
		
		private class VariableCounter:AptVisitor
		{
			internal int numVariables = 0;
		    public override void visitVariable(AptVariable var)
		    {
		        // Only variables flagged as local are counted.
		        if (var.LocalVariable)
		        {
		            numVariables++;
		        }
		    }
		}
	}
}
