using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.InplaceEditor;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.DrawingSurface.Util;
using SurfaceDrawing = Elrevia.Together.DrawingSurface.Drawing.Drawing;
using DrawingView = Elrevia.Together.DrawingSurface.Drawing.DrawingView;

namespace DrawingSurfaceTests
{
	// A drawing as the diagram parts make one: a flat shape list and a selection.
	class TestDrawing : SurfaceDrawing
	{
		public readonly SimpleLayoutableShapeContainer Container = new SimpleLayoutableShapeContainer(null, null, LCFlags.None);
		public readonly ArrayList Selection = new ArrayList();
		public override IShapeCollection ShapeContainer { get { return Container; } }
		protected override ICollection getShapesWithOuterHandles() { return Selection; }
	}

	class Box : NodeShape
	{
		public readonly ArrayList Handles = new ArrayList();
		public Box(int x, int y, int w, int h)
		{
			Style = StyleFactory.Instance.createSimpleStyle();
			Style.BackgroundColor = Color.Yellow;
			Style.ForegroundColor = Color.Blue;
			Style.BackOpacity = 1f;
			Style.fixState("Colors");
			DisplayBox = new Rectangle(x, y, w, h);
			Movable = true;
			Resizable = true;
		}
		public override void addHandles(ArrayList handles) { handles.AddRange(Handles); }
	}

