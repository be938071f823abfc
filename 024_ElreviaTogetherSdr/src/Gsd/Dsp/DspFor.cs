/*
 * Describes a for loop in the diagram event tree. It renders the loop header as text and reports
 * itself as a for-loop start event to the shared loop base.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
	internal class DspFor : DspLoopBody
	{
		
		internal DspFor(DspEvent parentEvent, SciStatement bodyStatement, SciLoopStatement loopStatement) : base(parentEvent, bodyStatement, loopStatement)
		{
		}
		
		/// <summary>
		/// Rebuilds the header as initialization;condition;iteration, and both semicolons are
		/// always written. So i = 0, i &lt; n and i++ give i = 0;i &lt; n;i++, and a header with no
		/// parts gives ;;.
		/// </summary>
		protected override string getIterationExpression(SciLoopStatement loopStatement)
		{
			var sb = new System.Text.StringBuilder(32);
			SciStatement init = loopStatement.Initialization;
			if(init != null)
			{
				sb.Append(init.GetText());
			}
			sb.Append(';');
			SciExpression condition = loopStatement.RepeatCondition;
			if(condition != null)
			{
				sb.Append(condition.GetText());
			}
			sb.Append(';');
			SciStatement iteration = loopStatement.Iteration;
			if(iteration != null)
			{
				sb.Append(iteration.GetText());
			}
			return sb.ToString();
		}
		
		internal override string KindAsString
		{
			
			get
			{
				return "for";
			}
		}
		
		internal override SdaEventType SdaEventType
		{
			
			get
			{
				return SdaEventType.LOOP_START_FOR;
			}
		}
	}
}
