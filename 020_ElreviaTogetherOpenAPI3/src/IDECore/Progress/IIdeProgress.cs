/*
 * A handle on running progress. Count and label can be set separately or together, the handle can
 * be stopped, and it reports whether cancel was requested.
 */
namespace Elrevia.Together.OpenAPI3.IDECore.Progress
{
///<exclude/>
	public interface IIdeProgress
	{
		bool Started { get; }
		void Stop();

		int Count { get; set; }
		string Label { get; set; }
		void SetProgress(int count, string label);

		bool CancelRequested { get; }
	}
}
