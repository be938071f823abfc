using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.UI
{
	/// <summary>
	/// Owner-drawn menu item in the IDE's menu style: an icon column at the left, the caption, and
	/// the shortcut text at the right.
	/// </summary>
	public class VsStyleMenuItem : MenuItem
	{
		private const int ICON_COLUMN_WIDTH = 22;
		private const int ICON_SIZE = 16;
		private const int SHORTCUT_GAP = 24;
		private const int SEPARATOR_HEIGHT = 3;

		private Image myIcon;
		private int myShortcutCode;

		public VsStyleMenuItem(string text) : base(text)
		{
			OwnerDraw = true;
		}

		public VsStyleMenuItem(string text, EventHandler onClick) : base(text, onClick)
		{
			OwnerDraw = true;
		}

		/// <summary>
		/// Image drawn in the icon column; null leaves the column empty.
		/// </summary>
		public Image Icon
		{
			get { return myIcon; }
			set { myIcon = value; }
		}

		/// <summary>
		/// Key combination (a <see cref="Keys"/> value) shown at the right of the caption; 0 shows none.
		/// </summary>
		public int ShortcutCode
		{
			get { return myShortcutCode; }
			set { myShortcutCode = value; }
		}

		private bool IsSeparator
		{
			get { return Text == "-"; }
		}

		private bool IsTopLevel
		{
			get { return Parent is MainMenu; }
		}

		/// <summary>
		/// Text of the shortcut, e.g. "Ctrl+Shift+F"; empty when there is none.
		/// </summary>
		public string ShortcutText
		{
			get
			{
				if (myShortcutCode == 0)
				{
					return string.Empty;
				}
				return TypeDescriptorConverter.ConvertToString((Keys)myShortcutCode);
			}
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem(e);
			if (IsSeparator)
			{
				e.ItemHeight = SEPARATOR_HEIGHT;
				e.ItemWidth = 0;
				return;
			}
			Font font = SystemInformation.MenuFont;
			SizeF textSize = e.Graphics.MeasureString(Text, font);
			int width = (int)textSize.Width;
			if (!IsTopLevel)
			{
				width += ICON_COLUMN_WIDTH;
				string shortcut = ShortcutText;
				if (shortcut.Length > 0)
				{
					width += SHORTCUT_GAP + (int)e.Graphics.MeasureString(shortcut, font).Width;
				}
			}
			e.ItemWidth = width;
			e.ItemHeight = Math.Max(SystemInformation.MenuHeight, ICON_SIZE + 4);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			Graphics g = e.Graphics;
			Rectangle bounds = e.Bounds;
			bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

			g.FillRectangle(SystemBrushes.Menu, bounds);
			if (!IsTopLevel)
			{
				g.FillRectangle(SystemBrushes.Control, bounds.Left, bounds.Top, ICON_COLUMN_WIDTH, bounds.Height);
			}

			if (IsSeparator)
			{
				int y = bounds.Top + bounds.Height / 2;
				g.DrawLine(SystemPens.ControlDark, bounds.Left + ICON_COLUMN_WIDTH + 2, y, bounds.Right, y);
				return;
			}

			if (selected && Enabled)
			{
				Rectangle highlight = new Rectangle(bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
				g.FillRectangle(SystemBrushes.Highlight, highlight);
			}

			if (!IsTopLevel)
			{
				int iconX = bounds.Left + (ICON_COLUMN_WIDTH - ICON_SIZE) / 2;
				int iconY = bounds.Top + (bounds.Height - ICON_SIZE) / 2;
				if (myIcon != null)
				{
					if (Enabled)
					{
						g.DrawImage(myIcon, iconX, iconY, ICON_SIZE, ICON_SIZE);
					}
					else
					{
						ControlPaint.DrawImageDisabled(g, myIcon, iconX, iconY, SystemColors.Menu);
					}
				}
				else if (Checked)
				{
					ControlPaint.DrawMenuGlyph(g, new Rectangle(iconX, iconY, ICON_SIZE, ICON_SIZE), MenuGlyph.Checkmark);
				}
			}

			Brush textBrush;
			if (!Enabled)
			{
				textBrush = SystemBrushes.GrayText;
			}
			else if (selected)
			{
				textBrush = SystemBrushes.HighlightText;
			}
			else
			{
				textBrush = SystemBrushes.MenuText;
			}

			Font font = SystemInformation.MenuFont;
			using (StringFormat format = new StringFormat())
			{
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				format.LineAlignment = StringAlignment.Center;
				int textLeft = IsTopLevel ? bounds.Left : bounds.Left + ICON_COLUMN_WIDTH + 2;
				RectangleF textRect = new RectangleF(textLeft, bounds.Top, bounds.Right - textLeft, bounds.Height);
				g.DrawString(Text, font, textBrush, textRect, format);

				string shortcut = ShortcutText;
				if (!IsTopLevel && shortcut.Length > 0)
				{
					format.Alignment = StringAlignment.Far;
					RectangleF shortcutRect = new RectangleF(textLeft, bounds.Top, bounds.Right - textLeft - 8, bounds.Height);
					g.DrawString(shortcut, font, textBrush, shortcutRect, format);
				}
			}
		}

		private static readonly System.ComponentModel.TypeConverter TypeDescriptorConverter =
			System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys));
	}
}
