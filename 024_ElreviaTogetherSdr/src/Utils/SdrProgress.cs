/*
 * Drives the IDE progress indicator while code is analysed and diagrams are generated. start
 * resets the tallies and opens an indicator. advance steps it by one and swaps in a larger
 * indicator as the count nears the total. The three-flag overload sets the count to messages plus
 * blocks and writes all three tallies into the label. Both pump window messages and, on cancel,
 * call finish and throw GenerationCanceledException.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Progress;

namespace Elrevia.Together.Sdr.Utils
{
	public class SdrProgress
	{
		private int myObjectCount;
		private int myMessageCount;
		private int myBlockCount;
		private IIdeProgress myIdeProgerss = null;

		public void start(int total)
		{
			myObjectCount =0;
			myMessageCount =0;
			myBlockCount =0;
			totalCount = total;
			myIdeProgerss = IdeCoreAccess.IdeProgressIndicator.Start(true,total,null,10000);
			last = DateTime.Now;
		}

		const double ADVANCE_COEFF = 1.5;
		const double ADVANCE_BORDER = 0.8;
		int totalCount;
		DateTime last;
		public void mayBeAdvance()
		{
			TimeSpan ts = DateTime.Now.Subtract(last);
			// Seconds is only the seconds component of the span, so 3.5 seconds since the last
			// step qualifies but 2.9 does not.
			if(2<ts.Seconds)
				advance();
		}
		public void advance()
		{
			last = DateTime.Now;
			if (myIdeProgerss != null)
			{
				if(myIdeProgerss.Label == null)
					myIdeProgerss.Label = ResourceGate.loadString("$AnalizingTheCode");
				// With a total of 100, once Count passes 80 the total grows to 150 and a new
				// indicator takes over the old count and label, so the bar does not fill while
				// work remains.
				if(myIdeProgerss.Count > totalCount * ADVANCE_BORDER)
				{
					totalCount = (int)(totalCount * ADVANCE_COEFF);
					IIdeProgress newPrg = IdeCoreAccess.IdeProgressIndicator.Start(true,totalCount,null,0);
					newPrg.Count = myIdeProgerss.Count;
					newPrg.Label = myIdeProgerss.Label;
					myIdeProgerss.Stop();
					myIdeProgerss = newPrg;
				}
				myIdeProgerss.Count = myIdeProgerss.Count+1;
				// Pumping messages here keeps the UI responsive and lets a cancel click reach
				// CancelRequested.
				Application.DoEvents();
				if (myIdeProgerss.CancelRequested)
				{                    
					finish();
					throw new GenerationCanceledException();
				}
			}
		}
		public void advance(bool isObject, bool isMessage, bool isBlock)
		{
			if(isObject) myObjectCount++;
			if(isMessage) myMessageCount++;
			if(isBlock) myBlockCount++;
			Application.DoEvents();
			if (myIdeProgerss != null)
			{
				myIdeProgerss.Count = myMessageCount+myBlockCount;
				myIdeProgerss.Label = string.Format(ResourceGate.loadString("$objects1Messages2StatementBlocks3"),myObjectCount, myMessageCount, myBlockCount);
				if (myIdeProgerss.CancelRequested)
				{                    
					finish();
					throw new GenerationCanceledException();
				}
			}
		}
		public void finish()
		{
			if (myIdeProgerss != null)
			{
				myIdeProgerss.Stop();
				myIdeProgerss = null;
			}
		}
	}
}
