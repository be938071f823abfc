/*
 * Connects the analyzer's JobControl to the IDE progress indicator, which runs from 0 to 100 and
 * starts when this object is constructed. Each call pumps pending UI events so the IDE stays
 * responsive during long work.
 */
using System;
using System.Windows.Forms;
using com.elrevia.sapient.core;
using Elrevia.Together.OpenAPI3.IDECore;

namespace Elrevia.Together.QAui.AuditView
{
	class Progress : JobControl
	{
		private Elrevia.Together.OpenAPI3.IDECore.Progress.IIdeProgress pi;

		internal Progress(string type) {
			Application.DoEvents();
			pi = IdeCoreAccess.IdeProgressIndicator.Start(true, 100, QAResources.GetString(type+".progress.completed"), 0);
		}

		public override void complete(int completed) {
			Application.DoEvents();

			try
			{
				// Values above 100 are clamped, e.g. 130 shows as 100.
				pi.Count = Math.Min(completed, 100);
			}
			catch(Exception e)
			{
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG)
				{
					Tracer.Trace(Tracer.DEBUG, "Progress cannot set new completed value:"+completed, e);
				}
			}

			// An IDE cancel request becomes a JobControl cancel, which callers read through
			// Canceled.
			if (pi.CancelRequested)
				cancel();

			Application.DoEvents();
		}

		public override void start(string task) {
			Application.DoEvents();
		}

		public override void subTask(string name) {
			Application.DoEvents();
		}

		public void stop() {
			pi.Stop();
			base.cancel();
		}
	}
}
