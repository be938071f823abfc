namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum INNER_OUTER_SPACE
	{
		/// <summary>
		/// Starts at 0; AsIs keeps existing spacing.
		/// </summary>
		None = 0,
		InnerOnly = 1,
		OuterOnly = 2,		
		InnerAndOuter = 3,
		AsIs = 4,
	}
}
