/*
 * Names of style states held as static strings and grouped in a struct, so code refers to them as
 * StyleStates.BACKGROUND and so on.
 */
namespace Elrevia.Together.Diagram
{
	public struct StyleStates
	{
		public static string BACKGROUND				= "Background";
		public static string FOREGROUND				= "Foreground";
		public static string GRADIENT				= "Gradient";
		public static string CUT					= "Cut";
		public static string STATIC					= "Static";
		public static string ABSTRACT				= "Abstract";
		public static string HYPERLINK				= "Hyperlink";
		public static string INNERMEMBER_SELECTION	= "IMSelection";
		public static string REQUIREMENT			= "Requirement";
	}
}
