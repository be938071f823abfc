/*
 * Describes a do-while loop in the diagram event tree. It renders the loop condition as text and
 * reports itself as a do-while loop start event to the shared loop base.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
	internal class DspDo : DspLoopBody
	{
		
		internal DspDo(DspEvent parentEvent, SciStatement bodyStatement, SciLoopStatement loopStatement) : base(parentEvent, bodyStatement, loopStatement)
		{
		}
		
		/// <summary>
		/// The repeat condition text is appended as is, and the exit condition is wrapped in
		/// Not(...), so an exit condition x &gt; 3 gives Not(x &gt; 3).
		/// </summary>
		protected override string getIterationExpression(SciLoopStatement loopStatement)
		{
			var sb = new System.Text.StringBuilder(32);
			SciExpression condition = loopStatement.RepeatCondition;
			if(condition != null)
			{
				sb.Append(condition.GetText());
			}
			SciExpression exitCondition = loopStatement.ExitCondition;
			if(exitCondition != null)
			{
				sb.Append("Not(" + exitCondition.GetText() + ")");
			}
			return sb.ToString();
		}
		
		internal override string KindAsString
		{
			
			get
			{
				return "do while";
			}
		}
		
		internal override SdaEventType SdaEventType
		{
			
			get
			{
				return SdaEventType.LOOP_START_DO;
			}
		}
	}
}