	class TestView : DrawingView
	{
		public void Down(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
		public void Drag(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
		public void Up(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
		public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
	}

	// Moves the shape under the mouse, on the grid when the drawing snaps; arrow keys nudge it.
	class MoveTool : BaseTool
	{
		private IShape myShape;
		private Point myLast;
		public override void MouseDown(MouseEventArgs evt)
		{
			base.MouseDown(evt);
			myShape = DrawingView.CurrentDrawing.findShape(evt.X, evt.Y);
			MouseEventArgs p = getGridSnappedMouseEvent(evt);
			myLast = new Point(p.X, p.Y);
		}
		public override void MouseDrag(MouseEventArgs evt)
		{
			if (myShape == null) return;
			MouseEventArgs p = getGridSnappedMouseEvent(evt);
			myShape.moveBy(new Point(p.X - myLast.X, p.Y - myLast.Y));
			myLast = new Point(p.X, p.Y);
		}
		public override bool KeyDown(KeyEventArgs evt)
		{
			if (myShape == null || evt.KeyCode != Keys.Right) return false;
			myShape.moveBy(new Point(1, 0));
			return true;
		}
	}

	// The drag preview is an XOR rectangle drawn through gdi32, which Mono does not have.
	class SEHandle : SEResizeHandle
	{
		public SEHandle(INodeShape owner) : base(owner, RelativeLocator.SE) { }
		protected override void drawRect(Rectangle rect) { }
	}

	class NWHandle : NWResizeHandle
	{
		public NWHandle(INodeShape owner) : base(owner, RelativeLocator.NW) { }
		protected override void drawRect(Rectangle rect) { }
	}

	public class DrawingSurfaceTests
	{
		static Bitmap paint(SurfaceDrawing d, Control control)
		{
			Bitmap bmp = new Bitmap(300, 100);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				d.paint(g, control, new PaintOptions(), null);
			}
			return bmp;
		}

		static void same(Color expected, Color actual)
		{
			Assert.Equal(expected.ToArgb(), actual.ToArgb());
		}

		[Fact]
		public void NodesAndLinkArePaintedIntoABitmap()
		{
			TestDrawing d = new TestDrawing();
			Box a = new Box(10, 10, 60, 40);
			Box b = new Box(150, 10, 60, 40);
			LinkShape link = new LinkShape(a, b);
			link.Style.ForegroundColor = Color.Red;
			link.Style.fixState("Colors");
			link.setPoints(new Point[] { a.getConnectionPoint(new Point(180, 30)), b.getConnectionPoint(new Point(40, 30)) });
			d.Container.add(a);
			d.Container.add(b);
			d.Container.add(link);

			// The link starts and ends on the facing borders of the two boxes.
			Assert.Equal(new Point(70, 30), link.SourcePoint);
			Assert.Equal(new Point(150, 30), link.DestinationPoint);

			Bitmap bmp = paint(d, new Control());
			same(Color.Yellow, bmp.GetPixel(40, 30));
			same(Color.Yellow, bmp.GetPixel(180, 30));
			same(Color.Blue, bmp.GetPixel(10, 30));
			same(Color.Red, bmp.GetPixel(110, 30));
			same(Color.White, bmp.GetPixel(110, 80));

			// A triangle painted red, then filled, is filled red.
			AutomaticArrowDecor triangle = new AutomaticArrowDecor("triangle", true, 30, 12, 9);
			triangle.setCenter(110, 80);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				triangle.paint(new Elrevia.Together.DrawingSurface.Drawing.SimpleGraphics(g, new Control()), Color.Red);
				triangle.setFilled(true);
				triangle.paint(new Elrevia.Together.DrawingSurface.Drawing.SimpleGraphics(g, new Control()), Color.Red);
			}
			same(Color.Red, bmp.GetPixel(110, 80));
		}

		[Fact]
		public void ShapeIsMovedByToolOnTheGridAndByKeyboard()
		{
			TestDrawing d = new TestDrawing();
			Box a = new Box(10, 10, 60, 40);
			d.Container.add(a);
			d.SnapToGrid = true;
			TestView view = new TestView();
			view.Size = new Size(300, 200);
			view.setDrawing(d);
			view.Tool = new MoveTool();

			Point o = view.DrawingOffset;
			view.Down(32 - o.X, 24 - o.Y);
			view.Drag(57 - o.X, 41 - o.Y);
			view.Up(57 - o.X, 41 - o.Y);
			// 32,24 snaps to 30,20 and 57,41 to 60,40: the box moves by 30,20.
			Assert.Equal(new Point(40, 30), a.Location);

			view.Key(Keys.Right);
			Assert.Equal(new Point(41, 30), a.Location);
		}

		[Fact]
		public void SelectedShapeIsResizedByItsHandle()
		{
			TestDrawing d = new TestDrawing();
			Box a = new Box(10, 10, 60, 40);
			a.MinimumSize = new Size(20, 20);
			a.Handles.Add(new SEHandle(a));
			a.Handles.Add(new NWHandle(a));
			d.Container.add(a);
			TestView view = new TestView();
			view.setDrawing(d);

			Assert.Null(d.findHandle(70, 50, true));
			d.Selection.Add(a);
			foreach (IHandle h in a.Handles) h.processOwnerEvent(HandleOwnerEvents.Selected);
			// Painting through the view's layer updater hands the view to the handle tools.
			using (Bitmap bmp = new Bitmap(100, 100))
			using (Graphics g = Graphics.FromImage(bmp))
				d.paint(g, view, new PaintOptions(), view.LayerUpdater);

			IHandle se = d.findHandle(70, 50, true);
			Assert.IsType<SEHandle>(se);
			se.Tool.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, 70, 50, 0));
			se.Tool.MouseDrag(new MouseEventArgs(MouseButtons.Left, 0, 100, 70, 0));
			se.Tool.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, 100, 70, 0));
			Assert.True(((IResizeHandle)se).SizeChanged);
			((IResizeHandle)se).setNewBounds();
			Assert.Equal(new Rectangle(10, 10, 90, 60), a.DisplayBox);

			// Dragging the top-left corner past the opposite one stops at the minimum size.
			IHandle nw = d.findHandle(10, 10, true);
			nw.Tool.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
			nw.Tool.MouseDrag(new MouseEventArgs(MouseButtons.Left, 0, 150, 150, 0));
			nw.Tool.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, 150, 150, 0));
			((IResizeHandle)nw).setNewBounds();
			Assert.Equal(new Rectangle(80, 50, 20, 20), a.DisplayBox);
		}

		[Fact]
		public void ZoomKeepsModelBoundsAndMapsTheMouse()
		{
			TestDrawing d = new TestDrawing();
			Box a = new Box(10, 10, 60, 40);
			Box b = new Box(150, 10, 60, 40);
			d.Container.add(a);
			d.Container.add(b);
			TestView view = new TestView();
			view.Size = new Size(300, 200);
			view.setDrawing(d);

			view.ZoomFactor = 2f;
			Assert.Equal(ZoomHelper.roundScale(d.getBounds(), 2f), view.DrawingBounds);
			Assert.Equal(new Rectangle(150, 10, 60, 40), b.DisplayBox);
			// A click is turned back into drawing coordinates before the drawing is searched.
			Point o = view.DrawingOffset;
			view.Down(2 * 180 - o.X, 2 * 30 - o.Y);
			view.Up(2 * 180 - o.X, 2 * 30 - o.Y);
			Assert.Equal(new Point(180, 30), view.LastClick);
			Assert.Same(b, d.findShape(view.LastClick.X, view.LastClick.Y));

			view.zoomOut();
			Assert.Equal(2f / ViewConstants.ZoomStep, view.ZoomFactor, 4);
			view.zoomIn();
			Assert.Equal(2f, view.ZoomFactor, 4);
			view.ZoomFactor = 100f;
			Assert.Equal(20f, view.ZoomFactor);
			Assert.Equal(new Rectangle(10, 10, 60, 40), a.DisplayBox);
		}

		[Fact]
		public void StackedChildrenShareTheExtraSpace()
		{
			ContainerNodeShape node = new ContainerNodeShape();
			node.Style = StyleFactory.Instance.createSimpleStyle();
			node.DisplayBox = new Rectangle(0, 0, 100, 100);
			Box header = new Box(0, 0, 1, 1);
			header.PreferredSize = new Size(50, 20);
			Box body = new Box(0, 0, 1, 1);
			body.PreferredSize = new Size(10, 10);
			node.DefaultContainer.add(header);
			node.DefaultContainer.add(body, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));

			node.layout();
			Assert.Equal(new Rectangle(0, 0, 100, 20), header.DisplayBox);
			Assert.Equal(new Rectangle(0, 20, 100, 80), body.DisplayBox);
		}

		[Fact]
		public void AStateFixedBelowItsUpperStatesLeavesThemOnTop()
		{
			// As 005's TopShape fixes its foreground: below the hyperlink and requirement states,
			// of which only the hyperlink is set.
			ShapeStyle style = StyleFactory.Instance.createSimpleStyle();
			style.ForegroundColor = Color.Blue;
			style.fixState("Hyperlink");
			style.ForegroundColor = Color.Red;
			style.fixState("Foreground", "Hyperlink", "Requirement");

			same(Color.Blue, style.ForegroundColor);
		}

		static void raise(Control control, string method, EventArgs args)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
		}

		[Fact]
		public void LabelIsEditedInPlace()
		{
			TextShape label = new TextShape();
			label.Style = StyleFactory.Instance.createNameStyle();
			label.Text = "Old";
			TestView view = new TestView();
			view.Size = new Size(300, 200);

			IInplaceEditor editor = view.getInplaceEditor(InplaceType.TEXT_FIELD);
			editor.Value = label.Text;
			editor.setBounds(new Rectangle(10, 10, 80, 20));
			editor.InplaceFinished += delegate(IInplaceEditor e) { label.Text = e.Value; };
			view.showExternalControl(editor.getControl());
			editor.getControl().Text = "New";
			raise(editor.getControl(), "OnKeyPress", new KeyPressEventArgs('\r'));
			view.disposeExternalControl(editor.getControl());
			Assert.Equal("New", label.Text);

			// In the multi-line editor Enter is a new line; Ctrl+Enter finishes.
			IInplaceEditor area = view.getInplaceEditor(InplaceType.TEXT_AREA);
			bool finished = false;
			area.InplaceFinished += delegate(IInplaceEditor e) { finished = true; };
			Control box = findTextBox(area.getControl());
			raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Assert.False(finished);
			raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter | Keys.Control));
			Assert.True(finished);
		}


		static Control findTextBox(Control parent)
		{
			foreach (Control c in parent.Controls)
				if (c is TextBox) return c;
			return null;
		}
	}
}
