/*
 * Counts the decision points in a method body with a visitor and adds one to get its cyclomatic
 * complexity; the visitor's settings come from the descriptor's parameter registry.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// CC - <i>Cyclomatic Complexity Metric </i> - computes the number of
	/// independent paths through a function body.
	/// </summary>
	public class CC : MethodMetric
	{
		private CCMeasurer measurer;
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			measureNestedSum(type, result);
		}
		
		public override void  measure(AptMethod method, IMetricResult result)
		{
			// The +1 makes a body with no branches, or no body at all, score 1.
			result.setValue(measurer.measure(method.getBody()) + 1);
		}
		
		public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			// The measurer exists only after setDescriptor has run, so setDescriptor must be
			// called before measure.
			this.measurer = new CCMeasurer(descriptor.ParameterRegistry);
		}
	}
	
	public class CCMeasurer : AptVisitor
	{
		private bool countCases;
		private int numCycles;
		
		public CCMeasurer(IParameterRegistry registry)
		{
			countCases = registry.getBooleanValue("Case as branch", false);
		}
		
		public int measure(AptStatement stmt)
		{
			// The count is reset on each call so one measurer can be reused for every method.
			this.numCycles = 0;
			
			if (stmt != null)
				stmt.visit(new AptRecursiveVisitor(this));
			
			return this.numCycles;
		}
		
		public override void  visitLoopStatement(AptLoopStatement stmt)
		{
			this.numCycles++;
		}
		
		public override void  visitIfStatement(AptIfStatement stmt)
		{
			this.numCycles++;
		}
		
		public override void  visitSwitchStatement(AptSwitchStatement stmt)
		{
			// With "Case as branch" on, every case label counts: groups with 2 and 1 labels add 3.
			// Otherwise the whole switch adds 1.
			if (countCases)
			{
				AptSwitchGroup[] groups = stmt.getBody();
				
				for (int i = 0; i < groups.Length; ++i)
					this.numCycles += groups[i].Labels.Length;
			}
			else
				this.numCycles++;
		}
		
		public override void  visitConditionalExpression(AptConditionalExpression x)
		{
			this.numCycles++;
		}
		
		public override void  visitBinaryExpression(AptBinaryExpression x)
		{
			if (130 == x.Kind || 131 == x.Kind)
				this.numCycles++;
		}
	}
}
