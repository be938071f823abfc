namespace Elrevia.Together.ModelPerformers
{
	/// <summary> Delegate suitable for the <c>FolderChangeEvent</c> event.</summary>
	public delegate void  FolderChangeEventHandler(System.String folder, FolderChangeKind changeKind);
	
	/// <summary> Contains constant for the folder change event.</summary>
	public enum FolderChangeKind
	{
		FOLDER_ADDED,
		FOLDER_REMOVED
	}
}
