/*
 * Names every style property as a string key, and each field's value equals its own name. All
 * style tables in this document use these keys. Hashtable compares strings by value, so a literal
 * with the same text finds the same entry. The keys carry no type: the writer of a value sets its
 * type, such as float for FontSize and int for ShadowWidth in DefaultStyle.
 */
namespace Elrevia.Together.DrawingSurface {
public struct ShapeStyleProperties {
		// Font
		public static string FontSize = "FontSize";
		public static string FontName = "FontName";

		public static string FontStyleBold   = "FontStyleBold";
		public static string FontStyleItalic = "FontStyleItalic";
		public static string FontStyleUnderline   = "FontStyleUnderline";
		public static string FontStyleStrikeout = "FontStyleStrikeout";
		public static string FontSizeDiff = "FontSizeDiff";

		// General colors
		public static string BackColor    = "BackColor";
		public static string ForeColor    = "ForeColor";

		public static string GradientColor1    = "GradientColor1";
		public static string GradientColor2    = "GradientColor2";
		public static string GradientOn        = "GradientOn";

		public static string GradientMode    = "GradientMode";
		public static string GradientForward    = "GradientForward";

		public static string DrawBorder   = "DrawBorder";
		public static string DrawShadow   = "DrawShadow";
		public static string CanDropShadow = "CanDropShadow";

		public static string ShadowWidth = "ShadowWidth";
		public static string ShadowColor = "ShadowColor";

		public static string BackOpacity   = "BackOpacity";
		public static string ForeOpacity   = "ForeOpacity";

		// Borders
		public static string LineWidth = "LineWidth";
		public static string LineStyle = "LineStyle";
    public static string LinePattern = "LinePattern";
	}
}
