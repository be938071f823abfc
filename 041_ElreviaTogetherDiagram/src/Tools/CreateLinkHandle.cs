/*
 * Shows a small arrow icon beside a node; pressing it starts creating an incoming or outgoing
 * link. The icon sits on one side of the owner. While the pointer hovers, the side is recomputed
 * from the pointer position and from which sides still fit in the visible view. A PositionTimer
 * applies the side change after a delay. The first MouseDown builds a link tool through
 * getLinkTool, and mouse, key and scroll events then go to that tool until deactivate drops it.
 * The two images are mirrored or rotated to suit the side.
 */
namespace Elrevia.Together.Diagram.Tools
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Handles;
	using Elrevia.Together.DrawingSurface.Util;

	public abstract class CreateLinkHandle : AbstractHandle 
	{
		/// <summary>
		/// When true, the icon follows the pointer along the chosen side instead of staying at the
		/// middle of that side.
		/// </summary>
		private bool dynamicPosition = false;
		private int posiblePositions = (int)Position.LEFT
		                                   | (int)Position.TOP | (int)Position.RIGHT
		                                   | (int)Position.BOTTOM;
		private bool out_ = true;
		/// <summary>
		/// This field starts as Position.NONE, the enum default, unless a mask is given to the
		/// constructor. While it is NONE, DisplayBox is empty and paint draws nothing.
		/// </summary>
		private Position currentPosition;
		private PositionAlignment pal;
		private Point mouseInLocation = Point.Empty;
		private BaseCreateLinkTool handleTool;
		private PositionTimer timer;
		protected static Image ourOutImage;
		protected static Image ourInImage;
		private static int ARROW_SPACE = 1;
		private static int HANDLE_OWNER_SPACE = 4;
		protected static Size ourIconSize;
		protected static int ourSideLength;

		static CreateLinkHandle() 
		{
			ourInImage = Resource.TP_LINK_IN_24;
			ourOutImage = Resource.TP_LINK_OUT_24;
			ourIconSize = new Size(
			    Math.Max(ourInImage.Width, ourOutImage.Width), 
			    Math.Max(ourInImage.Height, ourOutImage.Height));
			// The panel length along the owner's edge is two icon heights plus the gap; for an
			// icon height of 10 it is 21.
			ourSideLength = 2 * ourIconSize.Height + ARROW_SPACE;
		}

		public CreateLinkHandle(IDNode node, bool outgoing, PositionAlignment pal, int posiblePositions)
		    : this(node, outgoing, pal) 
		{
			PosiiblePositions = posiblePositions;
		}

		public CreateLinkHandle(IDNode node, bool outgoing, PositionAlignment pal)
		    : base(node) 
		{
			out_ = outgoing;
			this.pal = pal;
			Cursor = Cursors.Hand;
		}

		//---------------------------------------------------------------------------
		// other methods
		//---------------------------------------------------------------------------

		protected abstract BaseCreateLinkTool getLinkTool();

		//--------------------------------------------------
		// Accessors
		//--------------------------------------------------

		public bool Outgoing 
		{
			get 
			{
				return out_;
			}
		}

		public bool DynamicPosition 
		{
			set 
			{
				dynamicPosition = value;
			}
			get 
			{
				return dynamicPosition;
			}
		}

		internal Position CurrentPosition 
		{
			get 
			{
				return currentPosition;
			}
			set 
			{
				currentPosition = value;
			}
		}

		public PositionAlignment Alignment 
		{
			get 
			{
				return pal;
			}
		}

		public int PosiiblePositions 
		{
			get 
			{
				return posiblePositions;
			}
			set 
			{
				posiblePositions = value;
				CurrentPosition = getCurrentPosition(value);
			}
		}

		/// <summary>
		/// The current side is tried first, then right, left, top and bottom, and the first side
		/// allowed by the mask is returned. NONE never matches because its value is 0. Example:
		/// mask TOP|BOTTOM (5) with current RIGHT skips RIGHT and LEFT and returns TOP; mask 0
		/// returns NONE.
		/// </summary>
		private Position getCurrentPosition(int choicesMask) 
		{
			Position[] pos = {
			                     currentPosition,
			                     Position.RIGHT,
			                     Position.LEFT,
			                     Position.TOP, Position.BOTTOM
			                 };

			foreach (Position p in pos) 
			{
				if (((int)p & choicesMask) > 0) 
				{
					return p;
				}
			}
			
			return Position.NONE;
		}

		/// <summary>
		/// For top and left, the panel's depth (icon width plus HANDLE_OWNER_SPACE) is subtracted,
		/// so the panel DisplayBox builds ends at the owner's edge. With DynamicPosition, the
		/// coordinate along the edge comes from the pointer. NONE yields (0,0).
		/// </summary>
		private Point getBasePoint(Rectangle owner) 
		{
			int x = 0, y = 0;
			switch (CurrentPosition) 
			{
				case Position.TOP:
				    x = DynamicPosition
				             ? dynamicValue(owner)
				             : owner.X + owner.Width / 2;
				    y = owner.Y - ourIconSize.Width - HANDLE_OWNER_SPACE;
				    break;
				case Position.BOTTOM:
				    x = DynamicPosition
				             ? dynamicValue(owner)
				             : owner.X + owner.Width / 2;
				    y = owner.Y + owner.Height;
				    break;
				case Position.RIGHT:
				    x = owner.X + owner.Width;
				    y = DynamicPosition
				            ? dynamicVerticalValue(owner)
				            : owner.Y + owner.Height / 2;
				    break;
				case Position.LEFT:
				    x = owner.X - ourIconSize.Width - HANDLE_OWNER_SPACE;
				    y = DynamicPosition
				            ? dynamicVerticalValue(owner)
				            : owner.Y + owner.Height / 2;
				    break;
			}
			return new Point(x, y);
		}

		/// <summary>
		/// The pointer's X is clamped between margins that keep the icon within the owner's width.
		/// Example: owner X 100, width 200, icon height 20: CENTER allows 110..290 and the other
		/// alignments 121..279, so a pointer at 50 gives 110 or 121. If the owner is too narrow for
		/// both margins, the left margin wins because it is tested first.
		/// </summary>
		private int dynamicValue(Rectangle owner) 
		{
			int position = MouseInLocation.X;
			int leftMargin = Alignment == PositionAlignment.CENTER
			                     ? owner.X + ourIconSize.Height / 2
			                     : owner.X + ourIconSize.Height + ARROW_SPACE;
			if (position < leftMargin) 
			{
				return leftMargin;
			}
			int rightMargin = Alignment == PositionAlignment.CENTER
			                      ? owner.X + owner.Width - ourIconSize.Height / 2
			                      : owner.X + owner.Width - ourIconSize.Height - ARROW_SPACE;
			if (position > rightMargin) 
			{
				return rightMargin;
			}
			return position;
		}

		private int dynamicVerticalValue(Rectangle owner) 
		{
			int position = MouseInLocation.Y;
			int leftMargin = Alignment == PositionAlignment.CENTER
			                     ? owner.Y + ourIconSize.Height / 2
			                     : owner.Y + ourIconSize.Height + ARROW_SPACE;
			if (position < leftMargin) 
			{
				return leftMargin;
			}
			int rightMargin;
			rightMargin = Alignment == PositionAlignment.CENTER
			                  ? owner.Y + owner.Height - ourIconSize.Height / 2
			                  : owner.Y + owner.Height - ourIconSize.Height - ARROW_SPACE;
			if (position > rightMargin) 
			{
				return rightMargin;
			}
			return position;
		}

		/// <summary>
		/// Along the edge the panel is one icon height long; across the edge it is icon width plus
		/// HANDLE_OWNER_SPACE deep, because the image is turned for the top and bottom sides.
		/// </summary>
		public override Rectangle DisplayBox 
		{
			get 
			{
				if (CurrentPosition == Position.NONE) 
				{
					return Rectangle.Empty;
				}
				Rectangle owner = Owner.DisplayBox;
				Point basePoint = getBasePoint(owner);
				int x = basePoint.X;
				int y = basePoint.Y;
				int w = 0, h = 0;
				switch (CurrentPosition) 
				{
					case Position.TOP:
					case Position.BOTTOM:
					    w = ourIconSize.Height;
					    h = ourIconSize.Width + HANDLE_OWNER_SPACE;
					    alignPanel(ref x, ref w);
					    break;
					case Position.RIGHT:
					case Position.LEFT:
					    w = ourIconSize.Width + HANDLE_OWNER_SPACE;
					    h = ourIconSize.Height;
					    alignPanel(ref y, ref h);
					    break;
				}
				return new Rectangle(x, y, w, h);
			}
		}

		/// <summary>
		/// TOP_LEFT moves the panel back by an icon height plus the gap and lengthens it by the
		/// gap. CENTER centres it on the base point. BOT_RIGHT only lengthens it.
		/// </summary>
		private void alignPanel(ref int position, ref int size) 
		{
			switch (Alignment) 
			{
				case PositionAlignment.TOP_LEFT:
				    position -= ourIconSize.Height + ARROW_SPACE;
				    size += ARROW_SPACE;
				    break;
				case PositionAlignment.CENTER:
				    position -= ourIconSize.Height / 2;
				    break;
				case PositionAlignment.BOT_RIGHT:
				    size += ARROW_SPACE;
				    break;
			}
		}

		/// <summary>
		/// This pivot for painting lies on the owner's edge, pushed out by HANDLE_OWNER_SPACE and
		/// set back half the side length along the edge. The integer division floors odd side
		/// lengths. NONE returns (0,0).
		/// </summary>
		private PointF getBasePoint() 
		{
			Rectangle pbox = Owner.DisplayBox;
			switch (CurrentPosition) 
			{
				case Position.TOP:
				    Point p = getBasePoint(pbox);
				    return new PointF(p.X - ourSideLength / 2, pbox.Y - HANDLE_OWNER_SPACE);
				case Position.BOTTOM:
				    Point p1 = getBasePoint(pbox);
				    return new PointF(p1.X - ourSideLength / 2, pbox.Y + pbox.Height + HANDLE_OWNER_SPACE);
				case Position.RIGHT:
				    return new PointF(pbox.X + pbox.Width + HANDLE_OWNER_SPACE, getBasePoint(pbox).Y - ourSideLength / 2);
				case Position.LEFT:
				    return new PointF(pbox.X - HANDLE_OWNER_SPACE, getBasePoint(pbox).Y - ourSideLength / 2);
			}
			return Point.Empty;
		}

		public override void paint(IDrawingGraphics g) 
		{
			if (CurrentPosition == Position.NONE) 
			{
				return;
			}
			PointF basePoint = getBasePoint();

			// The matrix moves the pivot to the origin, turns the image there and moves it back,
			// then reapplies the old transform's x/y scale factors and offset so the icon follows
			// the current zoom. The right side uses the image as is, the left is mirrored, the top
			// is rotated by -90 degrees, and the bottom is mirrored and then rotated.
			g.SaveState();
			System.Drawing.Drawing2D.Matrix oldMatrix = g.Transform;
			System.Drawing.Drawing2D.Matrix newMatrix =
			    new System.Drawing.Drawing2D.Matrix();
			newMatrix.Translate(-basePoint.X, -basePoint.Y,
			                    System.Drawing.Drawing2D.MatrixOrder.Append);

			switch (CurrentPosition) 
			{
				case Position.TOP:
				    newMatrix.Rotate(-90,
				                     System.Drawing.Drawing2D.MatrixOrder.Append);
				    break;
				case Position.BOTTOM:
				    newMatrix.Scale(-1, 1,
				                    System.Drawing.Drawing2D.MatrixOrder.Append);
				    newMatrix.Rotate(-90,
				                     System.Drawing.Drawing2D.MatrixOrder.Append);
				    break;
				case Position.LEFT:
				    newMatrix.Scale(-1, 1,
				                    System.Drawing.Drawing2D.MatrixOrder.Append);
				    break;
			}

			newMatrix.Translate(basePoint.X, basePoint.Y,
			                    System.Drawing.Drawing2D.MatrixOrder.Append);

			newMatrix.Scale(oldMatrix.Elements[0], oldMatrix.Elements[3],
			                System.Drawing.Drawing2D.MatrixOrder.Append);
			newMatrix.Translate(oldMatrix.OffsetX, oldMatrix.OffsetY,
			                    System.Drawing.Drawing2D.MatrixOrder.Append);
			g.Transform = newMatrix;
			// This shifts the icon along the edge inside the panel: 0 for TOP_LEFT, half the side
			// length minus half an icon height for CENTER, and one icon height plus two gaps for
			// BOT_RIGHT.
			float signY = 0;
			switch (Alignment) 
			{
				case PositionAlignment.CENTER:
				    signY = ourSideLength / 2 - ourIconSize.Height / 2;
				    break;
				case PositionAlignment.BOT_RIGHT:
				    signY = ourIconSize.Height + ARROW_SPACE * 2;
				    break;
			}
			g.DrawImage(Outgoing
			                ? CreateLinkHandle.ourOutImage
			                : CreateLinkHandle.ourInImage,
			            basePoint.X, basePoint.Y + signY,
			            ourIconSize.Width, ourIconSize.Height);
			g.RestoreState();
		}

		/// <summary>
		/// Starting move mode enables and shows the handle and creates a fresh timer; finishing it
		/// hides the handle, resets the side to NONE and stops the timer.
		/// </summary>
		public override void processOwnerEvent(HandleOwnerEvents hoEvent) 
		{
			switch (hoEvent) 
			{
				case HandleOwnerEvents.MOVE_MODE_STARTED:
				    Enabled = true;
				    Visible = true;
				    timer = new PositionTimer(this);
				    break;
				case HandleOwnerEvents.MOVE_MODE_FINISHED:
				    CurrentPosition = Position.NONE;
				    Enabled = false;
				    Visible = false;
				    if (timer != null) 
				    {
				        timer.Stop();
				        timer = null;
				    }
				    break;
			}
		}

		public override void MouseDown(MouseEventArgs evt) 
		{
			base.MouseDown(evt);
			// The link tool is built on the first press and given the view, the link direction and
			// the owner as source node. deactivate clears it, so the next press builds a new tool.
			if (handleTool == null) 
			{
				handleTool = getLinkTool();
				handleTool.DrawingView = DrawingView;
				handleTool.OutgoingLink = Outgoing;
				handleTool.SourceNode = Owner as IDNode;
			}
			handleTool.MouseDown(evt);
		}

		public override void MouseMove(MouseEventArgs evt) 
		{
			// Once a link tool exists, plain moves are forwarded to it as drags; otherwise the
			// hover point is stored and the side is re-evaluated.
			if (handleTool != null) 
			{
				handleTool.MouseDrag(evt);
				return;
			}
			MouseInLocation = new Point(evt.X, evt.Y);
			mouseInMovePoint();
		}

		public override void MouseDrag(MouseEventArgs evt) 
		{
			if (handleTool != null) 
			{
				handleTool.MouseDrag(evt);
			}
		}

		public override void MouseUp(MouseEventArgs evt) 
		{
			if (handleTool != null) 
			{
				handleTool.MouseUp(evt);
				// If the tool is no longer activatable after the release, the handle deactivates
				// too.
				if (!handleTool.Activatable) 
				{
					deactivate();
				}
			}
		}

		public override void DragOver(DragEventArgs evt) 
		{
			//nothing
		}

		public override void DragDrop(DragEventArgs evt) 
		{
			//nothing
		}

		public override bool KeyDown(KeyEventArgs evt) 
		{
			return handleTool.KeyDown(evt);
		}

		public override void ScrollValueChanged() 
		{
			handleTool.ScrollValueChanged();
		}

		public override void deactivate() 
		{
			base.deactivate();
			if (handleTool != null && handleTool.Activatable) 
			{
				handleTool.deactivate();
			}
			handleTool = null;
			CurrentPosition = Position.NONE;
			if (timer != null) 
			{
				timer.Stop();
				timer = null;
			}
		}

		/// <summary>
		/// A side that differs from the current one starts the timer, restarting it only if it is
		/// idle or aimed at another side. Otherwise the timer stops and, with DynamicPosition, the
		/// owner is told of a style change so the icon is redrawn at the pointer's new offset.
		/// CurrentPosition is assigned pos in every case; a timer tick later assigns NewPosition
		/// between willChange and changed.
		/// </summary>
		private void mouseInMovePoint() 
		{
			Position pos = calculateMousePositionToChange();
			if (Enabled && Visible) 
			{
				if (pos != Position.NONE && pos != CurrentPosition) 
				{
					if (!timer.Enabled || pos != timer.NewPosition) 
					{
						timer.Stop();
						timer.NewPosition = pos;
						timer.Start();
					}
				}
				else 
				{
					timer.Stop();
					if (DynamicPosition) 
					{
						Owner.willChange();
						Owner.changed(EventCategory.STYLE);
					}
				}
			}
			CurrentPosition = pos;
		}

		/// <summary>
		/// Sides whose panel would extend past the visible part of the view are dropped. The XOR
		/// toggles a side's bit, and the AND with posiblePositions then clears any bit the toggle
		/// set for a side that was never allowed. Example: allowed LEFT|RIGHT (10) with too little
		/// room above gives 10 ^ 1 = 11 and 11 &amp; 10 = 10.
		/// </summary>
		private Position calculateMousePositionToChange() 
		{
			int choicesMask = posiblePositions;
			int panelHalfSize = ZoomHelper.roundScale(HANDLE_OWNER_SPACE + ourIconSize.Width + 1, DrawingView.ZoomFactor);
			Rectangle visibleRect = ZoomHelper.roundScale(Owner.DisplayBox, DrawingView.ZoomFactor);
			Rectangle visibleBounds = DrawingView.ControlVisibleBounds;
			visibleBounds.Offset(DrawingView.DrawingOffset);
			if (visibleRect.X - panelHalfSize < visibleBounds.X) 
			{
				choicesMask ^= (int)Position.LEFT;
			}
			if (visibleRect.Y - panelHalfSize < visibleBounds.Y) 
			{
				choicesMask ^= (int)Position.TOP;
			}
			if (visibleRect.Right + panelHalfSize > visibleBounds.Right) 
			{
				choicesMask ^= (int)Position.RIGHT;
			}
			if (visibleRect.Bottom + panelHalfSize > visibleBounds.Bottom) 
			{
				choicesMask ^= (int)Position.BOTTOM;
			}
			choicesMask &= posiblePositions;
			// Only the axis of the current side is tried first, which keeps that axis while the
			// pointer is in a corner; then both axes are tried; finally getCurrentPosition picks a
			// fallback from the mask.
			Position resultPosition = getMousePosition(true, choicesMask);
			if (resultPosition == Position.NONE) 
			{
				resultPosition = getMousePosition(false, choicesMask);
			}
			if (resultPosition == Position.NONE) 
			{
				resultPosition = getCurrentPosition(choicesMask);
			}
			return resultPosition;
		}

		/// <summary>
		/// The owner is split into thirds. A pointer in the left or right third selects that side,
		/// and one in the top or bottom third selects that side, if the mask allows it. Left/right
		/// is checked first, so a corner falls to left or right when allowed. Example: owner X 0
		/// and width 90 give thirds of 30; X 20 selects LEFT, X 70 selects RIGHT, X 45 neither.
		/// With insideArea true, only the axis holding CurrentPosition is examined, and with NONE
		/// no axis is.
		/// </summary>
		private Position getMousePosition(bool insideArea, int choicesMask) 
		{
			int three = 3;			//areas to be inside of
			int wArea = Owner.Width / three;
			int hArea = Owner.Height / three;

			if (!insideArea || (CurrentPosition & (Position.RIGHT | Position.LEFT)) != 0) 
			{
				//left/right
				if (MouseInLocation.X < Owner.X + wArea) 
				{
					if ((choicesMask & (int)Position.LEFT) > 0) 
					{
						return Position.LEFT;
					}
				}
				else if (MouseInLocation.X > Owner.X + (three - 1) * wArea) 
				{
					if ((choicesMask & (int)Position.RIGHT) > 0) 
					{
						return Position.RIGHT;
					}
				}
			}

			if (!insideArea || (CurrentPosition & (Position.TOP | Position.BOTTOM)) != 0) 
			{
				//top/bottom
				if (MouseInLocation.Y < Owner.Y + hArea) 
				{
					if ((choicesMask & (int)Position.TOP) > 0) 
					{
						return Position.TOP;
					}
				}
				else if (MouseInLocation.Y > Owner.Y + (three - 1) * hArea) 
				{
					if ((choicesMask & (int)Position.BOTTOM) > 0) 
					{
						return Position.BOTTOM;
					}
				}
			}
			return Position.NONE;
		}

		private Point MouseInLocation 
		{
			set 
			{
				mouseInLocation = value;
			}
			get 
			{
				return mouseInLocation;
			}
		}

		public enum Position 
		{
			NONE = 0,
			TOP = 1,
			RIGHT = 2,
			BOTTOM = 4,
			LEFT = 8
		}

		public enum PositionAlignment 
		{
			CENTER = 0,
			TOP_LEFT = 1,
			BOT_RIGHT = 2,
			None = CENTER
		}

		/// <summary>
		/// This Windows Forms timer, once started, applies NewPosition every 500 ms until stopped
		/// and notifies the owner before and after, so the handle is redrawn on the new side.
		/// </summary>
		private class PositionTimer : Timer 
		{
			public PositionTimer(CreateLinkHandle handle) 
			{
				this.handle = handle;
				Interval = 500;
				Tick += new EventHandler(changePositionTimerTick);
			}

			private void changePositionTimerTick(object sender, EventArgs e) 
			{
				handle.Owner.willChange();
				handle.CurrentPosition = NewPosition;
				handle.Owner.changed(EventCategory.STYLE);
			}

			public Position NewPosition 
			{
				set 
				{
					newPos = value;
				}
				get 
				{
					return newPos;
				}
			}

			CreateLinkHandle handle;
			Position newPos = Position.TOP;
		}
	}
}
