/*
 * Holds the string keys that name shape style states; the struct has no instance fields, only
 * these nine static strings.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	public struct StyleStates
	{
		public static string BACKGROUND = "Background";
		public static string FOREGROUND = "Foreground";
		public static string GRADIENT = "Gradient";
		public static string CUT = "Cut";
		public static string STATIC = "Static";
		public static string ABSTRACT = "Abstract";
		public static string HYPERLINK = "Hyperlink";
		public static string INNERMEMBER_SELECTION = "IMSelection";
		public static string REQUIREMENT = "Requirement";
	}
}
