namespace com.elrevia.refactoring.service.ui
{
	/// <summary>
	/// Kind of a message box; it picks the icon.
	/// </summary>
	public enum MBType
	{
		INFO,
		WARNING,
		ERROR
	}
}
