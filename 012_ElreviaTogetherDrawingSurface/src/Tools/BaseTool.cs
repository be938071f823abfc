/*
 * Gives every tool empty input handlers so that a subclass overrides only the events it uses.
 * MouseDown records the anchor point and marks the tool activatable, and MouseUp calls deactivate,
 * which clears the flag. The DrawingView back-reference is set by the view's Tool setter and is
 * needed for grid snapping.
 */
namespace Elrevia.Together.DrawingSurface.Tools
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	// =============================================================================
	/// <summary>
	///  Base class for all tools
	/// </summary>
	public abstract class BaseTool : ITool
	{
		protected BaseTool()
		{
		}

		public virtual void setData(params Object[] data)
		{
		}

		private Point myAnchor;
		private IDrawingView myShapeView;
		/// <summary>
		/// True between a mouse down and the matching deactivate call.
		/// </summary>
		private bool myActivatable = false;
		
		public bool Activatable {
			get { return myActivatable; }
			set { myActivatable = value; }
		}
		
		public virtual void deactivate() {
			Activatable = false;
		}
		
		public virtual void MouseClick(MouseEventArgs evt) 
		{
			//do nothing here
		}
		
		public virtual void MouseDoubleClick(MouseEventArgs evt) {
		}
		
		public virtual void MouseDown(MouseEventArgs evt) 
		{
			// The anchor is in the drawing coordinates the view passes in.
			Anchor = new Point(evt.X, evt.Y);
			Activatable = true;
		}
		
		public virtual void MouseDrag(MouseEventArgs evt) 
		{
			
		}
		
		public virtual void MouseUp(MouseEventArgs evt) {
			deactivate();
		}
		
		public virtual void MouseMove(MouseEventArgs evt) 
		{
			
		}
		
		public virtual void MouseLeave(EventArgs evt) 
		{
		}
		
		public virtual void MouseEnter(EventArgs evt) 
		{
			
		}
		
		public virtual void MouseHover(EventArgs evt) {
		}
		
		public virtual void DragEnter(DragEventArgs evt) 
		{
			
		}
		
		public virtual void DragDrop(DragEventArgs evt) 
		{
			
		}
		
		public virtual void DragOver(DragEventArgs evt) 
		{
			
		}
		
		public virtual void DragLeave(EventArgs evt) 
		{
		}
		
		/// <summary>
		/// False leaves the key message to normal preprocessing in the view.
		/// </summary>
		public virtual bool ProcessKeyMessage(Message m) {
			return false;
		}
		
		public virtual bool KeyDown(System.Windows.Forms.KeyEventArgs evt) {
			return false;
		}
		
		public virtual void LostFocus(EventArgs evt) {
		}

		public virtual void MenuPopup(EventArgs args) {
		}
		
		public virtual void ScrollValueChanged() {
		}
		
		
		protected Point Anchor
		{
			get {return myAnchor;}
			set {myAnchor = value;}
		}
		
		public Elrevia.Together.DrawingSurface.IDrawingView DrawingView 
		{
			get {return myShapeView;}
			set {myShapeView = value;}
		}

		protected MouseEventArgs getGridSnappedMouseEvent(MouseEventArgs evt) 
		{
			// Requires DrawingView and its current drawing to be set. When snapping is on, a new
			// event carries the nearest grid point; otherwise the same event is returned.
			if(myShapeView.CurrentDrawing.SnapToGrid) {
				Point p = myShapeView.CurrentDrawing.getNearestGridPoint(evt.X, evt.Y);
				return new MouseEventArgs(evt.Button, evt.Clicks, p.X, p.Y, evt.Delta);
			} else {
				return evt;
			}
		}
	}
}
