/*
 * Links toolbar buttons to actions. A ButtonAction is stored in a button's Tag, and
 * addClickHandler adds one static handler to the toolbar that runs the clicked button's action.
 * When run, the action first checks the can-do delegate, then calls the do delegate followed by
 * the update delegate.
 */
namespace Elrevia.Together.Refactoring.Manager.Util
{
	using Elrevia.Together.Refactoring.Manager.Actions;
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for ButtonAction.
	/// </summary>
	internal class ButtonAction
	{
		public delegate bool CanDoDelegate();
		public delegate void DoDelegate();
		public delegate void UpdateDelegate();

		CanDoDelegate      Can;
		DoDelegate         Do;
		UpdateDelegate     Update;

		public ButtonAction(DoDelegate Do) :
			this(Do, null, null)
		{}

		public ButtonAction(DoDelegate Do, CanDoDelegate Can) :
			this(Do, Can, null)
		{}

		public ButtonAction(DoDelegate Do, 
			CanDoDelegate Can, 
			UpdateDelegate Update) 
		{
			// A null delegate is replaced by a dummy: doing nothing, or returning true for the
			// can-do check. perform can therefore call all three without null checks.
			this.Update    = Update == null? new UpdateDelegate(voidDummy): Update;
			this.Can       = Can    == null? new CanDoDelegate(boolDummy) : Can;
			this.Do        = Do     == null? new DoDelegate(voidDummy)    : Do;
		}


		public static void addClickHandler(ToolBar toolbar)
		{
			toolbar.ButtonClick +=
				new ToolBarButtonClickEventHandler(toolbar_ButtonClick);
		}

		private void voidDummy() {}
		private bool boolDummy() {return true;}

		private static void toolbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Buttons whose Tag is not a ButtonAction, such as a null Tag, are ignored.
			ButtonAction ba = e.Button.Tag as ButtonAction;
			if (ba != null)
			{
				ba.perform();
			}
		}

		private void perform()
		{
			// Update runs only if Do did not throw. A RefactoringException shows an error box only
			// when it asks to be reported; any other exception is logged.
			if(Can())
			{
				try
				{
					Do();
					Update();
				}
				catch(com.elrevia.refactoring.service.RefactoringException e)
				{
					if(e.doesNeedReport())
					{
						com.elrevia.refactoring.service.ui.UiUtils.messageBox(
							e.Message,
							ActionUtils.getDefaultErrorCaption(),
							com.elrevia.refactoring.service.ui.MBType.ERROR);
					}
				}
				catch(Exception e)
				{
					com.elrevia.refactoring.api.Logger.getLogger().severe(new Exception("perform",e));
				}
			}
		}
	}
}
