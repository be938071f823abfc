/*
 * Base for a diagram context menu that is rebuilt on every popup: its items are cleared and the
 * subclass's BuildMenu fills them again. BuildMenu can read Context to see what the menu was
 * opened for.
 */
namespace Elrevia.Together.Diagram
{
	using System;
	using System.Windows.Forms;

	public abstract class DiagramMenu	{

		private ContextMenu mContextMenu;
		private DiagramView mView;
		private object mContext;

		//*********************************************************
		// Abstract methods

		// --------------------------------------------------------
		protected abstract void BuildMenu();

		//*********************************************************
		// Constructor

		// --------------------------------------------------------
		public DiagramMenu(DiagramView view)
		{
			mView = view;
			mContextMenu = new ContextMenu();
			mContextMenu.Popup += new EventHandler(OnMenuPopup);
		}
		//*********************************************************
		// Properties

		// --------------------------------------------------------
		public ContextMenu Menu
		{
			get
			{
				return mContextMenu;
			}
		}
		// --------------------------------------------------------
		public DiagramView DrawingView
		{
			get
			{
				return mView;
			}
		}

		//*********************************************************
		// Internal
		//*********************************************************

		// --------------------------------------------------------
		private void OnMenuPopup(object sender, EventArgs args)
		{
			try
			{
				// Clearing first stops items from piling up across popups. An exception from
				// BuildMenu is caught and dropped, leaving whatever items were added before it.
				mContextMenu.MenuItems.Clear();
				BuildMenu();
			}
			catch (Exception)
			{        
			}
		}
		// --------------------------------------------------------
		public object Context
		{
			get
			{
				return mContext;
			}
			// DiagramView.ShowMenu sets this just before showing the menu and resets it to null
			// afterwards.
			set
			{
				mContext = value;
			}
		}
		// --------------------------------------------------------
		protected ContextMenu CtxMenu
		{
			get
			{
				return mContextMenu;
			}
		}
	}
}
