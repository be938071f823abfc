namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum DiagramDetail
	{
		/// <summary>
		/// Values start at 1, so 0 is not a valid detail level.
		/// </summary>
		Analysis = 1,
		Design = 2,
		Implementation = 3,
		Medium = Design,
		High = Implementation,
		Names = Analysis,
		AttributesAndOperations = Design,
		Details = Implementation,
	}
}
