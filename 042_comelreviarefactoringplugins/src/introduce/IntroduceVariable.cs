/*
 * Registers the introduce-variable refactoring. getAction returns a working menu action only when
 * the invocation context has a file; otherwise it returns a dummy action with the same label.
 * Running the action builds parameters from the file and the selection range and passes a new
 * IntroduceVariableWorker to the base class's run.
 */
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.bases;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.introduce
{
	public class IntroduceVariable:RefactoringBase
	{
		
		private string MenuItemName
		{
			get
			{
				return com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceVariable.menuitem.text");
			}			
		}
		
		protected override string WrongSelectionMessage
		{
			get
			{
				return com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceVariable.selectionShould");
			}
		}
		
		public override string Id
		{
			get
			{
				return "IntroduceVariable";
			}			
		}
		
		public override IAction getAction(RefactoringInvocationContext context)
		{
			if (context != null && context.File != null)
			{
				return new AnonymousClassActionBase(context, this, MenuItemName);
			}
			return getDummyAction(MenuItemName);
		}
		/// <summary>
		/// Keeps the context and the owning refactoring so that actionPerformed can use them when
		/// it is triggered later.
		/// </summary>
		private class AnonymousClassActionBase : ActionBase
		{
			RefactoringInvocationContext context;
			IntroduceVariable enclosingInstance;
			
			public AnonymousClassActionBase(RefactoringInvocationContext context, IntroduceVariable enclosingInstance, string text):base(text)
			{
				this.context = context;
				this.enclosingInstance = enclosingInstance;
			}
			
			public override void  actionPerformed()
			{
				var parameters = new IntroduceVariableParameters(context.File, context.SelectionStart, context.SelectionEnd);
				enclosingInstance.run(new IntroduceVariableWorker(parameters));
			}
		}
	}
}
