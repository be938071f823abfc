namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_CASE
	{
		/// <summary>
		/// Starts at 0; AsIs keeps existing line breaks.
		/// </summary>
		No = 0,
		Yes = 1,
		AsIs = 2,
	}
}
