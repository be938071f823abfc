using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.bases;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.delete
{
	/// <summary>
	/// Menu command that deletes the selected classes and members when nothing uses them.
	/// </summary>
	public class SafeDelete : RefactoringBase
	{
		protected override string WrongSelectionMessage => I18n.getInstance().loadString("SafeDelete.selectionShould");

		public override string Id => "SafeDelete";

		private string MenuItemName => I18n.getInstance().loadString("SafeDelete.menuitem.text");

		public override IAction getAction(RefactoringInvocationContext context)
		{
			// Offered only when every selected object is a writable class or member.
			SciObject[] objects = RefactoringUtils.getSciObjectsFromContext(context);
			List<SciElement> elements = new List<SciElement>();
			foreach (SciObject obj in objects)
			{
				SciElement element = obj as SciElement;
				if (element == null || !(element is SciClass || element is SciMember) || element.ReadOnly || element.Deleted)
					return getDummyAction(MenuItemName);
				elements.Add(element);
			}
			if (elements.Count == 0)
				return getDummyAction(MenuItemName);
			return new AnonymousClassActionBase(elements.ToArray(), this, MenuItemName);
		}

		private class AnonymousClassActionBase : AbstractRefactoring.ActionBase
		{
			private SciElement[] elements;
			private SafeDelete enclosingInstance;

			public AnonymousClassActionBase(SciElement[] elements, SafeDelete enclosingInstance, string text) : base(text)
			{
				this.elements = elements;
				this.enclosingInstance = enclosingInstance;
			}

			public override void actionPerformed()
			{
				enclosingInstance.run(new DeleteWorker(new DeleteParameters(elements)));
			}
		}
	}
}
