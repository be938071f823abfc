/*
 * Declares one visit method for each kind of event in the parsed call structure. Each method takes
 * the event and an untyped argument and returns an untyped result. DspToGsdVisitor implements it,
 * using the argument as the parent diagram event and returning the created message from
 * visitMessage.
 */
using System;
using Elrevia.Together.Sdr.Gsd.Dsp;

namespace Elrevia.Together.Sdr.Gsd
{
	/// <summary> The visitor that travers through the DspEvent structure.
	/// </summary>
	internal abstract class DspEventVisitor
	{
		internal abstract Object visitEvent(DspEvent processingEvent, Object o);

		internal abstract Object visitMessage(DspMessage message, Object o);

		internal abstract Object visitIfEvent(DspIfBlock ifBlock, Object o);

		internal abstract Object visitIteration(DspLoopBody iteration, Object o);

		internal abstract Object visitForeach(DspForeach iteration, Object o);

		internal abstract Object visitTryBlock(DspTryBlock tryBlock, Object o);

		internal abstract Object visitCatchBlock(DspCatchBlock catchBlock, Object o);

		internal abstract Object visitFinallyBlock(DspFinallyBlock finallyBlock, Object o);

		internal abstract Object visitSwitchBlock(DspSwitchBlock finallyBlock, Object o);

		internal abstract Object visitCaseBlock(DspCaseBlock finallyBlock, Object o);

		internal abstract Object visitDefault(DspDefault defaultBlock, Object o);
	}
}
