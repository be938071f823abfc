using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;
using System.Collections.Generic;

namespace Elrevia.Together.Actions.Cache
{
    /// <summary>
    /// This class collects actions from different sources (tables) providing
    /// intersection capabilities.
    /// Usage is as follows:
    /// 1. Collector is created
    /// 2. All source are added using AddSource method
    /// 3. If particular source is null just skip it or use empty hashtable for it
    /// 4. Process() method returns list of actions after processing
    /// </summary>
    class ActionCollector
    {
        private IActionContext myContext;

        /**
         * sources to intersect.
         */
        private ArrayList mySources = new ArrayList();

        /**
         * storage for result. hashtable is used since
         * it is very fast for lookups
         */
        private Hashtable myCurrentSet = new Hashtable();

        public ActionCollector(IActionContext context)
        {
            myContext = context;
        }

        /// <summary>
        /// Adds a new source for intersection.
        /// A null source is treated as an empty one.
        /// </summary>
        /// <param name="source">the source table</param>
        public void AddSource(Hashtable source)
        {
            if (source == null)
            {
                source = new Hashtable();
            }
            mySources.Add(source);
        }

        /// <summary>
        /// Processes all sources and returns list
        /// of actions for them automatically catching dynamic
        /// actions
        /// </summary>
        /// <returns>list of actions</returns>
        public List<IAction> Process()
        {
            for (int i = 0; i < mySources.Count; i++)
            {
                Hashtable current = mySources[i] as Hashtable;

                // The first source is copied and each later one intersects it, so with no sources
                // the result is empty.
                if (i == 0)
                {
                    Copy(current);
                }
                else
                {
                    Intersect(current);
                }
            }

            return ExpandDynamicActions(CurrentSetToList());
        }

        private void Copy(Hashtable source)
        {
            IDictionaryEnumerator iter = source.GetEnumerator();
            while (iter.MoveNext())
            {
                myCurrentSet[iter.Key] = iter.Value;
            }
        }

        private void Intersect(Hashtable source)
        {
            ArrayList forRemoval = new ArrayList();
            IDictionaryEnumerator iter = myCurrentSet.GetEnumerator();
            while (iter.MoveNext())
            {
                object name = iter.Key;
                // Only keys are compared, so an action kept is the one stored by the first source.
                if (!source.ContainsKey(name))
                {
                    forRemoval.Add(name);
                }
            }

            // Removal happens after the pass because a Hashtable cannot change while it is
            // enumerated.
            for (int i = 0; i < forRemoval.Count; i++)
            {
                myCurrentSet.Remove(forRemoval[i]);
            }
        }

        private ArrayList CurrentSetToList()
        {
            ArrayList result = new ArrayList();
            IDictionaryEnumerator iter = myCurrentSet.GetEnumerator();
            while (iter.MoveNext())
            {
                result.Add(iter.Value);
            }
            return result;
        }

        private List<IAction> ExpandDynamicActions(ArrayList actions)
        {
			List<IAction> result = new List<IAction>();

            System.Collections.IEnumerator iter = actions.GetEnumerator();

            while (iter.MoveNext())
            {
                IAction action = iter.Current as IAction;
                IDynamicAction dynamicAction = iter.Current as IDynamicAction;
                if (dynamicAction != null)
                {
                    try
                    {
                        // Sub-actions are expanded recursively, so nested dynamic actions are
                        // flattened; a dynamic action that throws contributes nothing.
                        IAction[] subactions = dynamicAction.Actions(myContext);

                        if (subactions != null)
                        {
                            result.AddRange(ExpandDynamicActions(new ArrayList(subactions)));
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    result.Add(action);
                }
            }

            return result;
        }
    }
}
