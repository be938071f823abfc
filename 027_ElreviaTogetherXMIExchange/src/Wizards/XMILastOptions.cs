using System;

namespace Elrevia.Together.XMIExchange.Wizards
{
	/// <summary>
	/// Store last options for export/import wizards.
	/// </summary>
	[Serializable]
	public class XMILastOptions
	{
		/// <summary>
		/// The -1 and the empty string are the values held before any option has been saved.
		/// </summary>
		internal int specific = -1;
		internal string encoding = "";
	}
}
