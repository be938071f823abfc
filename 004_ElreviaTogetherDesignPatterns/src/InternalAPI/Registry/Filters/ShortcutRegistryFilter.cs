using System;
using Elrevia.Together.DesignPatterns.Core.Registry;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters
{
	/// <summary>
	/// Enhances the abstract universal filter class by mapping condition names
    /// to the pattern shortcut item under consideration. We can now provide any
    /// condition over the shortcut's properties.
	/// </summary>
    internal class ShortcutRegistryFilter : AbstractUniversalFilter, IPatternShortcutRegistryFilter
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public const string ValidCondition = "valid";
        public const string VisibleCondition = "visible";
        public const string SubRootCondition = "subroot";

        public ShortcutRegistryFilter() { }

        #region IPatternShortcutFilter Members

        public bool CanPass(IPatternShortcutItem objItem)
        {
            return Check(objItem);
        }
        #endregion

        #region AbstractUniversalFilter Override

        protected override bool CheckCondition(object objSubject, string sConditionName, object objConditionValue)
        {
            bool blnResult = false;
            // The subject must be a PatternShortcutItem; any other type yields null and the
            // property access throws.
            PatternShortcutItem objItem = objSubject as PatternShortcutItem;

            // Unknown condition names return false, so they reject every shortcut.
            switch (sConditionName) {
                #region shortcut valid
                case "valid":
                    blnResult = objItem.IsValid == (bool)objConditionValue;
                    break;
                #endregion
                #region shortcut visible
                case "visible":
                    blnResult = objItem.Visible == (bool)objConditionValue;
                    break;
                #endregion
                #region sub root shortcuts
                case "subroot":
                    string sSubRootName = (string)objConditionValue;
                    IPatternShortcutItem objSubRoot = FindSubRoot(objItem);
                    // A shortcut with no sub root above it fails the subroot condition.
                    if (objSubRoot != null) {
                        blnResult = sSubRootName.Equals(objSubRoot.Name);
                    }
                    break;
                #endregion

                default:
                    break;
            }
            return blnResult;
        }

        /// <summary>
        /// Return the closest parent sub root. If the subject is itself
        /// a sub root, it will be returned. 
        /// </summary>
        /// <param name="objSubject">The item riding up its ancestors.</param>
        /// <returns>The closest sub root found, or null if not found.</returns>
        private IPatternShortcutItem FindSubRoot(IPatternShortcutItem objSubject)
        {
            // the item as such?
            IPatternShortcutItem objSubRoot = null;
            if (IsSubRoot(objSubject))
            {
                objSubRoot = objSubject; 
            }
            else
            {
                // any parent in the hierarchy?
                IPatternShortcutItem objParent = objSubject.Parent;
                while (objParent != null)
                {
                    if (IsSubRoot(objParent))
                    {
                        objSubRoot = objParent;
                        break;
                    }
                    objParent = objParent.Parent;
                }
            }
            return objSubRoot;
        }

        /// <summary>
        /// Checkes if an item is a top level sub root, which has
        /// its parent root's parent being null. 
        /// </summary>
        /// <param name="objItem">The item to be inspected.</param>
        /// <returns>true if it is a sub root.</returns>
        private bool IsSubRoot(IPatternShortcutItem objItem)
        {
            bool blnIsSubRoot = false;
            if (objItem != null)
            {
                // see if its direct parent is set...
                IPatternShortcutItem objAncestor = objItem.Parent;
                // ... is, then see if it's the root and there no granny (or higher)...
                if ( objAncestor != null )
                {
                    blnIsSubRoot = objAncestor.Parent == null;
                }
            }
            return blnIsSubRoot;
        }

        #endregion
    }
}
