/*
 * Sets a comment ratio: documentation comment lines and implementation comment lines, as the
 * inherited countDoc and countImpl flags select, over code lines.
 */
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;

namespace com.elrevia.sapient.metric.plugin
{
	public class TCR:CR
	{
        protected internal override void setResult(LOC.Quartet quartet, IMetricResult result)
		{
			int numerator = 0;
			if (countDoc)
				numerator += quartet.DocComentLines;
			if (countImpl)
				numerator += quartet.CommentLines; 
			
			int denominator = quartet.CodeLines;
			
			result.setValue(numerator, denominator);
		}
	}
}
