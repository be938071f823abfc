/*
 * An owner-drawn, sorted ListBox with fixed 18-pixel rows. Each row shows an IAdvancedListBoxItem
 * as a 16-pixel icon in a left stripe, followed by its text. AddItem, RemoveItem and ClearItems
 * each call CheckHScroll, which recomputes the horizontal scroll extent from the widest item text.
 * OnDrawItem casts every item to IAdvancedListBoxItem.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Elrevia.Together.InternalAPI.UI.Choosers
{
	#region public class AdvancedListBox : ListBox
	public class AdvancedListBox : ListBox
	{
		private static int iconSize = SystemInformation.SmallIconSize.Width + 1;

		private static int BITMAP_SIZE = 16;

		/// <summary>
		/// One pixel of margin on each side of the icon, giving 18.
		/// </summary>
		private static int STRIPE_WIDTH = 1 + BITMAP_SIZE + 1;

		#region public AdvancedListBox()

		public AdvancedListBox()
		{
			this.Sorted = true;
			// 16 + 2 = 18 pixels, leaving one pixel above and below the icon.
			this.ItemHeight = BITMAP_SIZE + 2;
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DrawItem += new DrawItemEventHandler(this.OnDrawItem);
		}
		#endregion
	
		#region private void OnDrawItem(object sender, DrawItemEventArgs e)
		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground(); 
			// The index is negative when there is no item to draw, so only the background is
			// painted.
			if (e.Index < 0) {
				return;
			}
			Brush aBrush = null;
			// The system highlight brush is shared and must not be disposed; the brush made for
			// other rows is disposed after drawing.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
				aBrush = SystemBrushes.HighlightText;
			} else {
				aBrush = new SolidBrush(e.ForeColor);
			}
			Image anImage = ((IAdvancedListBoxItem)this.Items[e.Index]).Image;

			//	Draw image.
			if (anImage != null)
			{
				// With 18-pixel rows, aYCoord is Top + 1 (Top + 2 for row 0), and the icon is
				// drawn one pixel higher. anXCoord is Left + 1, which centres the icon in the
				// stripe.
				int anImageOffset = (e.Index == 0 ? 1 : 0);
				int aYCoord = e.Bounds.Top + (this.ItemHeight - BITMAP_SIZE) / 2 + anImageOffset;
				int anXCoord = e.Bounds.Left + (STRIPE_WIDTH - BITMAP_SIZE) / 2;
				e.Graphics.DrawImage(anImage, anXCoord, aYCoord-1);
			}
			// Draw Text.
			int aVertOffset = (e.Index==0)?2:1;
			e.Graphics.DrawString(
				((IAdvancedListBoxItem)this.Items[e.Index]).Text, 
				e.Font, aBrush, 
				e.Bounds.Left + STRIPE_WIDTH, 
				e.Bounds.Top + aVertOffset, 
				StringFormat.GenericDefault);
			if ((e.State & DrawItemState.Selected) != DrawItemState.Selected) {
				aBrush.Dispose();
			}
			e.DrawFocusRectangle();
		}
		#endregion

		#region public void AddItem(IAdvancedListBoxItem item)
		public void AddItem(IAdvancedListBoxItem item)
		{
			this.Items.Add(item);
			this.CheckHScroll();
		}
		#endregion

		#region public void RemoveItem(IAdvancedListBoxItem item)
		public void RemoveItem(IAdvancedListBoxItem item)
		{
			this.Items.Remove(item);
			this.CheckHScroll();
		}
		#endregion

		#region public void ClearItems()
		public void ClearItems()
		{
			this.Items.Clear();
			this.CheckHScroll();
		}
		#endregion

		#region private void CheckHScroll()
		private void CheckHScroll()
		{
			// Example: if the widest text measures 120 pixels, aMaxWidth becomes 138. A control
			// narrower than 138 gets a scrollbar with extent 138; otherwise the scrollbar is
			// hidden.
			Graphics aGraphics = this.CreateGraphics();
			int aMaxWidth = 0;
			for (int i = 0; i < this.Items.Count; i++) {
				int aTextWidth = (int)(aGraphics.MeasureString(
					this.Items[i].ToString(), this.Font)).Width;
				if (aTextWidth > aMaxWidth) {
					aMaxWidth = aTextWidth;
				}
			}
			aGraphics.Dispose();
			aMaxWidth += STRIPE_WIDTH;
			if (this.Width < aMaxWidth) {
				this.HorizontalScrollbar = true;
				this.HorizontalExtent = aMaxWidth;
			} else {
				this.HorizontalScrollbar = false;
			}
		}
		#endregion
	}
	#endregion
}
