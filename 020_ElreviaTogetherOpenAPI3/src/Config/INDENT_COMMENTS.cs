namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum INDENT_COMMENTS
	{
		/// <summary>
		/// Starts at 0, like the other formatter enums.
		/// </summary>
		No = 0,
		Yes = 1,
		WithAdditionalIndent = 2,
	}
}
