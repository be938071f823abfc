using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;
using System.Collections.Generic;

namespace Elrevia.Together.Actions.Cache
{
    /// <summary>
    /// This clas's purpose is to provide fast access to
    /// actions by some criteria. For the moment there are
    /// 4 criteria are supported
    /// use area (menu, context menu, etc)
    /// shortcut
    /// subject (registration class)
    /// diagram (registration class)
    /// </summary>
    class ActionCache
    {
        private Hashtable myUnfiltered = new Hashtable();
        private UseAreaActionCacheItem myUseAreas = new UseAreaActionCacheItem();
        private DiagramActionCacheItem myDiagrams = new DiagramActionCacheItem();
        private SubjectActionCacheItem mySubjects = new SubjectActionCacheItem();
        private Hashtable myShortcuts = new Hashtable();

        public ActionCache()
        {
        }

        /// <summary>
        /// Adds an action to the cache and registers it for further
        /// filtering by use areas, diagrams and subjects.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns><see langword="true"/> if action was correctly added,
        /// <see langword="false"/> otherwise.</returns>
        public bool AddAction(IAction action)
        {
            bool result = false;
            // Duplicate Ids are rejected and the first registered action is kept.
            if (!IsExists(action.Id))
            {
                result = true;
                myUnfiltered[action.Id] = action;

                myUseAreas.Add(action);
                myDiagrams.Add(action);
                mySubjects.Add(action);
                // Shortcuts are registered only from the descriptors present at add time.
                RegisterShortcut(action);
            }
            return result;
        }

        public bool AddActionInfo(IActionInfo actionInfo)
        {
            bool result = false;
            if (IsExists(actionInfo.ActionId))
            {
                GetAction(actionInfo.ActionId);
                // Use areas are not extended by infos; only diagram and subject keys are added.
                myDiagrams.AddActionInfo(actionInfo);
                mySubjects.AddActionInfo(actionInfo);
                result = UpdateActionData(actionInfo);
            }
            return result;
        }

        public bool RemoveAction(string actionId)
        {
            bool result = false;
            if (IsExists(actionId))
            {
                result = true;
                IAction action = GetAction(actionId);
                myUnfiltered.Remove(actionId);
                myUseAreas.Remove(actionId);
                myDiagrams.Remove(actionId);
                mySubjects.Remove(actionId);
                // The action is read before removal because its descriptors are needed to clear
                // its shortcuts.
                UnRegisterShortcut(action);
            }
            return result;
        }

        public IAction GetAction(string actionId)
        {
            return myUnfiltered[actionId] as IAction;
        }

        public IList GetActions(int shortcutCode)
        {
            ArrayList result = new ArrayList();
            Hashtable actionsForShortcut = myShortcuts[shortcutCode] as Hashtable;
            if (actionsForShortcut != null)
            {
                // The shortcut table uses the action itself as key, so the keys are the actions.
                result.AddRange(actionsForShortcut.Keys);
            }
            return result;
        }

        public bool IsExists(string actionId)
        {
            return GetAction(actionId) != null;
        }

        /// <summary>
        /// This is the main method of the class. It collects
        /// all action filtering them according to the context that is passed.
        /// </summary>
        /// <param name="context">the context to search for</param>
        /// <param name="sorted">sorted or not</param>
        /// <returns></returns>
        public List<IAction> CollectActions(IActionContext context, bool sorted)
        {
			List<IAction> result = null;

            ActionCollector collector = new ActionCollector(context);

            // we obligatory check the context use area
            ActionUseArea useArea = context.UseArea;
            // The use-area table is the first source, so it sets the starting set that later
            // sources only narrow.
            collector.AddSource(myUseAreas.GetActionTable(useArea));

            // the question is should we check for subject and diagram
            // in popup menus. Popups usually have its own way of determining
            // subject (appart from selection) and result is better focused.
            // however if it is popup menu, let's check for all other elements

            // if we need to check for diagram and there is not such element
            // we can omit it
            string diagramRegistrationClass = context.DiagramRegistrationClass;
            // The diagram filter applies when the use area includes Popup, and in the toolbox, whose
            // panes are made per diagram kind of the actions registered for it.
            if (diagramRegistrationClass != null && ((context.UseArea & ActionUseArea.Popup) == ActionUseArea.Popup || (context.UseArea & ActionUseArea.InDiagramToolbox) != 0))
            {
                collector.AddSource(myDiagrams.GetActionTable(diagramRegistrationClass));
            }

            // the same for subject
            string subjectRegistrationClass = context.SubjectRegistrationClass;
            // The subject filter is skipped when the use area includes Model.
            if (subjectRegistrationClass != null && ((context.UseArea & ActionUseArea.Model) != ActionUseArea.Model))
            {
                collector.AddSource(mySubjects.GetActionTable(subjectRegistrationClass));
            }

            result = collector.Process();

            // sort if needs
            if (sorted)
            {
                // Sorting depends on the context as well as on the actions.
                result = new List<IAction>(HiearchicActionSorter.PlainSort(result, context));
            }

            return result;
        }

        private bool UpdateActionData(IActionInfo actionInfo)
        {
            bool result = false;
            IAction action = GetAction(actionInfo.ActionId);
			if (action != null)
            {
                result = action.AddActionInfo(actionInfo);
            }
            return result;
        }

        private void RegisterShortcut(IAction action)
        {
            IActionUIDescriptor[] descr = action.GetUIDescriptors();
            if (descr != null)
            {
                for (int i = 0; i < descr.Length; i++)
                {
                    // Zero means no shortcut and is never indexed.
                    if (descr[i].ShortcutCode != 0)
                    {
                        Hashtable actions = myShortcuts[descr[i].ShortcutCode] as Hashtable;
                        if (actions == null)
                        {
                            actions = new Hashtable();
                            myShortcuts[descr[i].ShortcutCode] = actions;
                        }
                        if (!actions.ContainsKey(action))
                        {
                            actions.Add(action, action);
                        }
                    }
                }
            }
        }

        private void UnRegisterShortcut(IAction action)
        {
            IActionUIDescriptor[] descr = action.GetUIDescriptors();
            if (descr != null)
            {
                for (int i = 0; i < descr.Length; i++)
                {
                    if (descr[i].ShortcutCode != 0)
                    {
                        Hashtable actions = myShortcuts[descr[i].ShortcutCode] as Hashtable;
                        if (actions != null)
                        {
                            actions.Remove(action);
                            // Empty shortcut tables are dropped so GetActions finds none for that
                            // code.
                            if (actions.Count == 0)
                            {
                                myShortcuts.Remove(descr[i].ShortcutCode);
                            }
                        }
                    }
                }
            }
        }

    }
}
