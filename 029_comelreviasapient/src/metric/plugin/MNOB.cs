/*
 * Counts a method's branches with a recursive visitor. An if adds 2 when it has an else and 1 when
 * it does not, and a switch adds the length of its body array.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class MNOB : com.elrevia.sapient.core.metric.MethodMetric
	{
		override public void  measure(com.elrevia.sapient.apt.AptMethod method, IMetricResult result)
		{
			BranchCounter bc = new BranchCounter();
			method.visit(new AptRecursiveVisitor(bc));
			result.setValue(bc.numBranches);
		}
		
		private class BranchCounter:AptVisitor
		{
			public BranchCounter()
			{}

			public override void visitIfStatement(AptIfStatement stmt)
			{
				// Example: if / else if / else gives 2 for the outer if and 2 for the nested one,
				// a total of 4.
				numBranches += stmt.ElseStatement != null?2:1;
			}
			
			public override void visitSwitchStatement(AptSwitchStatement stmt)
			{
				numBranches += stmt.getBody().Length;
			}
			
			internal int numBranches = 0;
		}
	}
}
