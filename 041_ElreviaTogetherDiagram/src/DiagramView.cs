/*
 * Extends the drawing view with an optional context menu and in-place text editing of diagram
 * shapes. Placement scales click points and shape bounds by the zoom factor before offsetting
 * them. When shown, an editor is wired to its finish, focus-lost and cancel events. Finishing or
 * losing focus hands the text to the shape, while canceling drops it, and both remove the editor
 * control and its handlers.
 */
namespace Elrevia.Together.Diagram
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Drawing;
	using Elrevia.Together.DrawingSurface.InplaceEditor;
	using Elrevia.Together.DrawingSurface.Util;

	public class DiagramView : DrawingView, IDView, IDrawingView
	{				
		private DiagramMenu mMenu;
		private IInplaceEditor mInplaceEditor;
		private IShapeInplace mInplace;

		//*********************************************************
		// Constructors

		// --------------------------------------------------------
		protected DiagramView() : base()
		{
			this.DrawingOffset = this.MinimumOffset;

			// The virtual createContextMenu is called from this constructor, so an override runs
			// before the subclass's constructor body and can't rely on fields set there. A null
			// result leaves the control without a context menu.
			mMenu = createContextMenu();

			if (mMenu != null)
			{
				this.Control.ContextMenu = mMenu.Menu;
				// This handler is added after DiagramMenu's own Popup handler, so it runs once
				// BuildMenu has filled the menu.
				mMenu.Menu.Popup += new EventHandler(OnContextMenuPopup);
			}
		}


		//*********************************************************
		// Properties
		public IDDrawing Diagram		
		{ 
			get
			{ 
				return this.CurrentDrawing as IDDrawing;
			}
		}
		// --------------------------------------------------------
		protected virtual DiagramMenu createContextMenu()
		{
			return null;
		}

		//*********************************************************
		// IDView implementation - DiagramMenu, ToolTip, Inplace
		//*********************************************************

		// --------------------------------------------------------
		public void ShowMenu(Point point, object context)
		{
			// Needs a menu from createContextMenu. BuildMenu sees this context during the popup.
			mMenu.Context = context;
	
			point = ZoomHelper.roundScale(point, ZoomFactor);
			Point offset = this.DrawingOffset;			
			// The scaled point is moved into control coordinates by subtracting the drawing
			// offset: a scaled (200,100) with offset (10,20) is shown at (190,80).
			mMenu.Menu.Show(Control, new Point(point.X - offset.X, point.Y - offset.Y));
			mMenu.Context = null;
		}
		// --------------------------------------------------------
		public IInplaceEditor ActiveEditor
		{
			get
			{
				return mInplaceEditor;
			}
		}

		// --------------------------------------------------------
		public bool ShowInplaceEditor(IShapeInplace inplace)
		{
			if (inplace == null)
				return false;

			IInplaceEditor editor = getInplaceEditor(inplace.Type);
			if (editor == null)
				return false;

			mInplaceEditor = editor;
			mInplace = inplace;

			editor.setFont(ZoomHelper.scale(inplace.Font, ZoomFactor));
			Rectangle bounds = inplace.Bounds;
			bounds = ZoomHelper.roundScale(bounds, ZoomFactor);
			Point origin = this.getGraphicsOrigin();
			bounds.Offset(origin.X, origin.Y);

			editor.setBounds(bounds); 
			editor.Value = inplace.Text;
			editor.ToolTip = inplace.ToolTip;
			editor.InplaceFinished += new InplaceEventHandler(OnInplaceFinished);
			// Losing focus goes to the finish handler, so clicking away commits the text.
			editor.InplaceFocusLost += new InplaceEventHandler(OnInplaceFinished);
			editor.InplaceCanceled += new InplaceEventHandler(OnInplaceCanceled);
			showExternalControl(editor.getControl());
			return true;
		}

		// --------------------------------------------------------
		private void OnInplaceFinished(IInplaceEditor editor)
		{
			// The text is read before disposeInplace detaches the editor.
			string text = editor.Value;
			disposeInplace();
			mInplace.OnEditFinished(text);
			mInplace = null;
		}

		// --------------------------------------------------------
		private void OnInplaceCanceled(IInplaceEditor editor)
		{
			disposeInplace();
		}

		// --------------------------------------------------------
		private void disposeInplace()
		{
			if (mInplaceEditor == null)
				return;
			// New delegates unsubscribe the earlier ones because delegates compare equal by target
			// and method.
			mInplaceEditor.InplaceFinished -= new InplaceEventHandler(OnInplaceFinished);
			mInplaceEditor.InplaceFocusLost -= new InplaceEventHandler(OnInplaceFinished);
			mInplaceEditor.InplaceCanceled -= new InplaceEventHandler(OnInplaceCanceled);
			disposeExternalControl(mInplaceEditor.getControl());
			mInplaceEditor.getControl().Parent = null;
			mInplaceEditor = null;
		}
	}
}
