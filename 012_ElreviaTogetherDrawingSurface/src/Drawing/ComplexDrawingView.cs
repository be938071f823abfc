using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface.Drawing
{
	/// <summary>
	/// A drawing view with a tool button in the bottom-right corner between the scrollbars, a
	/// toolbar shown above that button on request, and an overview panel anchored to the
	/// bottom-right corner.
	/// </summary>
	public class ComplexDrawingView : DrawingView
	{
		private Button myToolButton;
		private Overview myOverview;
		private Control myToolbarControl;

		public ComplexDrawingView() : base()
		{
		}

		/// <summary>
		/// Called by the base constructor; the corner holds the tool button and the overview.
		/// </summary>
		protected override Control[] createServiceControls()
		{
			myToolButton = new Button();
			myToolButton.FlatStyle = FlatStyle.Flat;
			myToolButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Size corner = BottomRightAreaSize;
			myToolButton.Bounds = new Rectangle(Bounds.Right - corner.Width, Bounds.Bottom - corner.Height,
				corner.Width, corner.Height);
			myOverview = getOverview();
			myOverview.Visible = false;
			return new Control[] { myToolButton, myOverview };
		}

		protected virtual Overview getOverview()
		{
			return new Overview(this);
		}

		public Overview Overview
		{
			get { return myOverview; }
		}

		public Button ToolButton
		{
			get { return myToolButton; }
		}

		protected void setToolbarControl(Control toolbar)
		{
			if (myToolbarControl != null)
			{
				Controls.Remove(myToolbarControl);
			}
			myToolbarControl = toolbar;
			if (myToolbarControl != null)
			{
				myToolbarControl.Visible = false;
				Controls.Add(myToolbarControl);
			}
		}

		/// <summary>
		/// The toolbar opens right-aligned just above the tool button.
		/// </summary>
		protected void showToolbar()
		{
			if (myToolbarControl == null)
			{
				return;
			}
			Size size = myToolbarControl.GetPreferredSize(Size.Empty);
			myToolbarControl.Bounds = new Rectangle(Math.Max(0, myToolButton.Right - size.Width),
				Math.Max(0, myToolButton.Top - size.Height), size.Width, size.Height);
			myToolbarControl.Visible = true;
			myToolbarControl.BringToFront();
		}

		protected void hideToolbar()
		{
			if (myToolbarControl != null)
			{
				myToolbarControl.Visible = false;
			}
		}

		protected override void OnSizeChanged(EventArgs evt)
		{
			base.OnSizeChanged(evt);
			// The overview keeps its hidden tab just inside the scrollbars, left of the tool button.
			if (myOverview != null && !myOverview.Shown && Width > 0 && Height > 0)
			{
				myOverview.Size = myOverview.HiddenSize;
				myOverview.setHidden();
				Size corner = BottomRightAreaSize;
				myOverview.Location = new Point(Width - corner.Width - myOverview.Width, Height - corner.Height - myOverview.Height);
				myOverview.Visible = true;
			}
		}
	}
}
