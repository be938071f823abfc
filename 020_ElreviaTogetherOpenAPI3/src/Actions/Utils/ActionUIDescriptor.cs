namespace Elrevia.Together.OpenAPI3.Actions.Utils
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using Elrevia.Together.OpenAPI3.Resources;

    /// <summary>
    /// A simple basic implementation of IActionUIDescriptorEx interface.
    /// </summary>
    public class ActionUIDescriptor : IActionUIDescriptorEx
    {
        private int myPriority;
        private int myShortcutCode;
        private string myGroupName;
        private bool myChecked;
        private IActionGroup myActionGroup;

        /// <summary>
        /// Keyed by ActionUIResource. A later Set for the same key replaces the earlier entry,
        /// whatever its kind.
        /// </summary>
        private Hashtable myResources = new Hashtable();
        
        /// <summary>
        /// Creates the new instance with the parameters specified.
        /// </summary>
        /// <param name="group">action group name</param>
        /// <param name="priority">action priority</param>
        /// <param name="shortcut">shortcut keyboard code</param>
        public ActionUIDescriptor(string group, int priority, int shortcut)
        {
            myGroupName = group;
            myPriority = priority;
            myShortcutCode = shortcut;
        }

        /// <summary>
        /// Creates the new instance with the parameters specified.
        /// </summary>
        /// <param name="group">action group name</param>
        /// <param name="priority">action priority</param>
        public ActionUIDescriptor(string group, int priority)
        : this(group, priority, 0)
        {
        }

        /// <summary>
        /// Creates the new instance with the parameters specified.
        /// </summary>
        /// <param name="group">action group</param>
        /// <param name="priority">action priority</param>
        public ActionUIDescriptor(IActionGroup group, int priority)
        : this(group, priority, 0)
        {
        }

        /// <summary>
        /// Creates the new instance with the parameters specified.
        /// </summary>
        /// <param name="group">action group</param>
        /// <param name="priority">action priority</param>
        /// <param name="shortcut">shortcut keyboard code</param>
        public ActionUIDescriptor(IActionGroup group, int priority, int shortcut)
        {
            myActionGroup = group;
            myPriority = priority;
            myShortcutCode = shortcut;
        }

        /// <summary>
        /// Default constructor creates an instance with null values.
        /// </summary>
        public ActionUIDescriptor()
        {
        }

        #region IActionUIDescriptor

        /// <summary>
        /// Retrieves the UI resource text for the currently associated action. The method returns text resources only.
        /// </summary>
        /// <param name="enKey"> a key to be used to access the resource </param>
        /// <returns> the text for the action (may return null) </returns>
        public string GetUIResourceText(ActionUIResource enKey)
        {
            ResourceDescriptor desc = myResources[enKey] as ResourceDescriptor;
            if(desc != null)
                return desc.GetResource() as String;
            return null;
        }

        /// <summary>
        /// Sets the UI resource text for the currently associated action. The method handles text resources only.
        /// </summary>
        /// <param name="enKey">a key to be used to access the resource</param>
        /// <param name="textOrKey">a resource messages text or a key to access it</param>
        /// <param name="resProvider">an instance of IResProvider to access a message by key or null
        /// if the text message has been passed as a first param</param>
        public void SetUIResourceText(ActionUIResource enKey, object textOrKey, IResProvider resProvider)
        {
            myResources[enKey] = new ResourceDescriptor(textOrKey, resProvider, typeof (String));
        }

        /// <summary>
        /// Sets the UI resource text itself, with no resource provider.
        /// </summary>
        public void SetUIResourceText(ActionUIResource enKey, object text)
        {
            SetUIResourceText(enKey, text, null);
        }

        /// <summary>
        /// Retrieves the UI resource image for the currently associated action. The method returns image resources only.
        /// </summary>
        /// <param name="enKey"> a key to be used to access the resource </param>
        /// <returns> the image for the action (may return null) </returns>
        public Image GetUIResourceImage(ActionUIResource enKey)
        {
            ResourceDescriptor desc = myResources[enKey] as ResourceDescriptor;
            if(desc != null)
                return desc.GetResource() as Image;
            return null;
        }

        /// <summary>
        /// Sets the UI resource image for the currently associated action. The method handles images resources only.
        /// </summary>
        /// <param name="enKey">a key to be used to access the resource</param>
        /// <param name="imageOrKey">an image object or a key to access it</param>
        /// <param name="resProvider">an instance of IResProvider to access a message by key or null
        /// if the image object has been passed as a first param</param>
        public void SetUIResourceImage(ActionUIResource enKey, object imageOrKey, IResProvider resProvider)
        {
            myResources[enKey] = new ResourceDescriptor(imageOrKey, resProvider, typeof (Image));
        }

        #endregion
        #region IActionUIDescriptorEx

        /// <summary>
        /// Indicates the action group the current action belongs to.
        /// </summary>
        public IActionGroup ActionGroup
        {
            get
            {
                // The group is resolved by name on first access and then cached. SetActionGroup
                // clears the cache. A null result is retried on the next access.
                if (myActionGroup == null)
                    myActionGroup = ActionsAccess.ActionRegistry.GetGroup(myGroupName);
                return myActionGroup;
            }
        }

        /// <summary>
        /// Provides the action priority for related menu item presenation. The priority is used to sort items and separate
        /// them with "-" signs in menus.
        /// </summary>
        public int Priority
        {
            get { return myPriority; }
        }

        /// <summary>
        /// Provides the shortcut code for the associated action.
        /// </summary>
        public int ShortcutCode
        {
            get { return myShortcutCode; }
        }

        private bool myIsVisible = true;

        /// <summary> 
        /// Indicates whether a given object is checked or not.
        /// </summary>
        public bool Checked
        {
            get { return myChecked; }
        }

        /// <summary>
        /// Indicates whether a given object is visible in the menu or not.
        /// </summary>
        public bool Visible
        {
            get { return myIsVisible; }
        }

        /// <summary>
        /// Creates a clone of this UI descriptor.
        /// </summary>
        /// <returns> an instance of IActionUIDescriptorEx </returns>
        public IActionUIDescriptorEx Clone()
        {
            ActionUIDescriptor ai;
            // Reading ActionGroup resolves the group first, so the clone carries the group object
            // if one is found, or otherwise the name.
            if (ActionGroup == null)
                ai = new ActionUIDescriptor(myGroupName, myPriority, myShortcutCode);
            else
                ai = new ActionUIDescriptor(myActionGroup, myPriority, myShortcutCode);
            // The resource table is shared, not copied, so setting a resource text or image on a
            // clone changes the original too. Checked and visible state are not copied.
            ai.myResources = myResources;
            return ai;
        }

        /// <summary>
        /// Sets the priority of the action
        /// </summary>
        /// <param name="priority"> an action priority</param>
        public void SetPriority(int priority)
        {
            myPriority = priority;
        }

        /// <summary>
        /// Marks the action as checked or not checked.
        /// </summary>
        /// <param name="flag"> true - for marked
        /// </param>
        public void SetChecked(bool flag)
        {
            myChecked = flag;
        }

        /// <summary>
        /// Marks the action as visible or not visible.
        /// </summary>
        /// <param name="flag"> true - for visible
        /// </param>
        public void SetVisibility(bool flag)
        {
            myIsVisible = flag;
        }

        /// <summary>
        /// Change the action group this descriptor belongs to.
        /// </summary>
        /// <param name="group">the name of the new action group</param>
        public void SetActionGroup(string group)
        {
            myGroupName = group;
            myActionGroup = null;
        }

        /// <summary>
        /// Change the shortcut of the action.
        /// </summary>
        /// <param name="code">new action shortcut</param>
        public void SetShortcutCode(int code)
        {
            myShortcutCode = code;
        }

        #endregion IActionUIDescriptorEx

        private class ResourceDescriptor
        {
            private object myKey;
            private IResProvider myResProvider;
            private Type myType;

            internal ResourceDescriptor(object key, IResProvider resProvider, Type type)
            {
                myKey = key;
                myResProvider = resProvider;
                myType = type;
            }

            private object myValue;

            internal object GetResource()
            {
                // The resolved value is cached. A null result is not cached, so the provider is
                // asked again next time.
                if(myValue == null)
                {
                    // A provider is used only for string keys. Any other object, or a missing
                    // provider, is returned as the resource itself.
                    if(myResProvider != null && myKey is String)
                    {
                        if(myType == typeof (String))
                            myValue = myResProvider.GetString((String) myKey);
                        else if(myType == typeof (Image))
                            myValue = myResProvider.GetBitmap((String) myKey);
                    }
                    else
                        myValue = myKey;
                }

                return myValue;
            }
        }

        private ActionSpecialUsage mySpecialUsage;

        /// <summary>
        /// Creates the new instance with the special usages of the action; it has no shortcut.
        /// </summary>
        public ActionUIDescriptor(string group, int priority, ActionSpecialUsage specialUsage)
        : this(group, priority, 0)
        {
            mySpecialUsage = specialUsage;
        }
    }//End public class ActionUIDescriptor
}
