/*
 * Lets the user pick a color in a modal ColorDialog and returns it as the string ColorUtils
 * produces. The incoming string preselects the dialog's color, and a color outside the fixed known
 * set is also pushed into the dialog's custom slots. Custom colors from a confirmed dialog are
 * kept in a static array shared by all instances, so they carry over to later edits.
 * IsModalEditorActive stays set while the dialog is open.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Utils;

namespace Elrevia.Together.Diagram.Basics.Properties
{
	public class ColorEditor : PropertyEditor, IExternalPropertyEditor
	{
		/// <summary>
		/// Shared by every ColorEditor; replaced only when a dialog closes with OK.
		/// </summary>
		private static int[] ourCustomColors = new int[0];
		/// <summary>
		/// Colors preselected as they are; a value found here is not copied into the custom color
		/// slots.
		/// </summary>
		private static Hashset knownColors = new Hashset();

		static ColorEditor()
		{
			knownColors.Add(Color.FromArgb(255, 128, 128));
			knownColors.Add(Color.FromArgb(255, 255, 128));
			knownColors.Add(Color.FromArgb(128, 255, 128));
			knownColors.Add(Color.FromArgb(0, 255, 128));
			knownColors.Add(Color.FromArgb(128, 255, 255));
			knownColors.Add(Color.FromArgb(0, 128, 255));
			knownColors.Add(Color.FromArgb(255, 128, 192));
			knownColors.Add(Color.FromArgb(255, 128, 255));
			knownColors.Add(Color.FromArgb(255, 0, 0));
			knownColors.Add(Color.FromArgb(255, 255, 0));
			knownColors.Add(Color.FromArgb(128, 255, 0));
			knownColors.Add(Color.FromArgb(0, 255, 64));
			knownColors.Add(Color.FromArgb(0, 255, 255));
			knownColors.Add(Color.FromArgb(0, 128, 192));
			knownColors.Add(Color.FromArgb(128, 128, 192));
			knownColors.Add(Color.FromArgb(255, 0, 255));
			knownColors.Add(Color.FromArgb(128, 64, 64));
			knownColors.Add(Color.FromArgb(255, 128, 64));
			knownColors.Add(Color.FromArgb(0, 255, 0));
			knownColors.Add(Color.FromArgb(0, 128, 128));
			knownColors.Add(Color.FromArgb(0, 64, 128));
			knownColors.Add(Color.FromArgb(128, 128, 255));
			knownColors.Add(Color.FromArgb(128, 0, 64));
			knownColors.Add(Color.FromArgb(255, 0, 128));
			knownColors.Add(Color.FromArgb(128, 0, 0));
			knownColors.Add(Color.FromArgb(255, 128, 0));
			knownColors.Add(Color.FromArgb(0, 128, 0));
			knownColors.Add(Color.FromArgb(0, 128, 64));
			knownColors.Add(Color.FromArgb(0, 0, 255));
			knownColors.Add(Color.FromArgb(0, 0, 160));
			knownColors.Add(Color.FromArgb(128, 0, 128));
			knownColors.Add(Color.FromArgb(128, 0, 255));
			knownColors.Add(Color.FromArgb(64, 0, 0));
			knownColors.Add(Color.FromArgb(128, 64, 0));
			knownColors.Add(Color.FromArgb(0, 64, 0));
			knownColors.Add(Color.FromArgb(0, 64, 64));
			knownColors.Add(Color.FromArgb(0, 0, 128));
			knownColors.Add(Color.FromArgb(0, 0, 64));
			knownColors.Add(Color.FromArgb(64, 0, 64));
			knownColors.Add(Color.FromArgb(64, 0, 128));
			knownColors.Add(Color.FromArgb(0, 0, 0));
			knownColors.Add(Color.FromArgb(128, 128, 0));
			knownColors.Add(Color.FromArgb(128, 128, 64));
			knownColors.Add(Color.FromArgb(128, 128, 128));
			knownColors.Add(Color.FromArgb(64, 128, 128));
			knownColors.Add(Color.FromArgb(192, 192, 192));
			knownColors.Add(Color.FromArgb(64, 0, 64));
			knownColors.Add(Color.FromArgb(255, 255, 255));
		}

		public ColorEditor()
			: base("$editor.color", PropertyEditorType.Editable)
		{
		}

		/// <summary>
		/// Packs red into the low byte, green into the next and blue into the third, leaving the
		/// top byte zero, the layout ColorDialog.CustomColors uses. Example: (255, 128, 0) gives
		/// 0x80FF = 33023.
		/// </summary>
		public static int colorToInt(Color clr)
		{
			int i = 0;
			i |= (int)clr.R;
			i |= (int)clr.G << 8;
			i |= (int)clr.B << 16;
			return i;
		}

		public string EditValue(string sValue)
		{
			var colorDlg = new ColorDialog();
			colorDlg.CustomColors = ourCustomColors;
			// A null value skips preselection and leaves the dialog's default color.
			if (sValue != null)
			{
				Color it = ColorUtils.getColorFromString(sValue);
				// A string that yields an empty Color falls back to black.
				if (it.IsEmpty)
				{
					colorDlg.Color = Color.Black;
				}
				else
				{
					if (knownColors.Contains(it))
					{
						colorDlg.Color = it;
					}
					else
					{
						// CustomColors hands back an array, so the list is rebuilt and assigned
						// back. The color is inserted at the front only if it is absent, so
						// reopening with the same color adds no duplicate.
						var arr = new ArrayList(colorDlg.CustomColors);
						int val = colorToInt(it);
						if (!arr.Contains(val))
						{
							arr.Insert(0, val);
							colorDlg.CustomColors = (int[])arr.ToArray(typeof(int));
						}
						colorDlg.Color = it;
					}
				}
			}
			// On Cancel the original string, including null, is returned unchanged.
			string st = sValue;
			IsModalEditorActive = true;
			try
			{
				if (colorDlg.ShowDialog() == DialogResult.OK)
				{
					st = ColorUtils.getColorString(colorDlg.Color);
					// Saves the dialog's slots, including any color inserted above, for the next
					// edit.
					ourCustomColors = colorDlg.CustomColors;
				}
			}
			finally
			{
				// Cleared in finally so the flag is reset even if the dialog throws.
				IsModalEditorActive = false;
			}
			return st;
		}
	}
}
