using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.changesign
{
	/// <summary>
	/// Menu command that changes the parameter list of the selected method and the calls of it.
	/// </summary>
	public class ChangeParameters : RefactoringBase
	{
		private string MenuItemName
		{
			get
			{
				return I18n.getInstance().loadString("ChangeParameters.menuitem.text");
			}
		}

		protected override string WrongSelectionMessage
		{
			get
			{
				return I18n.getInstance().loadString("ChangeParameters.selectionShould");
			}
		}

		public override string Id
		{
			get
			{
				return "ChangeParameters";
			}
		}

		public override IAction getAction(RefactoringInvocationContext context)
		{
			// Offered only for a single method of a writable file; otherwise a dummy action is
			// returned.
			SciObject[] elements = RefactoringUtils.getSciObjectsFromContext(context);
			if (elements.Length == 1 && elements[0] is SciMethod && !elements[0].ContainingFile.ReadOnly)
			{
				return new AnonymousClassActionBase((SciMethod)elements[0], this, MenuItemName);
			}
			return getDummyAction(MenuItemName);
		}

		private class AnonymousClassActionBase : ActionBase
		{
			SciMethod method;
			ChangeParameters enclosingInstance;

			public AnonymousClassActionBase(SciMethod method, ChangeParameters enclosingInstance, string text) : base(text)
			{
				this.method = method;
				this.enclosingInstance = enclosingInstance;
			}

			public override void actionPerformed()
			{
				enclosingInstance.run(new ChangeSignatureWorker(new ChangeSignatureParameters(method)));
			}
		}
	}
}
