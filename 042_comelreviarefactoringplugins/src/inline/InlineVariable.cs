/*
 * Offers the Inline Variable refactoring as a menu action: getAction enables it only when the
 * context holds exactly one variable of an accepted kind in a writable file, and otherwise returns
 * a dummy action under the same localized name. Running the action hands the variable, the
 * selection offsets and the file to an InlineVariableWorker.
 */
using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.bases;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.searcher;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using i = com.elrevia.refactoring.service.I18n;

namespace com.elrevia.refactoring.plugins.inline
{
	public class InlineVariable:bases.RefactoringBase
	{
		
		private System.String MenuItemName
		{
			get
			{
				return i.getInstance().loadString("InlineVariable.menuitem.text");
			}
			
		}
		override protected System.String WrongSelectionMessage
		{
			get
			{
				return i.getInstance().loadString("InlineVariable.selectionShould");
			}
			
		}
		public override System.String Id
		{
			get
			{
				return "InlineVariable";
			}
			
		}
		
		public override IAction getAction(RefactoringInvocationContext context)
		{
			SciObject[] elements = RefactoringUtils.getSciObjectsFromContext(context);
			// The conditions short-circuit, so isKindApplicable and the read-only check only see a
			// lone SciVariable.
			if (elements.Length == 1 && elements[0] is SciVariable && isKindApplicable((SciElement) elements[0]) && !elements[0].ContainingFile.ReadOnly)
			{
				return new AnonymousClassActionBase(elements, context, this, MenuItemName);
			}
			return getDummyAction(MenuItemName);
		}
		
		private bool isKindApplicable(SciElement element)
		{
			// Constants and plain variables are accepted only when their language is "delphi"; the
			// function kind is accepted in any language, and every other kind is rejected.
			switch (element.Kind)
			{
				
				case SciElementKind.SciCONST: 
				case SciElementKind.SciVARIABLE: 
					return element.Language.Equals("delphi");
				
				case SciElementKind.SciFUNCTION: 
					return true;
				
			}
			return false;
		}

		private class AnonymousClassActionBase:AbstractRefactoring.ActionBase
		{
			private SciObject[] objects;
			private RefactoringInvocationContext context;
			private InlineVariable enclosingInstance;
		
			public AnonymousClassActionBase(SciObject[] objects, RefactoringInvocationContext context, InlineVariable enclosingInstance, System.String text):base(text)
			{
				this.objects = objects;
				this.context = context;
				this.enclosingInstance = enclosingInstance;
			}

			public InlineVariable Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
			
			public override void  actionPerformed()
			{
				// The cast relies on getAction having checked that objects holds exactly one
				// SciVariable.
				enclosingInstance.run(new inline.InlineVariableWorker(new InlineVariableParameters((SciVariable) objects[0], context.SelectionStart, context.SelectionEnd, context.File)));
			}
		}
	}
}
