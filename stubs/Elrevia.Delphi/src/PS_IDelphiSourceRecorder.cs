namespace Elrevia.Delphi
{
	#region IErrorNode interface definition
	public interface IErrorNode
	{
		void RecordFreeNodes(System.Collections.IList freeNodes);
	}
	#endregion

	#region IMessageReporter interface definition
	public interface IMessageReporter
	{
		/// <summary>
		/// Reports an error range given as start and end positions in the file the marker
		/// identifies.
		/// </summary>
		void Error(string errorMessage, int fileMarker, int start, int end);
	}
	#endregion

	#region ISourceProvider interface definition
	public interface ISourceProvider
	{
		/// <summary>
		/// Returns the next piece of source text for the parser to consume.
		/// </summary>
		SourcePiece GetNext();
		int FilenameKey { get; }
		string Filename { get; }
		string Text{get;} 		// identifier text.
	}
	#endregion

	#region ISourceRecorder interface definition
	public interface ISourceRecorder
	{
		/// <summary>
		/// Records where a line begins, so later positions can be turned into line numbers.
		/// </summary>
		void RecordLine(int fileMarker, int offset);
		void RecordComment(CommentNode node);
	}
	#endregion

	#region ISourceProviderCreator interface definition
	public interface ISourceProviderCreator
	{
		/// <summary>
		/// Opens a source by file name, so included files can be read through the same interface.
		/// </summary>
		ISourceProvider OpenSource(string filename);
    }
	#endregion
}
