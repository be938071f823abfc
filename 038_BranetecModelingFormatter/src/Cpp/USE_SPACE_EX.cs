using System;

namespace Branetec.Modeling.Formatter.Cpp
{
	/// <summary>
	/// Flags defines whether the space is needed after those keyword
	/// </summary>
	public enum USE_SPACE_EX
	{
		UNKNOWN=-1,
		None=0,
		BeforeOnly=1,
		AfterOnly=2,
		BeforeAndAfter=3,
		AsIs=4
	}
}
