using System;
using System.Drawing;
using System.Text;

namespace Elrevia.Together.OpenAPI3.Utils {
	/// <summary>
	/// A utility class for parsing bounds.
	/// </summary>
	public class BoundsUtil {
		/// <summary>
		/// Creates the bounds string from a Rectangle.
		/// </summary>
		/// <param name="bounds">The specified bounds.</param>
		/// <returns>The String that contains bounds information.</returns>
		public static string createBoundsFromPositions(Rectangle bounds) {
			StringBuilder sb = new StringBuilder();
			// Output is "X,Y,Width,Height" with no spaces, e.g. a rectangle at 10,20 sized 30x40
			// gives "10,20,30,40". ToString uses the current culture.
			sb.Append(bounds.X.ToString() + ",");
			sb.Append(bounds.Y.ToString() + ",");
			sb.Append(bounds.Width.ToString() + ",");
			sb.Append(bounds.Height.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Creates a Rectangle from a bounds string.
		/// </summary>
		/// <param name="bounds">The specified bounds.</param>
		/// <returns>The Rectangle that contains positions and sizes information.</returns>
		public static Rectangle createPositionsFromBounds(string bounds) {
			// split bounds
			int[] arr = { 0, 0, 0, 0 };
			// Null input gives Rectangle.Empty, which is all zeros, the same as an unparsable
			// token count.
			if (bounds == null) {
				// return "empty" Rectangle
				return Rectangle.Empty; 
			}
			string[] arrStr = bounds.Split(new Char[] { ',' });
			// Any count other than four tokens leaves every value at 0, so "1,2,3" yields a zero
			// rectangle.
			if (arrStr.Length == 4) {
				// if we have 4 tokens
				for (int n = 0; n < 4; n++) {
					// set the array elements to the string value
					try {
						// An empty token becomes -1 rather than 0, e.g. "5,,7,8" gives X=5, Y=-1,
						// Width=7, Height=8.
						arr[n] = arrStr[n].Length == 0 ? -1 : Convert.ToInt32(arrStr[n]);
					} catch (Exception) {
						// A token that fails to convert also becomes -1, matching the empty-token
						// case; the other tokens are still parsed.
						arr[n] = -1;
					}
				}
			}
			return new Rectangle(arr[0], arr[1], arr[2], arr[3]);
		}
	}
}
