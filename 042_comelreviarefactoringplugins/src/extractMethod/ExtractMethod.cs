using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.extractMethod
{
	/// <summary>
	/// Menu command that extracts the selected statements into a new method.
	/// </summary>
	public class ExtractMethod : RefactoringBase
	{
		private string MenuItemName
		{
			get
			{
				return I18n.getInstance().loadString("ExtractMethod.menuitem.text");
			}
		}

		protected override string WrongSelectionMessage
		{
			get
			{
				return I18n.getInstance().loadString("ExtractMethod.selectionShould");
			}
		}

		public override string Id
		{
			get
			{
				return "ExtractMethod";
			}
		}

		public override IAction getAction(RefactoringInvocationContext context)
		{
			// Offered on a selection in a file; otherwise a dummy action is returned.
			if (context != null && context.File != null)
			{
				return new AnonymousClassActionBase(context, this, MenuItemName);
			}
			return getDummyAction(MenuItemName);
		}

		private class AnonymousClassActionBase : ActionBase
		{
			RefactoringInvocationContext context;
			ExtractMethod enclosingInstance;

			public AnonymousClassActionBase(RefactoringInvocationContext context, ExtractMethod enclosingInstance, string text) : base(text)
			{
				this.context = context;
				this.enclosingInstance = enclosingInstance;
			}

			public override void actionPerformed()
			{
				var parameters = new ExtractMethodParameters(context.File, context.SelectionStart, context.SelectionEnd);
				enclosingInstance.run(new ExtractMethodWorker(parameters));
			}
		}
	}
}
