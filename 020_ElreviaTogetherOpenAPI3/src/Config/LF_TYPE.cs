namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_TYPE
	{
		/// <summary>
		/// SystemDefault is 0, so an unset value means system default.
		/// </summary>
		SystemDefault = 0,
		Windows = 1,
		Unix = 2,
		Mac = 3,
	}
}
