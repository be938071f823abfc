/*
 * Builds the list of menu actions by reflection. Every type in the executing assembly whose direct
 * base class is CBMenuAction is created through its parameterless constructor, and the list is
 * returned sorted ascending by Order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ClassBrowser.impl.view;

namespace ClassBrowser.impl.actions
{
    class ClassBrowserMenuActionPool
    {
        public static List<CBMenuAction> GetActions()
        {
            List<CBMenuAction> actions = new List<CBMenuAction>();
            Type[] exportedTypes = Assembly.GetExecutingAssembly().GetTypes();
            foreach (Type eachType in exportedTypes)
            {
                // Only direct subclasses match; a class derived from another CBMenuAction subclass
                // is skipped.
                if (eachType.BaseType == typeof(CBMenuAction))
                {
                    actions.Add((CBMenuAction)eachType.GetConstructor(new Type[0]).Invoke(new object[0]));
                }
            }

            actions.Sort(delegate(CBMenuAction x, CBMenuAction y) { return x.Order - y.Order; });
            
            return actions;
        }
    }
}
