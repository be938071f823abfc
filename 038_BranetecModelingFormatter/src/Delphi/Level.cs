namespace Branetec.Modeling.Formatter.Delphi
{
	/// <summary>
	/// Formatting aggressive levels
	/// </summary>
	public enum Level
	{
		NONE=0,
		VERYLIGHT=1,
		LIGHT=2,
		DEEP=3
	};
};
