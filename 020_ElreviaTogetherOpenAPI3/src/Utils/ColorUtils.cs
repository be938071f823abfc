using System;
using System.Drawing;
using System.Text;

namespace Elrevia.Together.OpenAPI3.Utils {
	/// <summary>
	/// A utility class for parsing colors strings.
	/// </summary>
	public class ColorUtils {
		/// <summary>
		/// Creates a string representation for the specified color.
		/// </summary>
		/// <param name="clr">A color.</param>
		/// <returns>A string representation for the specified color.</returns>
		public static string getColorString(Color clr) {
			StringBuilder sb = new StringBuilder();
			// Alpha is dropped, and the parts are joined with comma and space, e.g. "255, 64, 0".
			sb.Append(clr.R);
			sb.Append(", ");
			sb.Append(clr.G);
			sb.Append(", ");
			sb.Append(clr.B);
			return sb.ToString();
		}

		/// <summary>
		/// Gets a color from the specified string.
		/// </summary>
		/// <param name="cStr">A string.
		/// It can be of form (r,g,b) where r,g,b the color values in RGB systemor possibly the name of the color.
		/// For example (10, 90, 20), (255, 64, 0) or Black, Blue etc.</param>
		/// <returns>A color object.
		/// If the string could not be parsed Color.Empty is returned.</returns>
		public static Color getColorFromString(string cStr) {
			// Null, empty and whitespace-only input all return Color.Empty before any parsing.
			if ((cStr == null) || (cStr.Trim().Length == 0)) {
				return Color.Empty;
			}

			// FromName never throws on unknown names; it returns a color with all components zero,
			// which the alpha test below detects.
			Color clr = Color.FromName(cStr);

			// Zero alpha marks an unknown name, so only then is the text tried as three
			// comma-separated numbers; a known name wins over the numeric form.
			if (clr.A == 0) {
				bool exception = false;
				// try (r, g, b)
				string[] arrStr = cStr.Split(new char[] { ',' });

				// Exactly three tokens are needed; four tokens such as an alpha value are not
				// accepted and fall through to Empty.
				if (arrStr.Length == 3) {
					int[] argb = new int[3];
					for (int n = 0; n < 3; n++) {
						// try reading each token
						try {
							argb[n] = Convert.ToInt32(arrStr[n].Trim());
							if ((argb[n] < 0) || (argb[n] > 255)) {
								throw new FormatException();
							}
						} catch (Exception) {
							argb[n] = 0;
							// The first bad token stops parsing and leaves clr as the unknown-name
							// color, which is then turned into Empty.
							exception = true;
							break;
						}
					}

					if (!exception) {
						// Every value was checked above to lie within 0 to 255, so FromArgb cannot
						// throw here.
						clr = Color.FromArgb(argb[0], argb[1], argb[2]);
					}
				}
			}

			// Transparent-looking results, including the named color whose alpha is zero, are
			// reported as Color.Empty.
			if (clr.A == 0) {
				return Color.Empty;
			}

			return clr;
		}

		/// <summary>
		/// Normalizes input to the "r, g, b" form, e.g. "Red" gives "255, 0, 0"; unparsable input
		/// returns an empty string.
		/// </summary>
		public static string validateColorString(string cStr) {
			// if color is (r, g, b)
			Color clr = getColorFromString(cStr);
			if (clr.IsEmpty) {
				return "";
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(clr.R.ToString());
			sb.Append(", ");
			sb.Append(clr.G.ToString());
			sb.Append(", ");
			sb.Append(clr.B.ToString());
			return sb.ToString();
		}
		/// <summary>
		/// Gets color name for the specified string.
		/// </summary>
		/// <param name="cStr">A string that name the color.</param>
		/// <returns>The color name.</returns>
		public static string getColorName(string cStr) {
			Color clr = getColorFromString(cStr);
			// A numeric string gives a color that is not named even if it matches a known color,
			// so the input text is returned unchanged.
			if (clr.IsNamedColor) {
				return clr.Name;
			} else {
				return cStr;
			}
		}
	}
}
