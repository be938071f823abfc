/*
 * Holds action groups by name, the actions themselves in an ActionCache, and a list of visibility
 * predicates. Groups and actions are admitted only when their parent-group chains contain no
 * repeated name. Action infos go straight to the cache, which needs their action registered first.
 * Lookups go by id, by shortcut code filtered by use area, or by a context whose use area, diagram
 * and subject tables are intersected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Actions.Cache;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Actions
{
    public class ActionRegistry : IActionRegistry
    {
        private Hashtable myGroups = new Hashtable();
        private ActionCache myActions = new ActionCache();
        private Hashtable groups = new Hashtable();
        List<VisibilityConstraint> myVisibilityConstraints = new List<VisibilityConstraint>();

        public ActionRegistry()
        {
        }

        public IActionGroup GetGroup(string sName)
        {
            if (sName == null)
            {
                return null;
            }
            return myGroups[sName] as IActionGroup;
        }

        public bool AddAction(IAction action)
        {
            // Returns false for a null action, for one that fails validation, or for one whose id
            // is already cached; the trace is written for any non-null action that fails
            // validation.
            bool result = false;
            if (ValidateAction(action))
            {
                result = myActions.AddAction(action);
            }
            else if (action != null)
            {
                DebugMonitor.Trace(this, "Action Registry", "Action with id:" + action.Id + " was not added. Group hiearchy circle was found!");
            }
            return result;
        }

        public bool AddActionInfo(IActionInfo actionInfo)
        {
            return myActions.AddActionInfo(actionInfo);
        }

        public bool AddActionGroup(IActionGroup actionGroup)
        {
            bool result = false;
            if (actionGroup != null)
            {
                DebugMonitor.Trace(this, "Action Group Registry", "Action group with name:" + actionGroup.Name + " was requested for registration! " + actionGroup.Priority);
                // A name that is already present is rejected, and the first group with that name
                // stays registered.
                if (!myGroups.ContainsKey(actionGroup.Name))
                {
                    myGroups.Add(actionGroup.Name, actionGroup);
                    if (CheckGroupHiearchy(actionGroup))
                    {
                        result = true;
                    }
                    else
                    {
                        // The add is rolled back so that the table keeps only groups whose parent
                        // chain has no repeated name.
                        myGroups.Remove(actionGroup.Name);
                        DebugMonitor.Trace(this, "Action Registry", "Action group with name:" + actionGroup.Name + " was not added. Group hiearchy circle was found!");
                    }
                }
            }
            return result;
        }

        public bool RemoveAction(String actionId)
        {
            return myActions.RemoveAction(actionId);
        }

        public IAction GetAction(String actionId)
        {
            return myActions.GetAction(actionId);
        }

        public bool IsExists(String actionId)
        {
            return myActions.IsExists(actionId);
        }

        public List<IAction> GetActions(IActionContext context)
        {
            return GetActions(context, true);
        }

        public IAction[] GetActions(int shortcutCode, ActionUseArea useArea)
        {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            System.Collections.IEnumerator iter = myActions.GetActions(shortcutCode).GetEnumerator();
            while (iter.MoveNext())
            {
                IAction action = iter.Current as IAction;
                // An action is kept when any bit of its use areas overlaps the requested area; for
                // example, an action for Menu and Popup matches a Popup request.
                if (action != null && ((action.UseAreas & (int)useArea) > 0))
                    result.Add(action);
            }
            IAction[] returnedArray = new IAction[result.Count];
            result.CopyTo(returnedArray);
            return returnedArray;
        }

        public void AddVisibilityConstraint(VisibilityConstraint checker)
        {
			myVisibilityConstraints.Add(checker);
        }

        public void RemoveVisibilityConstraint(VisibilityConstraint checker)
        {
			myVisibilityConstraints.Remove(checker);
        }

        public bool CheckVisibilityConstraints(IAction action, IActionContext context)
        {
			// Finds the first predicate that returns false; -1 means every predicate passed, which
			// is also the result when none are registered, and predicates after a failure are not
			// called.
			int items = myVisibilityConstraints.FindIndex(vc => { return !vc(action, context); });
			return items == -1;
        }
        
		public List<IAction> GetActions(IActionContext context, bool sorted)
        {
            // The cache starts from the table for the context's use area, intersects it with the
            // diagram and subject tables when those filters apply, expands dynamic actions, and
            // optionally sorts.
            return myActions.CollectActions(context, sorted);
        }

        private bool ValidateAction(IAction action)
        {
            bool result = false;
            if (action != null)
            {
                IActionUIDescriptor[] descriptors = action.GetUIDescriptors();
                if (descriptors != null)
                {
                    // Validation succeeds only if the action has at least one UI descriptor and
                    // every descriptor's group chain passes; a null or empty descriptor array
                    // leaves the result false.
                    for (int i = 0; i < descriptors.Length; i++)
                    {
                        result = CheckGroupHiearchy(descriptors[i].ActionGroup);
                        if (!result) break;
                    }
                }
            }
            return result;
        }

        private bool CheckGroupHiearchy(IActionGroup group)
        {
            bool result = true;
            Hashtable names = new Hashtable();

            // Walks up the parent chain and records each name; seeing a name twice means a cycle.
            // For example, A with parent B with parent A records A and B, then meets A again and
            // returns false. A null group passes.
            while (group != null)
            {
                String gn = group.Name;
                if (names.ContainsKey(gn))
                {
                    result = false;
                    break;
                }
                names[gn] = gn;
                group = group.ParentGroup;
            }

            return result;
        }
    }
}
