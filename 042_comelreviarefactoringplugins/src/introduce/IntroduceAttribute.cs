using com.elrevia.refactoring.api;
using com.elrevia.refactoring.bases;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.introduce
{
	/// <summary>
	/// Menu command that introduces a field for the selected expression or local variable.
	/// </summary>
	public class IntroduceAttribute : RefactoringBase
	{
		private string MenuItemName => I18n.getInstance().loadString("IntroduceAttribute.menuitem.text");

		protected override string WrongSelectionMessage => I18n.getInstance().loadString("IntroduceAttribute.selectionShould");

		public override string Id => "IntroduceAttribute";

		public override IAction getAction(RefactoringInvocationContext context)
		{
			// With no file in context a dummy action is returned in place of the real command.
			if (context != null && context.File != null)
			{
				return new AnonymousClassActionBase(context, this, MenuItemName);
			}
			return getDummyAction(MenuItemName);
		}

		private class AnonymousClassActionBase : AbstractRefactoring.ActionBase
		{
			private RefactoringInvocationContext context;
			private IntroduceAttribute enclosingInstance;

			public AnonymousClassActionBase(RefactoringInvocationContext context, IntroduceAttribute enclosingInstance, string text) : base(text)
			{
				this.context = context;
				this.enclosingInstance = enclosingInstance;
			}

			public override void actionPerformed()
			{
				// Parameters are built from the selection at the time the command runs.
				var parameters = new IntroduceAttributeParameters(context.File, context.SelectionStart, context.SelectionEnd);
				enclosingInstance.run(new IntroduceAttributeWorker(parameters));
			}
		}
	}
}
