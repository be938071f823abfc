namespace Elrevia.Together.DesignPatterns
{
	/// <summary>
	/// Text helpers for the labels the pattern shapes show.
	/// </summary>
	internal static class StringUtils
	{
		/// <summary>
		/// The text without its leading underscores ("_Observer" gives "Observer"); null stays null.
		/// </summary>
		public static string removeLeadingUnderscore(string text)
		{
			return text == null ? null : text.TrimStart('_');
		}
	}
}
