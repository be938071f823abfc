namespace com.elrevia.refactoring.plugins.diagnostic
{
	/// <summary>
	/// Times a search for the trace; made running or stopped.
	/// </summary>
	public class StopWatch
	{
		private System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

		public StopWatch(bool running)
		{
			if (running)
				watch.Start();
		}
	}
}
