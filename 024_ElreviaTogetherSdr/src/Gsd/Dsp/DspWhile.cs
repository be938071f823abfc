/*
 * Describes a while loop in the diagram event tree and reports itself as a while-loop start event.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
	internal class DspWhile : DspLoopBody
	{
		
		internal DspWhile(DspEvent parentEvent, SciStatement bodyStatement, SciLoopStatement loopStatement) : base(parentEvent, bodyStatement, loopStatement)
		{
		}
		
		/// <summary>
		/// Returns the repeat condition text, or an empty string when the loop has no condition.
		/// </summary>
		protected override string getIterationExpression(SciLoopStatement loopStatement)
		{
			SciExpression condition = loopStatement.RepeatCondition;
			if(condition != null)
			{
				return condition.GetText();
			}
			return string.Empty;
		}
		
		internal override string KindAsString
		{
			
			get
			{
				return "while";
			}
		}
		
		internal override SdaEventType SdaEventType
		{
			
			get
			{
				return SdaEventType.LOOP_START_WHILE;
			}
		}
	}
}
