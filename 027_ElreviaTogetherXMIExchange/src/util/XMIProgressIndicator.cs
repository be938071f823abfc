using System;
using System.Windows.Forms;

namespace Elrevia.Together.XMIExchange.util
{
	
	using Elrevia.Together.OpenAPI3.IDECore.Progress;
	using IdeCoreAccess = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess;
	
	/// <summary>
	/// One shared indicator; getProgress with arguments resets its steps and label, so two jobs
	/// cannot use it at once.
	/// </summary>
	public class XMIProgressIndicator
	{
		public static bool CANCELABLE = true; //for local tests; redefinition needed
		/// <summary>
		/// Default count value kept for callers that expect it.
		/// </summary>
		public static int COUNT = 900; //for compatibility reasons
		/// <summary>
		/// "{2} {3}%" is the pattern handed to the IDE progress indicator at start.
		/// </summary>
		public static System.String PATTERN = "{2} {3}%";
		private static XMIProgressIndicator myXMIProgress = null;

		private IIdeProgress myProgress;
		private int stepsCount;
		private int curStepNumber;
		private int curStepTotal;
		private String label;
		private bool isStopped = true;

		private String labelFormat = "Step {0} of {1}: {2}";
		/// <summary>
		/// Divisor for counts: 1, or 16384 for totals above 1638400, which keeps step counts small.
		/// </summary>
		private int precision = 1; // progress step length, must be 2^n
		private int p;

		protected internal XMIProgressIndicator()
		{
		}
		
		public static XMIProgressIndicator getProgress()
		{
			if (myXMIProgress == null)
			{
				myXMIProgress = new XMIProgressIndicator();
			}
			return myXMIProgress;
		}
		
		/// <summary> Sets up a new progress indicator with a number of time-intensive steps,
		/// The caller then invokes progress.setProgress(),
		/// throwing CancelException if it returns false, which inidcates cancellation.
		/// </summary>
		public static XMIProgressIndicator getProgress(int stepsCount, System.String labelFormat, System.String firstStepLabel)
		{
			getProgress();
			myXMIProgress.stepsCount = stepsCount;
			myXMIProgress.labelFormat = labelFormat;
			myXMIProgress.label = firstStepLabel;
			myXMIProgress.curStepNumber = 0;
			myXMIProgress.precision = 1;
			return myXMIProgress;
		}
		
		public virtual void  start()
		{
			stop();
			// A running indicator is stopped first, so each start opens a fresh one; each start
			// advances the step number shown in the label.
			myProgress = IdeCoreAccess.IdeProgressIndicator.Start(CANCELABLE, curStepTotal + 1, PATTERN);
			isStopped = false;
			curStepNumber++;
			setLabel(label);
			p = 0;
		}
		
		public virtual void  start(int count)
		{
			setCounterTotal(count);
			start();
		}

		public virtual void  stop()
		{
			if (myProgress != null && !isStopped)
				if (myProgress.Started) myProgress.Stop();
			myProgress = null;
			isStopped = true;
		}

		public virtual void  setLabel(System.String label)
		{
			this.label = label;
			if (isStopped)
				return ;
			if (label == null)
				label = "";
			// The label is stored even while stopped, so it appears once the next start is called.
			myProgress.Label = composeLabel(label);
		}

        /// <summary>
        /// Sets progress count value
        /// </summary>
		private void  setCountValue(int count)
		{
			if (isStopped)
				return ;
			myProgress.Count = count;
		}

        /// <summary>
        /// Sets progress lable nad progress count value.
        /// This method also calls Application.DoEvents() every 20 calls.
        /// </summary>
		public virtual void  setProgress(System.String label, int count)
		{
			// Cancellation is checked before everything else, so even a repeated count throws
			// CancelException once the user cancels.
			if (myProgress != null && myProgress.CancelRequested)
			{
				throw new CancelException("canceled");
			}
			if (myProgress != null && count == myProgress.Count)
				return ;
			setLabel(label);
			setCountValue(count);
			// Window messages are processed on every 21st call so the UI stays responsive and the
			// cancel button can be seen.
			if ((p++) == 20)
			{
				p = 0;
				Application.DoEvents();
			}
		}
		
		private void  setStepsCount(int count)
		{
			stepsCount = count;
			curStepNumber = 0;
		}
		
		
		protected internal virtual System.String composeLabel(System.String label)
		{
			// With the default format, step 2 of 4 labelled "Read" shows "Step 2 of 4: Read".
			return System.String.Format(labelFormat, new System.Object[]{System.Convert.ToString(curStepNumber), System.Convert.ToString(stepsCount), label});
		}
		
        /// <summary>
        /// Computes and keeps total number of progress steps for given counter
        /// </summary>
		public virtual void  setCounterTotal(int total)
		{
			// E.g. a total of 2000000 gives precision 16384 and 122 steps; callers scale counts
			// with measureCount.
			precision = total > 1638400?16384:1;
			curStepTotal = total / precision;
		}
		
		public virtual int getCurStepTotal()
		{
			return curStepTotal;
		}
		
		public virtual int getCurStepCount()
		{
			// Throws if called while no indicator is running, since myProgress is null then.
			return myProgress.Count;
		}
		
		public virtual int measureCount(int count)
		{
			return count / precision;
		}
	}
}
