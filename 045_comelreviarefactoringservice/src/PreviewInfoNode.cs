using Elrevia.SCI;

namespace com.elrevia.refactoring.service
{
	/// <summary>
	/// Kind of a preview node; it picks the node's icon.
	/// </summary>
	public enum NodeKind
	{
		ROOT,
		FILE,
		TEXT,
		WARNING,
		INFO,
		ERROR
	}

	/// <summary>
	/// Where a preview node leads in the source: a file and a text range. FileQualifiedName
	/// names the file also when File is null, as for a file the refactoring creates.
	/// </summary>
	public interface OpenInfo
	{
		SciFile File { get; }

		string FileQualifiedName { get; }

		int Start { get; }

		int End { get; }
	}

	/// <summary>
	/// One node of the refactoring preview tree. getOpenInfo gives the location before the
	/// refactoring, or after it when after is true; null when there is none.
	/// </summary>
	public interface PreviewInfoNode
	{
		string Text { get; }

		NodeKind Kind { get; }

		int ChildCount { get; }

		PreviewInfoNode getChild( int index );

		OpenInfo getOpenInfo( bool after );
	}
}
