namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_ARRAY_CASE
	{
		/// <summary>
		/// Starts at 0; OnlyMainElems is the sole option beyond AsIs.
		/// </summary>
		No = 0,
		Yes = 1,
		AsIs = 2,
		OnlyMainElems = 3,
	}
}
