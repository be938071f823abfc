namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum ERMsMode
	{
		/// <summary>
		/// Starts at 1; 0 is not a defined mode.
		/// </summary>
		ToAnObject = 1,
		ToObjectsOfAClass = 2,
		// Spellings of the sequence diagram generation (024)
		EM_PATH_DIRECT = ToAnObject, SD_CHILD_BASED = ToObjectsOfAClass,
	}
}
