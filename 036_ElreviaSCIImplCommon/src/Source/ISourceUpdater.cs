using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common.Source
{
	/// <summary>
	/// Source updater interface
	/// </summary>
	public interface ISourceUpdater
	{
		/// <summary>
		/// Called with the file to bring up to date; no result is returned.
		/// </summary>
		void Update(SourceFile file);
	}
}
