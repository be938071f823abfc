namespace Elrevia.Together.XMIExchange.util
{
	/// <summary>
	/// Text helpers of the reader and writer.
	/// </summary>
	public class TextUtil
	{
		/// <summary>
		/// Replaces every occurrence of what in text; a null or empty text or an empty what gives
		/// the text back as it is.
		/// </summary>
		public static string replace(string text, string what, string with)
		{
			if (text == null || text.Length == 0 || what == null || what.Length == 0)
				return text;
			return text.Replace(what, with == null ? string.Empty : with);
		}
	}
}
