using System.Runtime.Serialization;

namespace Branetec.Modeling.Formatter.Cpp
{
	/// <summary>
	/// Formatting aggressive levels
	/// </summary>
	public enum Level
	{
		NONE=0,
		VERYLIGHT=1,
		LIGHT=2,
		DEEP=3,
		NIVEAUX=NONE
	};
};
