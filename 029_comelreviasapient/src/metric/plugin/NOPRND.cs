/*
 * Runs the operand walk of NUOPRND but reports the total number of operand occurrences, repeats
 * included, instead of the distinct count.
 */
using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary>
	/// Number of Operands
	/// </summary>
	public class NOPRND:NUOPRND
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			result.setValue(measureNOPRND(type));
			if (Kind == 3)
				result.setNotAggregate();
		}
		
		public override void  measure(AptMethod method, IMetricResult result)
		{
			if (Kind == 3)
				result.setValue(measureNOPRND(method));
		}
		
		public int measureNOPRND(AptDeclaration type)
		{
			
			measureNUOPRND(type);
			// numOperands is filled by the walk just run, so it must be read after measureNUOPRND.
			return numOperands;
		}
	}

}
