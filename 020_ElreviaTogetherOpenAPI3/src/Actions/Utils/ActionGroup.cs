namespace Elrevia.Together.OpenAPI3.Actions.Utils
{
    /// <summary> 
    /// ActionGroup describes a default implementation for IActionGroup.
    /// </summary>
    public class ActionGroup : IActionGroup
    {
        /// <summary>
        /// A plain value holder. Only the parent group is resolved lazily, by name, through the
        /// registry.
        /// </summary>
        private string myName;
        private int    myPriority;
        private bool   myIsSubmenu;
        private string myCaption;
        private string myParentGroup;
        
        /// <summary>
        /// Creates the ActionGroup object with the parameters specified.
        /// </summary>
        /// <param name="name">a name of the action group</param>
        /// <param name="priority">group priority</param>
        public ActionGroup(string name, int priority)
        :this(name, priority, false, null, null)
        {
        }

        /// <summary>
        /// Creates the ActionGroup object with the parameters specified.
        /// </summary>
        /// <param name="name">a name of the action group</param>
        /// <param name="priority">group priority</param>
        /// <param name="isSubmenu">true if this group is represented as a submenu item</param>
        /// <param name="caption">the submenu caption</param>
        public ActionGroup(string name, int priority, bool isSubmenu, string caption)
        :this(name, priority, isSubmenu, caption, null)
        {
        }

        /// <summary>
        /// Creates the ActionGroup object with the parameters specified.
        /// </summary>
        /// <param name="name">a name of the action group</param>
        /// <param name="priority">group priority</param>
        /// <param name="parentGroup">parent group</param>
        public ActionGroup(string name, int priority, string parentGroup)
        :this(name, priority, false, null, parentGroup)
        {
        }


        /// <summary>
        /// Creates the ActionGroup object with the parameters specified.
        /// </summary>
        /// <param name="name">a name of the action group</param>
        /// <param name="priority">group priority</param>
        /// <param name="isSubmenu">true if this group is represented as a submenu item</param>
        /// <param name="caption">the submenu caption</param>
        /// <param name="parentGroup">the submenu parent group</param>
        public ActionGroup(string name, int priority, bool isSubmenu, string caption, string parentGroup)
        {
            myName = name;
            myPriority = priority;
            myIsSubmenu = isSubmenu;
            myCaption = caption;
            myParentGroup = parentGroup;
        }

        /// <summary>
        /// Indicates the name of the action group.
        /// </summary>
        public string Name
        {
            get { return myName; }
        }
        
        /// <summary>
        /// Indicates the priority of the action group.
        /// </summary>
        public int Priority
        {
            get { return myPriority; }
        }

        /// <summary>
        /// Indicates if the group is a submenu item.
        /// </summary>
        /// <returns>true if the group is a submenu item</returns>
        public bool IsSubmenu
        {
            get { return myIsSubmenu; }
        }

        /// <summary>
        /// Indicates the text button.
        /// </summary>
        /// <returns>submenu caption</returns>
        public string Caption
        {
            get { return myCaption; }
        }

        /// <summary>
        /// Indicates the parent group.
        /// </summary>
        public IActionGroup ParentGroup
        {
            get 
            {
                IActionGroup parent = null;
                // The parent is looked up on every access, so it can be registered after this
                // group. This throws if the ActionRegistry service is not available.
                if (myParentGroup != null)
                    parent = ActionsAccess.ActionRegistry.GetGroup(myParentGroup);
                return parent;
            }
        }
    } // End public class ActionGroup
}
