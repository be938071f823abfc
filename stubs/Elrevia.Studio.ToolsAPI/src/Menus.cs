// Stand-in for the host IDE's menus (Elrevia.Studio.ToolsAPI; classes in .StandIn): the main menu with the
// IDE's items the plug-in anchors its own to, and the project manager's context menu notifiers.
// The host program builds its window menus from MainMenuService.Items and calls Update/Execute; the
// IDE's own items (open, import, undo and redo, format source, explore class, model view, options) are wired by the host.
using System;
using System.Collections.Generic;

namespace Elrevia.Studio.ToolsAPI.StandIn
{
    public class MenuItem : IOTAMenuItem
    {
        private readonly string name;
        private string caption;
        private string hint;
        private IntPtr bitmap;
        private string category;
        private int helpContext;
        private bool visible = true;
        private bool enabled = true;
        private MenuItem parent;
        private readonly List<MenuItem> children = new List<MenuItem>();

        public event EventHandler Updated;
        public event EventHandler Executed;

        internal MenuItem(string name, string caption, IntPtr bitmap, string hint)
        {
            this.name = name;
            this.caption = caption;
            this.bitmap = bitmap;
            this.hint = hint;
        }

        public string Name { get { return name; } }
        public string Caption { get { return caption; } }
        public string Hint { get { return hint; } }
        public IntPtr Bitmap { get { return bitmap; } }
        public string Category { get { return category; } set { category = value; } }
        public int HelpContext { get { return helpContext; } set { helpContext = value; } }
        public bool Visible { get { return visible; } set { visible = value; } }
        public bool Enabled { get { return enabled; } set { enabled = value; } }
        public MenuItem Parent { get { return parent; } }
        public IList<MenuItem> Children { get { return children.AsReadOnly(); } }

        /// <summary>The host calls this before it shows the item.</summary>
        public void Update()
        {
            EventHandler handler = Updated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>The host calls this when the item is clicked.</summary>
        public void Execute()
        {
            EventHandler handler = Executed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        internal void Insert(int index, MenuItem child)
        {
            child.parent = this;
            children.Insert(index, child);
        }

        internal int IndexOf(MenuItem child)
        {
            return children.IndexOf(child);
        }

        internal MenuItem Find(string itemName)
        {
            foreach (MenuItem child in children)
            {
                if (child.name == itemName)
                    return child;
                MenuItem found = child.Find(itemName);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>The main menu, holding the IDE's own items the plug-in places its items beside.</summary>
    public class MainMenuService : IOTAMainMenuService
    {
        private readonly MenuItem root = new MenuItem("MainMenu", null, IntPtr.Zero, null);

        public MainMenuService()
        {
            Add("FileMenu", "&File", "FileOpenItem", "&Open...");
            Add("FileMenu", null, "FileSaveItem", "&Save");
            Add("FileMenu", null, "FileSaveAllItem", "Save A&ll");
            Add("FileMenu", null, "FileCloseAllItem", "C&lose All");
            Add("FileMenu", null, "FileImportMDLItem", "Import MDL Model...");
            Add("FileMenu", null, "FileImportMDXItem", "Import MDX Model...");
            Add("EditMenu", "&Edit", "EditUndoItem", "&Undo");
            Add("EditMenu", null, "EditRedoItem", "&Redo");
            Add("EditMenu", null, "EditFormatSourceItem", "&Format Source");
            Add("SearchMenu", "&Search", "SearchGotoAddressItem", "&Go to Address...");
            Add("SearchMenu", null, "SearchExploreClassItem", "E&xplore Class");
            Add("ViewMenu", "&View", "ViewModelViewItem", "&Model View");
            Add("ViewMenu", null, "ViewSynchronizeModelViewItem", "&Synchronize Model View");
            Add("ProjectMenu", "&Project", "ViewPrjSourceItem", "&View Source");
            Add("ProjectMenu", null, "ProjectViewResourcesItem", "&Resources and Images...");
            Add("ProjectMenu", null, "ProjectAddModelingSupportItem", "Add &Modeling Support");
            Add("ProjectMenu", null, "ProjectCompileSeparator", "-");
            Add("RefactorMenu", "&Refactor", "mnuRefactoring", "&Refactorings");
            Add("ToolsMenu", "&Tools", "ToolsGalleryItem", "&Repository");
            Add("ToolsMenu", null, "ToolsOptionsItem", "&Options...");
        }

        private void Add(string menuName, string menuCaption, string itemName, string itemCaption)
        {
            MenuItem menu = root.Find(menuName);
            if (menu == null)
                root.Insert(root.Children.Count, menu = new MenuItem(menuName, menuCaption, IntPtr.Zero, null));
            menu.Insert(menu.Children.Count, new MenuItem(itemName, itemCaption, IntPtr.Zero, null));
        }

        /// <summary>The top-level menus.</summary>
        public IList<MenuItem> Items { get { return root.Children; } }

        public IOTAMenuItem GetMenuItem(string name)
        {
            lock (root)
                return root.Find(name);
        }

        public IOTAMenuItem AddMenuItem(string referenceItemName, OTAMenuItemLocation location, string name, string caption, IntPtr hBitmap)
        {
            return AddMenuItem(referenceItemName, location, name, caption, hBitmap, caption);
        }

        public IOTAMenuItem AddMenuItem(string referenceItemName, OTAMenuItemLocation location, string name, string caption, IntPtr hBitmap, string hint)
        {
            lock (root)
            {
                MenuItem reference = root.Find(referenceItemName);
                if (reference == null)
                    throw new ArgumentException("No menu item named " + referenceItemName, "referenceItemName");
                MenuItem item = new MenuItem(name, caption, hBitmap, hint);
                if (location == OTAMenuItemLocation.otamlChild)
                    reference.Insert(reference.Children.Count, item);
                else
                {
                    int index = reference.Parent.IndexOf(reference);
                    reference.Parent.Insert(location == OTAMenuItemLocation.otamlBefore ? index : index + 1, item);
                }
                return item;
            }
        }
    }

    /// <summary>The project manager's context menu: notifiers add items for the node they can handle.</summary>
    public class ProjectManagerMenuServices : IOTAProjectManagerMenuServices
    {
        private readonly List<IOTAProjectMenuCreatorNotifier> notifiers = new List<IOTAProjectMenuCreatorNotifier>();

        public int AddMenuCreatorNotifier(IOTAProjectMenuCreatorNotifier notifier)
        {
            lock (notifiers)
            {
                notifiers.Add(notifier);
                return notifiers.Count - 1;
            }
        }

        public void RemoveMenuCreatorNotifier(int index)
        {
            lock (notifiers)
                notifiers[index] = null;
        }

        public IOTAMenuItem CreateMenuItem(string name, string caption)
        {
            return new MenuItem(name, caption, IntPtr.Zero, caption);
        }

        /// <summary>The host calls this to build the context menu of a node (e.g. OTAContainerTypes.sProjectContainer).</summary>
        public IList<IOTAMenuItem> GetMenuItems(string ident)
        {
            List<IOTAMenuItem> items = new List<IOTAMenuItem>();
            IOTAProjectMenuCreatorNotifier[] current;
            lock (notifiers)
                current = notifiers.ToArray();
            foreach (IOTAProjectMenuCreatorNotifier notifier in current)
            {
                if (notifier != null && notifier.CanHandle(ident))
                    items.Add(notifier.AddMenu(ident));
            }
            return items;
        }
    }
}
