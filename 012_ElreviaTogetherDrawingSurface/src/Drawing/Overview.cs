/*
 * Shows a scaled-down picture of the view's current drawing in a corner control, with a rectangle
 * marking the part the view currently shows, and lets the user steer the view from it. The control
 * is either collapsed to a small caption box or expanded; expanding sizes it from the drawing's
 * proportions and pins its right and bottom edges to the parent's right and bottom. A mouse press
 * picks one drag mode: dragging the top-left grip resizes the control, dragging a corner of the
 * visible-area rectangle sets a new zoom, and clicking or dragging inside the picture moves the
 * view's DrawingOffset. The visible-area rectangle and the temporary corner-drag rectangle are
 * drawn in XOR, so drawing one twice erases it; boundsDrawn and tBoundsDrawn track whether each is
 * on screen, and every erase must happen before its rectangle changes. The drawing is rendered
 * once into a cached bitmap, which is dropped only when the control collapses.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Drawing
{
    /// <summary>
    /// State lives in the hidden flag, which starts true, so the control paints as the caption box
    /// until setShown succeeds.
    /// </summary>
    public class Overview : UserControl
    {
        #region Public
        /// <summary>
        /// These statics seed myHiddenSize when each instance is built, so changing them later
        /// affects only controls created afterwards.
        /// </summary>
        public static int HIDDEN_WIDTH = 75;
        public static int HIDDEN_HEIGHT = 18;

        /// <summary>
        /// Paint, mouse, size and focus work is done by handlers subscribed to the control's own
        /// events; the key handling overrides OnKeyUp instead.
        /// </summary>
        public Overview(IDrawingView view)
        {
            // The flags are OR'd in, so whatever PaintMode the PaintOptions constructor sets is
            // kept; CollapseForThumbnail is switched separately on each bitmap render.
            myPaintOptions = new PaintOptions();
            myPaintOptions.PaintMode |= PaintMode.COMPARTMENTS;
            myPaintOptions.PaintMode |= PaintMode.MarkForAnalysis;

            myView = view;
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.Click += new EventHandler(this.OnClick);
            this.SizeChanged += new EventHandler(this.OnSizeChanged);
            this.MouseUp += new MouseEventHandler(this.OnMouseUp);
            this.MouseMove += new MouseEventHandler(this.OnMouseMove);
            this.MouseDown += new MouseEventHandler(this.OnMouseDown);

            this.LostFocus += new EventHandler(this.OnLostFocus);

            // OnPaint output goes through the double buffer, but the XOR rectangles are drawn with
            // CreateGraphics straight to the screen, so each repaint wipes them; OnPaint therefore
            // resets boundsDrawn before drawing the rectangle again.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);            
        }

        /// <summary>
        /// Does nothing while collapsed. The XOR rectangle is erased first, while its flag still
        /// matches the screen, then the location and size constraints are applied again and a
        /// repaint draws the rectangle at its new place; the cached bitmap is kept.
        /// </summary>
        public void update()
        {
            if (!hidden)
            {                
                clearBounds();
                validateLocation();
                this.Invalidate();
            }
        }

        #region Visual settings setters

        /// <summary>
        /// Used only for the collapsed position and the caption layout; setting it neither moves
        /// nor repaints the control.
        /// </summary>
        public System.Drawing.Size HiddenSize
        {
            get
            {
                return myHiddenSize;
            }
            set
            {
                myHiddenSize = value;
            }
        }

        #endregion

        #region behaviour

        /// <summary>
        /// Needs a Parent, whose Right and Bottom place the caption box HiddenSize away from that
        /// corner. Dropping the bitmap makes the next expand render the drawing again, so changes
        /// made while collapsed show up.
        /// </summary>
        public void setHidden()
        {
            hidden = true;
            this.Location = new Point(this.Parent.Right - HiddenSize.Width,
                this.Parent.Bottom - HiddenSize.Height);
            bmp = null;
            this.Invalidate();
        }

        /// <summary>
        /// Returns without changes when DrawingSize is empty, that is with both width and height
        /// zero. calcMinSize and calcProportion must run before setLocation, because
        /// validateLocation reads minimumSize and proportion. The requested top-left keeps the
        /// current Width and Height if they pass validation.
        /// </summary>
        public void setShown()
        {
            if (DrawingSize.IsEmpty)
                return;
            hidden = false;
            calcMinSize();
            calcProportion();
            setLocation(new Point(this.Parent.Right - this.Width,
                this.Parent.Bottom - this.Height));
            clearBounds();
            this.Invalidate();
        }
        #endregion

        #endregion

        #region Private

        #region Event handling

        /// <summary>
        /// Flips the state with the same methods that the click and key handlers use.
        /// </summary>
        private void changeState()
        {
            if (hidden)
            {
                setShown();
            }
            else
            {
                setHidden();
            }
        }

        /// <summary>
        /// A click only expands the control; it collapses through Escape or when it loses focus.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            if (hidden)
            {
                setShown();
            }
        }

        /// <summary>
        /// Picks at most one drag mode, in priority order: the grip, then a corner of the visible
        /// rectangle, then the picture. oneClickNavigation is set here and cleared by any
        /// MouseMove, so OnMouseUp can tell a plain click from a drag.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (hidden)
                return;
            // start
            oneClickNavigation = true;
            anchor = new Point(e.X, e.Y);
            int x = e.X;
            int y = e.Y;

            // x + y < 20 is the triangle in the top-left corner left uncovered by the fill in
            // drawBorder. For example, (5, 8) sums to 13 and starts a control resize, while (12,
            // 10) sums to 22 and falls through.
            if ((x + y) < 20)
            {
                resizeAllowed = true;
                // The visible rectangle is erased for the whole resize, because OnPaint does not
                // redraw it while resizeAllowed is set.
                clearBounds();
            }
            else if ((resizeBoundsArea = getBoundsResizeArea(e.X, e.Y)) != notResizeBoundsArea)
            {
                // The corner code stays in resizeBoundsArea, so OnMouseMove knows which edges
                // follow the pointer.
                resizeBoundsAllowed = true;
            }
            else if (canvas.Contains(x, y))
            {
                navigateAllowed = true;
                // The offset is recorded at the press, and each move is measured from anchor
                // against this snapshot rather than step by step, so rounding does not add up over
                // a drag.
                drawingOffset = myView.DrawingOffset;
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (navigateAllowed)
            {
                navigateAllowed = false;

                if (oneClickNavigation)
                {
                    // Centres the visible rectangle on the click point: canvas origin and half the
                    // rectangle size are subtracted. With left = top = 15, a 40x30 rectangle and a
                    // click at (75, 55), the offset is (75-15-20+1, 55-15-15+1) = (41, 26), which
                    // is then passed through ZoomHelper.unscale with the current scale.
                    Size offset = new Size(e.X - left - bounds.Width / 2 + 1, e.Y - top - bounds.Height / 2 + 1);
                    offset = ZoomHelper.unscale(offset, scale);
                    myView.DrawingOffset = new Point(offset.Width, offset.Height);
                    this.redrawBounds();
                }
            }

            // A corner press with no movement never drew a temporary rectangle, so the mode is
            // dropped without changing the zoom, and the next block sees resizeBoundsAllowed as
            // false.
            if (resizeBoundsAllowed && !tBoundsDrawn)
            {
                resizeBoundsAllowed = false;
                resizeBoundsArea = notResizeBoundsArea;
            }
            if (resizeBoundsAllowed)
            {
                resizeBoundsAllowed = false;
                resizeBoundsArea = notResizeBoundsArea;

                // Picks the zoom at which the dragged rectangle fills the view's visible width.
                // The canvas stands for the whole DrawingSize, so with canvas width 200, visible
                // width 800 and a 100 px wide rectangle, newWidth = 200*800/100 = 1600; for a
                // drawing 1000 wide the zoom becomes 1.6.
                double newWidth =
                    (double)canvas.Width * myView.ControlVisibleBounds.Width
                    / (double)tBounds.Width;
                double newZoomFactor = newWidth / myView.CurrentDrawing.getSize().Width;
                myView.ZoomFactor = (float)newZoomFactor;

                // Scale is recalculated after the zoom is set, since DrawingSize reads values from
                // myView, and the new offset below is derived with it.
                calcScale();

                // The temporary rectangle's top-left, taken relative to the canvas origin and
                // multiplied by 1/scale, becomes the view's new offset in drawing units.
                PointF newLocation = ZoomHelper.scale(new PointF(tBounds.X - left, tBounds.Y - top),
                1 / scale);
                myView.DrawingOffset = new Point((int)newLocation.X, (int)newLocation.Y);

                // The XOR temporary rectangle is erased while tBounds still holds its position.
                // Proportion and scale are then refreshed before the visible rectangle is drawn
                // for the new view.
                clearTBounds();
                calcProportion();
                calcScale();
                redrawBounds();
            }
            if (resizeAllowed)
            {
                resizeAllowed = false;
                // Ends the control resize; the invalidate repaints at high interpolation quality
                // and restores the visible rectangle that OnPaint skipped during the drag.
                clearBounds();
                this.Invalidate();
            }

        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Any movement, even one pixel, turns the press into a drag, so OnMouseUp will not
            // re-centre.
            oneClickNavigation = false;

            // The assignment inside the condition runs whenever the first three tests pass. During
            // a corner drag with the pointer off any corner it yields notResizeBoundsArea, no
            // switch case matches, and the cursor stays as it was.
            int resizeArea = notResizeBoundsArea;

            // set cursor
            if (!hidden && !resizeAllowed && !navigateAllowed &&
                ((resizeArea = getBoundsResizeArea(e.X, e.Y)) != notResizeBoundsArea ||
                    this.resizeBoundsAllowed))
            {
                // set the cursor as needed
                switch (resizeArea)
                {
                    case leftTop:
                        this.Cursor = Cursors.SizeNWSE;
                        break;
                    case rightTop:
                        this.Cursor = Cursors.SizeNESW;
                        break;
                    case leftBottom:
                        this.Cursor = Cursors.SizeNESW;
                        break;
                    case rightBottom:
                        this.Cursor = Cursors.SizeNWSE;
                        break;
                }
            }
            else if (!hidden && !navigateAllowed && !resizeBoundsAllowed &&
                (((e.X + e.Y) < 20) || resizeAllowed))
                this.Cursor = Cursors.SizeNWSE;
            else if (!hidden && !resizeAllowed && !resizeBoundsAllowed &&
                (canvas.Contains(e.X, e.Y) || navigateAllowed))
                this.Cursor = Cursors.SizeAll;
            else
                this.Cursor = Cursors.Default;

            // Moves the top-left by the pointer's distance from the press point; setLocation then
            // resizes so the right and bottom edges stay pinned. With anchor (5, 5) and the
            // pointer at (0, -3), the top-left moves 5 left and 8 up. The control moves under the
            // pointer, so later moves apply only what remains.
            if (resizeAllowed)
            {
                // resizing the whole control
                int xOffset = anchor.X - e.X;
                int yOffset = anchor.Y - e.Y;

                Point newLocation = this.Location;
                Point providedLocation = new Point(newLocation.X - xOffset,
                    this.Location.Y - yOffset);
                setLocation(providedLocation);
            }
            else
                if (navigateAllowed)
                {
                    // slide on the drawing
                    int xOffset = anchor.X - e.X;
                    // Dragging right gives a negative xOffset, so the recorded offset grows and
                    // the view follows the pointer direction.
                    int yOffset = anchor.Y - e.Y;

                    Size offset = new Size(xOffset, yOffset);
                    offset = ZoomHelper.unscale(offset, scale);
                    myView.DrawingOffset = new Point(drawingOffset.X - offset.Width,
                        drawingOffset.Y - offset.Height);
                    redrawBounds();
                }
                else
                    if (resizeBoundsAllowed)
                    {
                        // resizeing visible bounds
                        Rectangle newBounds = Rectangle.Empty;
                        Point location = new Point(e.X, e.Y);
                        // True only when Control is the single modifier held, since it compares
                        // for equality. It switches to resizing symmetrically about the
                        // rectangle's centre.
                        bool shiftPressed = (ModifierKeys == Keys.Control);
                        double minWidth = 0;
                        double minHeight = 0;
                        Size ControlVisibleBoundsSize = myView.ControlVisibleBounds.Size;
                        // The view's height-to-width ratio, which the temporary rectangle keeps so
                        // that its contents fit the view exactly.
                        double propotion = (double)ControlVisibleBoundsSize.Height /
                            (double)ControlVisibleBoundsSize.Width;
                        switch (resizeBoundsArea)
                        {
                            // The pointer is clamped to the canvas. In symmetric mode it is also
                            // clamped so that the mirrored right and bottom edges stay inside, and
                            // it stops 5 px before the centre; otherwise it stops 10 px from the
                            // fixed corner. The proportion step then pulls in the longer side.
                            // With bounds (50, 40, 100, 75), ratio 0.75 and the pointer at (20,
                            // 30): width 130, height 85 < 97.5, so X = 150 - 85/0.75 = 36, giving
                            // (36, 30, 114, 85).
                            case leftTop:
                                if (location.X < canvas.X)
                                    location.X = canvas.X;
                                if (location.Y < canvas.Y)
                                    location.Y = canvas.Y;
                                if (shiftPressed)
                                {
                                    if (location.X < bounds.Right + bounds.X - canvas.Right)
                                        location.X = bounds.Right + bounds.X - canvas.Right;
                                    if (location.Y < bounds.Y + bounds.Bottom - canvas.Bottom)
                                        location.Y = bounds.Y + bounds.Bottom - canvas.Bottom;
                                }
                                if (shiftPressed)
                                {
                                    if (location.X > bounds.X + bounds.Width / 2 - 5)
                                        location.X = bounds.X + bounds.Width / 2 - 5;
                                    if (location.Y > bounds.Y + bounds.Height / 2 - 5)
                                        location.Y = bounds.Y + bounds.Height / 2 - 5;
                                }
                                else
                                {
                                    if (location.X > bounds.Right - 10)
                                        location.X = bounds.Right - 10;
                                    if (location.Y > bounds.Bottom - 10)
                                        location.Y = bounds.Bottom - 10;
                                }
                                // fix the proportion
                                minWidth = bounds.Right - location.X;
                                minHeight = bounds.Bottom - location.Y;
                                if (minHeight < (minWidth * propotion))
                                    location.X = (int)((double)bounds.Right - minHeight / propotion);
                                else
                                    if (minHeight > (minWidth * propotion))
                                        location.Y = (int)((double)bounds.Bottom - minWidth * propotion);

                                newBounds = new Rectangle(location.X, location.Y,
                                    bounds.Right - location.X, bounds.Bottom - location.Y);
                                // Symmetric mode grows the far sides by the same amount the
                                // dragged corner moved past the old edges.
                                if (shiftPressed)
                                {
                                    newBounds.Width += bounds.X - location.X;
                                    newBounds.Height += bounds.Y - location.Y;
                                }
                                break;
                            // Mirror of leftTop with the left edge fixed. In symmetric mode the
                            // rectangle extends left by as much as the pointer passed the old
                            // right edge, so its width grows by twice that distance.
                            case rightTop:
                                if (location.X > canvas.Right)
                                    location.X = canvas.Right;
                                if (location.Y < canvas.Y)
                                    location.Y = canvas.Y;
                                if (shiftPressed)
                                {
                                    if (location.X > bounds.Right + bounds.X - canvas.X)
                                        location.X = bounds.Right + bounds.X - canvas.X;
                                    if (location.Y < bounds.Y + bounds.Bottom - canvas.Bottom)
                                        location.Y = bounds.Y + bounds.Bottom - canvas.Bottom;
                                }
                                if (shiftPressed)
                                {
                                    if (location.X < bounds.X + bounds.Width / 2 + 5)
                                        location.X = bounds.X + bounds.Width / 2 + 5;
                                    if (location.Y > bounds.Y + bounds.Height / 2 - 5)
                                        location.Y = bounds.Y + bounds.Height / 2 - 5;
                                }
                                else
                                {
                                    if (location.X < bounds.X + 10)
                                        location.X = bounds.X + 10;
                                    if (location.Y > bounds.Bottom - 10)
                                        location.Y = bounds.Bottom - 10;
                                }
                                // fix the proportion
                                minWidth = location.X - bounds.X;
                                minHeight = bounds.Bottom - location.Y;
                                if (minHeight < (minWidth * propotion))
                                    location.X = (int)((double)bounds.X + minHeight / propotion);
                                else
                                    if (minHeight > (minWidth * propotion))
                                        location.Y = (int)((double)bounds.Bottom - minWidth * propotion);
                                if (shiftPressed)
                                {
                                    newBounds = new Rectangle(bounds.X - location.X + bounds.Right, location.Y,
                                        bounds.Width + (location.X - bounds.Right) * 2, bounds.Height + (bounds.Y - location.Y) * 2);
                                }
                                else
                                {
                                    newBounds = new Rectangle(bounds.X, location.Y,
                                        location.X - bounds.X, bounds.Bottom - location.Y);
                                }
                                break;
                            // Mirror of leftTop with the top edge fixed, so the height is measured
                            // from bounds.Y down to the pointer.
                            case leftBottom:
                                if (location.X < canvas.X)
                                    location.X = canvas.X;
                                if (location.Y > canvas.Bottom)
                                    location.Y = canvas.Bottom;
                                if (shiftPressed)
                                {
                                    if (location.X < bounds.Right + bounds.X - canvas.Right)
                                        location.X = bounds.Right + bounds.X - canvas.Right;
                                    if (location.Y < bounds.Y + bounds.Bottom - canvas.Bottom)
                                        location.Y = bounds.Y + bounds.Bottom - canvas.Bottom;
                                }
                                if (shiftPressed)
                                {
                                    if (location.X > bounds.X + bounds.Width / 2 - 5)
                                        location.X = bounds.X + bounds.Width / 2 - 5;
                                    if (location.Y < bounds.Y + bounds.Height / 2 + 5)
                                        location.Y = bounds.Y + bounds.Height / 2 + 5;
                                }
                                else
                                {
                                    if (location.X > bounds.Right - 10)
                                        location.X = bounds.Right - 10;
                                    if (location.Y < bounds.Y + 10)
                                        location.Y = bounds.Y + 10;
                                }
                                // fix the proportion
                                minWidth = bounds.Right - location.X;
                                minHeight = location.Y - bounds.Y;
                                if (minHeight < (minWidth * propotion))
                                    location.X = (int)((double)bounds.Right - minHeight / propotion);
                                else
                                    if (minHeight > (minWidth * propotion))
                                        location.Y = (int)((double)bounds.Y + minWidth * propotion);
                                if (shiftPressed)
                                {
                                    newBounds = new Rectangle(location.X, bounds.Y - location.Y + bounds.Bottom,
                                        bounds.Width + (bounds.X - location.X) * 2, bounds.Height + (location.Y - bounds.Bottom) * 2);
                                }
                                else
                                {
                                    newBounds = new Rectangle(location.X, bounds.Y,
                                        bounds.Right - location.X, location.Y - bounds.Y);
                                }
                                break;
                            // Both the left and top edges stay fixed, so the width and height are
                            // simply the pointer's distances from bounds.X and bounds.Y.
                            case rightBottom:
                                if (location.X > canvas.Right)
                                    location.X = canvas.Right;
                                if (location.Y > canvas.Bottom)
                                    location.Y = canvas.Bottom;
                                if (shiftPressed)
                                {
                                    if (location.X > bounds.Right + bounds.X - canvas.X)
                                        location.X = bounds.Right + bounds.X - canvas.X;
                                    if (location.Y > bounds.Y + bounds.Bottom - canvas.Y)
                                        location.Y = bounds.Y + bounds.Bottom - canvas.Y;
                                }
                                if (shiftPressed)
                                {
                                    if (location.X < bounds.X + bounds.Width / 2 + 5)
                                        location.X = bounds.X + bounds.Width / 2 + 5;
                                    if (location.Y < bounds.Y + bounds.Height / 2 + 5)
                                        location.Y = bounds.Y + bounds.Height / 2 + 5;
                                }
                                else
                                {
                                    if (location.X < bounds.X + 10)
                                        location.X = bounds.X + 10;
                                    if (location.Y < bounds.Y + 10)
                                        location.Y = bounds.Y + 10;
                                }
                                // fix the proportion
                                minWidth = location.X - bounds.X;
                                minHeight = location.Y - bounds.Y;
                                if (minHeight < (minWidth * propotion))
                                    location.X = (int)((double)bounds.X + minHeight / propotion);
                                else
                                    if (minHeight > (minWidth * propotion))
                                        location.Y = (int)((double)bounds.Y + minWidth * propotion);
                                if (shiftPressed)
                                {
                                    newBounds = new Rectangle(bounds.X - location.X + bounds.Right, bounds.Y - location.Y + bounds.Bottom,
                                        bounds.Width + (location.X - bounds.Right) * 2, bounds.Height + (location.Y - bounds.Bottom) * 2);
                                }
                                else
                                {
                                    newBounds = new Rectangle(bounds.X, bounds.Y,
                                        location.X - bounds.X, location.Y - bounds.Y);
                                }
                                break;
                        }
                        // Erases the previous temporary rectangle, if one is drawn, and draws the
                        // new one.
                        redrawTBounds(newBounds);
                    }
        }

        /// <summary>
        /// A corner is hit when the point is within 3 px (|d| &lt; 4) of both a vertical and a
        /// horizontal edge of bounds. The checks run in order, so on a rectangle smaller than the
        /// tolerance leftTop wins. With bounds at (50, 40), the point (52, 38) gives leftTop, while
        /// (54, 40) is 4 px off and gives none.
        /// </summary>
        private int getBoundsResizeArea(int x, int y)
        {
            bool xLeft = (Math.Abs(x - bounds.Left) < 4);
            bool xRight = (Math.Abs(x - bounds.Right) < 4);
            bool yTop = (Math.Abs(y - bounds.Top) < 4);
            bool yBottom = (Math.Abs(y - bounds.Bottom) < 4);

            if (xLeft && yTop)
                return leftTop;
            if (xRight && yTop)
                return rightTop;
            if (xLeft && yBottom)
                return leftBottom;
            if (xRight && yBottom)
                return rightBottom;

            return notResizeBoundsArea;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // The cached bitmap is reused and stretched into the new canvas by the repaint.
            this.Invalidate();
        }

        private void OnLostFocus(object sender, EventArgs e)
        {
            // Clicking elsewhere collapses the control.
            setHidden();
        }

        /// <summary>
        /// Escape collapses the control and is not passed to the base, so KeyUp subscribers do not
        /// see it; other keys are.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs evt)
        {
            if (evt.KeyCode == Keys.Escape)
            {
                setHidden();
            }
            else
            {
                base.OnKeyUp(evt);
            }
        }

        /// <summary>
        /// Returns a new 7-point bold font in the control's font family on each call; it is virtual
        /// so subclasses can choose another font.
        /// </summary>
        protected virtual Font getFont()
        {
            return new Font(this.Font.Name, 7,
                System.Drawing.FontStyle.Bold);
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            if (hidden)
            {
                Font font = getFont();

                graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The caption is centred in HiddenSize minus the 3D border; 1000 is the layout
                // width for the measure.
                SizeF size = graph.MeasureString(Caption, font, 1000);
                graph.DrawString(Caption, font, new SolidBrush(SystemColors.ControlText),
                    (HiddenSize.Width - 4 - (int)size.Width) / 2,
                    (HiddenSize.Height - 2 - (int)size.Height) / 2);
                ControlPaint.DrawBorder3D(graph, 1, 1, HiddenSize.Width - 1, HiddenSize.Height - 1);
            }
            else
            {
                // Scale is recalculated on every paint from the current control size, so the
                // canvas follows resizes.
                calcScale();
                drawBorder(graph);
                if (bmp == null)
                {
                    Size drawingSize = DrawingSize;
                    Size controlSize = myView.ControlSize;
                    // Renders at the larger of the two control-to-drawing ratios, capped at 1. For
                    // an 800x600 view and a 2000x1000 drawing the ratios are 0.4 and 0.6, so the
                    // bitmap is 1200x600; DrawImage then shrinks it into the canvas.
                    float zoom =
                         Math.Min(Math.Max((float)controlSize.Width / (float)drawingSize.Width,
                         (float)controlSize.Height / (float)drawingSize.Height), 1f);
                    bmp = new Bitmap((int)(drawingSize.Width * zoom),
                        (int)(drawingSize.Height * zoom), graph);
                    Graphics g = Graphics.FromImage(bmp);
                    myPaintOptions.Zoom = zoom;
                    // The collapse flag follows the drawing's CompartmentAsLine setting each time
                    // the bitmap is built.
                    if (myView.CurrentDrawing.CompartmentAsLine)
                    {
                        myPaintOptions.PaintMode |= PaintMode.CollapseForThumbnail;
                    }
                    else
                    {
                        myPaintOptions.PaintMode &= ~PaintMode.CollapseForThumbnail;
                    }

                    myView.CurrentDrawing.paint(g, this,
                        myPaintOptions, myView.LayerUpdater);
                }
                // Uses cheaper interpolation while the control is being resized.
                graph.InterpolationMode = resizeAllowed ? InterpolationMode.Default : InterpolationMode.High;
                updateCanvas();
                graph.DrawImage(bmp, canvas);
                Pen borderPen = new Pen(Color.Black);
                borderPen.DashStyle = DashStyle.Dot;
                // Dotted frame one pixel outside the picture.
                graph.DrawRectangle(borderPen, canvas.X - 1, canvas.Y - 1,
                    canvas.Width + 2, canvas.Height + 2);
                if (!resizeAllowed)
                {
                    // The freshly painted surface holds no XOR rectangle. Resetting the flag stops
                    // redrawBounds from 'erasing' one, which would draw it instead and leave the
                    // flag wrong.
                    boundsDrawn = false;
                    redrawBounds(graph);
                }
            }
        }

        #region Bounds and T-bounds

        /// <summary>
        /// XOR fill: a second call with the same bounds restores the pixels, and the flag flips on
        /// each call. bounds must not change between such a pair, which is why redrawBounds erases
        /// before updateBounds.
        /// </summary>
        private void drawBounds(Graphics g)
        {
            IDrawingGraphics graph = new SimpleGraphics(g, this);
            graph.FillXORRectangle(Color.FromArgb(238, 255, 255), new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height));
            boundsDrawn = !boundsDrawn;
        }

        private void redrawBounds()
        {
            using (Graphics g = this.CreateGraphics())
            {
                redrawBounds(g);
            }
        }

        /// <summary>
        /// Erases the old rectangle if it is on screen, then recalculates bounds from the view and
        /// draws it at the new position.
        /// </summary>
        private void redrawBounds(Graphics g)
        {
            if (boundsDrawn)
            {
                drawBounds(g);
            }
            updateBounds();
            drawBounds(g);
        }

        private void clearBounds()
        {
            using (Graphics g = this.CreateGraphics())
            {
                clearBounds(g);
            }
        }

        /// <summary>
        /// Erases only when the rectangle is on screen, so calling this twice is harmless.
        /// </summary>
        private void clearBounds(Graphics g)
        {
            if (boundsDrawn)
            {
                drawBounds(g);
            }
        }
        #endregion

        #endregion

        #region Drawing

        /// <summary>
        /// The 40x40 size grip is placed at (-20, -20), so only its lower-right quarter falls
        /// inside the control. The triangle then paints over the half where x + y &gt; 20, leaving
        /// the grip in the zone that OnMouseDown tests.
        /// </summary>
        private void drawBorder(Graphics g)
        {
            // draw sizegrip
            ControlPaint.DrawSizeGrip(g, this.BackColor, -20, -20, 40, 40);

            // create border
            Point[] angle = new Point[] {
            new Point(0, 20),
            new Point(20, 0),
            new Point(20, 20) };
            // add rounded corner fillout
            g.FillPolygon(new SolidBrush(this.BackColor), angle);
            // white edge-thin
            Pen pen = new Pen(SystemColors.ControlLightLight, 1);
            // The highlight, thick and shadow lines run along the top and left edges only.
            g.DrawLine(pen, 0, 0, this.Size.Width, 0);
            g.DrawLine(pen, 0, 0, 0, this.Size.Height);
            // border-thick
            pen = new Pen(this.BackColor, 2);
            g.DrawLine(pen, 1, 1.5f, this.Size.Width, 1.5f);
            g.DrawLine(pen, 1.5f, 1, 1.5f, this.Size.Height);
            // shadow edge-thin
            pen = new Pen(SystemColors.ControlDark, 1);
            g.DrawLine(pen, 3, 3, this.Size.Width, 3);
            g.DrawLine(pen, 3, 3, 3, this.Size.Height);
        }

        /// <summary>
        /// Fits DrawingSize into the client area less the margins and keeps the aspect ratio by
        /// taking the smaller ratio. A 230x177 control leaves 203x150; a 2000x1000 drawing gives
        /// 0.1015 and 0.15, so scale is 0.1015. A zero dimension leaves that ratio at 1.
        /// </summary>
        private void calcScale()
        {
            Size drawingSize = DrawingSize;
            float scaleW = 1;
            float scaleH = 1;
            if (drawingSize.Width > 0)
                scaleW = (float)(this.Size.Width - left - right) / (float)drawingSize.Width;
            if (drawingSize.Height > 0)
                scaleH = (float)(this.Size.Height - top - bottom) / (float)drawingSize.Height;
            scale = Math.Min(scaleW, scaleH);
        }

        /// <summary>
        /// The scale factor makes the drawing's shorter side 40 px, for example 40/1000 = 0.04 for
        /// a 2000x1000 drawing; the margins are added to give the smallest allowed control size.
        /// </summary>
        private void calcMinSize()
        {
            Size drawingSize = DrawingSize;
            int drawingMin = Math.Min(drawingSize.Width, drawingSize.Height);
            float min = 40.0f / drawingMin;
            drawingSize = ZoomHelper.roundScale(drawingSize, min);
            minimumSize = new Size(
                drawingSize.Width + left + right,
                drawingSize.Height + top + bottom);
        }

        private void calcProportion()
        {
            Size size = DrawingSize;
            // Height over width of DrawingSize; validateLocation keeps the inner area at this
            // ratio.
            proportion = (float)size.Height / (float)size.Width;
        }

        private void updateCanvas()
        {
            // The picture area starts at the left/top margin and is DrawingSize rounded at the
            // current scale.
            canvas = new Rectangle(new Point(left, top),
                ZoomHelper.roundScale(DrawingSize, scale));
        }

        /// <summary>
        /// Places the visible rectangle: the view offset relative to the DrawingBounds origin is
        /// scaled, shifted by the margins, and given the scaled visible size. It is then kept
        /// inside the canvas, first by shrinking it to the canvas size and then by sliding it back
        /// from the right and bottom edges.
        /// </summary>
        private void updateBounds()
        {
            Point location;
            Point offset = myView.DrawingOffset;
            location = new Point(offset.X - myView.DrawingBounds.Location.X,
                myView.DrawingOffset.Y - myView.DrawingBounds.Location.Y);
            location = ZoomHelper.roundScale(location, scale);
            location.Offset(left, top);
            bounds = new Rectangle(location,
                ZoomHelper.roundScale(myView.ControlVisibleBounds.Size, scale));

            if (bounds.Width > canvas.Width)
            {
                bounds.Width = canvas.Width;
            }
            if (bounds.Height > canvas.Height)
            {
                bounds.Height = canvas.Height;
            }
            if (bounds.Right > canvas.Right)
            {
                bounds.X = canvas.Right - bounds.Width;
            }
            if (bounds.Bottom > canvas.Bottom)
            {
                bounds.Y = canvas.Bottom - bounds.Height;
            }
        }

        #region T-bounds managment

        private void updateTBounds(Rectangle newTBounds)
        {
            tBounds = newTBounds;
        }

        /// <summary>
        /// Draws a dotted XOR frame straight to the screen; calling it again with the same tBounds
        /// erases the frame, and the flag flips each time.
        /// </summary>
        private void drawTBounds()
        {
            using (Graphics g = this.CreateGraphics())
            using (Pen pen = new Pen(Color.Black))
            {
                IDrawingGraphics graph = new SimpleGraphics(g, this);
                pen.DashStyle = DashStyle.Dot;
                graph.DrawXORRectangle(pen, new Rectangle(tBounds.X,
                    tBounds.Y, tBounds.Width, tBounds.Height));
            }
            tBoundsDrawn = !tBoundsDrawn;
        }

        /// <summary>
        /// The old frame is erased before tBounds is replaced, because the XOR erase needs the old
        /// rectangle.
        /// </summary>
        private void redrawTBounds(Rectangle newTBounds)
        {
            if (tBoundsDrawn)
            {
                drawTBounds();
            }
            updateTBounds(newTBounds);
            drawTBounds();
        }

        /// <summary>
        /// Erases only when a frame is on screen.
        /// </summary>
        private void clearTBounds()
        {
            if (tBoundsDrawn)
            {
                drawTBounds();
            }
        }
        #endregion

        #endregion

        #region Helpers

        /// <summary>
        /// Per-axis maximum of the drawing size and the visible area, so the thumbnail covers the
        /// whole visible area when the view shows more than the drawing. A 500x2000 drawing in an
        /// 800x600 view gives 800x2000.
        /// </summary>
        private Size DrawingSize
        {
            get
            {
                Size drawingSize = myView.DrawingSize;
                Size visibleBounds = myView.ControlVisibleBounds.Size;
                return new Size(Math.Max(drawingSize.Width, visibleBounds.Width),
                    Math.Max(drawingSize.Height, visibleBounds.Height));
            }
        }

        /// <summary>
        /// Applies in order: a top-left of at least (10, 10), then at least minimumSize up to the
        /// parent's right and bottom (which may push it back under 10), then one coordinate raised
        /// so the inner area matches proportion. With the parent's Right 1000 and Bottom 800,
        /// location (700, 500), 27 px of margins per axis and proportion 0.5, both tries are 273
        /// &gt; 136.5, so Y = (int)663.5 - 27 = 636, leaving an inner height of 137.
        /// </summary>
        private void validateLocation(ref System.Drawing.Point location)
        {
            if (location.X < 10)
            {
                location.X = 10;
            }
            if (location.Y < 10)
            {
                location.Y = 10;
            }
            if (this.Parent.Right - location.X < minimumSize.Width)
            {
                location.X = this.Parent.Right - minimumSize.Width;
            }
            if (this.Parent.Bottom - location.Y < minimumSize.Height)
            {
                location.Y = this.Parent.Bottom - minimumSize.Height;
            }
            // validate proportions
            float tryWidth = this.Parent.Right - location.X - left - right;
            float tryHeight = this.Parent.Bottom - location.Y - top - bottom;
            if (tryHeight > (tryWidth * proportion))
                // too high
                location.Y = (int)((float)this.Parent.Bottom - tryWidth * proportion) - top - bottom;
            else
                if (tryHeight < (tryWidth * proportion))
                    // too wide
                    location.X = (int)((float)this.Parent.Right - tryHeight / proportion) - left - right;
        }
        #endregion

        #region Runner's attributes
        /// <summary>
        /// Text shown only in the collapsed state.
        /// </summary>
        public String Caption
        {
            get
            {
                return myCaption;
            }
            set
            {
                myCaption = value;
            }
        }

        private void validateLocation()
        {
            // Applies the location and size constraints again to the current position.
            setLocation(this.Location);
        }

        private void setLocation(Point location)
        {
            validateLocation(ref location);
            this.Location = location;
            // The control's right and bottom edges are set to reach the parent's Right and Bottom,
            // so moving the top-left resizes the control while that corner stays fixed.
            this.Size = new Size(this.Parent.Right - this.Location.X, this.Parent.Bottom - this.Location.Y);
        }

        #endregion

        #endregion

        #region Package
        internal bool Shown
        {
            get
            {
                // Lets other code in the assembly check the expanded state without changing it.
                return !hidden;
            }
        }
        #endregion

        #region Data
        private const int boundsResizeHole = 4;
        /// <summary>
        /// Corner codes returned by getBoundsResizeArea and stored in resizeBoundsArea; 0 means no
        /// corner.
        /// </summary>
        private const int notResizeBoundsArea = 0;
        private const int leftTop = 1;
        private const int rightTop = 2;
        private const int leftBottom = 3;
        private const int rightBottom = 4;

        /// <summary>
        /// Press point in client coordinates, used as the origin for every drag.
        /// </summary>
        private Point anchor = Point.Empty;
        /// <summary>
        /// Set by calcMinSize and read by validateLocation.
        /// </summary>
        private Size minimumSize = Size.Empty;
        private Size myHiddenSize = new Size(HIDDEN_WIDTH, HIDDEN_HEIGHT);
        /// <summary>
        /// Temporary rectangle shown while a corner is dragged; OnMouseUp turns it into the new
        /// zoom and offset.
        /// </summary>
        private Rectangle tBounds = Rectangle.Empty;
        /// <summary>
        /// The view's visible area in client coordinates, drawn in XOR over the picture.
        /// </summary>
        private Rectangle bounds = Rectangle.Empty;
        /// <summary>
        /// Where the cached bitmap is drawn, at (left, top).
        /// </summary>
        private Rectangle canvas = Rectangle.Empty;


        // captions
        private String myCaption;

        // bitmap
        private Bitmap bmp;

        // drawing visual settings
        private int left = 15;
        /// <summary>
        /// Together with left, these margins separate the canvas from the control edges and are
        /// subtracted in every scale, size and location calculation.
        /// </summary>
        private int top = 15;
        private int right = 12;
        private int bottom = 12;

        // common behaviours
        private bool hidden = true;
        /// <summary>
        /// True while the XOR visible rectangle is on screen; any mismatch makes the next XOR draw
        /// instead of erase.
        /// </summary>
        private bool boundsDrawn;
        /// <summary>
        /// Same as boundsDrawn, for the temporary corner-drag frame.
        /// </summary>
        private bool tBoundsDrawn;
        /// <summary>
        /// The three drag-mode flags are set in OnMouseDown, at most one per press, and cleared in
        /// OnMouseUp.
        /// </summary>
        private bool resizeAllowed;
        private bool navigateAllowed;
        private bool oneClickNavigation;
        private bool resizeBoundsAllowed;
        /// <summary>
        /// Corner being dragged, reset to notResizeBoundsArea when the drag ends.
        /// </summary>
        private int resizeBoundsArea;

        /// <summary>
        /// Canvas pixels per DrawingSize unit, from calcScale.
        /// </summary>
        private float scale;
        private float proportion;

        // references
        private IDrawingView myView;
        /// <summary>
        /// View offset recorded at the press of a picture drag.
        /// </summary>
        private Point drawingOffset;
        /// <summary>
        /// One options object reused for every bitmap render, with Zoom and the collapse flag
        /// changed each time.
        /// </summary>
        private PaintOptions myPaintOptions;
        #endregion
    }
}
