/*
 * Registers the refactoring menu group and the search-for-usages group, then adds the dynamic
 * refactoring submenu and the search-for-usages action. It also adds one static main-menu action
 * for each refactoring the manager lists. A failure while listing or creating the static actions
 * is logged, and the groups and actions added before it stay registered.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.Refactoring.Manager.Sfu;
using com.elrevia.refactoring.api;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.Refactoring.Manager.Actions
{
	internal class RefactoringActionsProvider : ActionExtensionProvider
	{
		public RefactoringActionsProvider(string group):base(group){
			AddActionGroup(new ActionGroup(
				RefactoringActionsIDs.REFACTORING_MENU_GROUP, 43, true,
				ResProvider.GetString("dcm_text_refactoring_submenu")));
			// create dynamic actions
			AddAction(new RefactoringSubmenu());
			//create static actions
			// create SearchForUsages group
			AddActionGroup(new ActionGroup(
				RefactoringActionsIDs.SFU_MENU_GROUP, 44));
			AddAction(new SfuAction());
			try{
                IRefactoring[] refactorings = RefactoringManager.Instance.getRefactoringList();
				int priority = 1;
				foreach(IRefactoring refactoring in refactorings){
					refactoring.getAction(null); // trickery to get the toolbar image icons
					AddAction(new StaticRefactoringAction(refactoring, priority));
				}
			}catch(Exception e){
                Logger.getLogger().severe(
						new Exception("RefactoringActionsProvider", e));
			}
		}
	}

}
