/*
 * Hosts a diagram in a drawing view. The constructor wires up a context menu, a toolbar and a
 * diagram overview. The tool button builds the toolbar when clicked and disposes of its items when
 * focus leaves. Context menus open at zoom-adjusted points.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Drawing;
using Elrevia.Together.DrawingSurface.Util;

using Elrevia.Together.Diagram.Layout;
using Elrevia.Together.DrawingSurface;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.IDEInterop;

using Elrevia.Together.OpenAPI3.Actions;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.Diagram.Core
{
	internal class DiagramView : ComplexDrawingView, IDiagramView
	{
		#region Declaration

		DiagramContextMenu myMenu;
		DiagramToolbar myToolbar;

		#endregion
		#region Constructors 

		internal DiagramView() : base()
		{
			base.Overview.Caption = ResManager.CallerResourceProvider().GetString("Overview");
			myMenu = new DiagramContextMenu( this );
			base.Control.ContextMenu = myMenu.Menu;

			this.myMenu.Menu.Popup += new EventHandler(OnContextMenuPopup);		
			myToolbar = new DiagramToolbar( this );
			base.setToolbarControl( myToolbar.ToolbarControl ); 
			
			base.ToolButton.Click += new EventHandler(ToolButton_Click);
			base.ToolButton.LostFocus += new EventHandler(ToolButton_LostFocus);
		}
		
		protected override Overview getOverview()
		{	return new DiagramOverview( this );
		}

		private void ToolButton_LostFocus(object sender, EventArgs e)
		{
			myToolbar.DisposeItems();
			hideToolbar();
		}
		
		private void ToolButton_Click(object sender, EventArgs e)
		{
			// Initialize only the first time, so later clicks reuse the built items.
			if( !myToolbar.Initialized )
				myToolbar.Initialize();
			showToolbar();
		}

		#endregion
	
		#region IDiagramView Members

		public IDiagramDrawing Diagram
		{
			// Returns null when the current drawing is not an IDiagramDrawing.
			get{ return base.CurrentDrawing as IDiagramDrawing; }
		}

		public void ShowContextMenu( Point point, IActionContext actionContext )
		{	myMenu.ActionContext = actionContext;
			// Apply the zoom factor, then subtract the drawing offset. For example, a scaled
			// (200,150) with offset (50,30) opens at (150,120).
			point = ZoomHelper.roundScale( point, base.ZoomFactor );
			Point offset = DrawingOffset;
			myMenu.Menu.Show( base.Control, new Point( point.X - offset.X, point.Y - offset.Y ) );
			// ContextMenu.Show blocks until the menu closes, so the context is cleared only after
			// use.
			myMenu.ActionContext = null;
		}

		public void dispose()
		{
			// Dispose(true) follows the standard disposing pattern.
			base.Dispose( true );
		}
		
		#endregion

	}
}
