/*
 * Loads the option items of one XML config file (a TgConfig root holding Option elements) into
 * memory, layers them over an optional parent config, and writes pending edits back into the same
 * file. The constructors read the file, creating a fresh one when it is missing or unparseable,
 * can merge in the same-named base file from the install config directory, and register with the
 * IDE file monitor so outside edits reload everything. Lookups fall back along the parent chain
 * unless an ancestor blocks sub-levels, and an item's level comes from its Levels attribute or
 * else from its category. Save asks the IDE first and sends notifications; SaveWithoutNotification
 * does neither.
 */
namespace Elrevia.Together.Core.Config
{
    using Elrevia.Together.InternalAPI.UI.PropertySheet;
    using Elrevia.Together.OpenAPI3.Config;
    using Elrevia.Together.OpenAPI3.Notify;
    using Elrevia.Together.OpenAPI3.Resources;
    using Elrevia.Together.InternalAPI;
    using Elrevia.Together.InternalAPI.Diagnostics;
    using Elrevia.Together.InternalAPI.IDEInterop;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    internal partial class DesignerConfig : IDesignerConfig, IEnumerable<IDesignerConfigItem>, System.Collections.IEnumerable, IDesignerConfigItemCollection
    {
        /// <summary>
        /// Pending edits keyed by option name. Items made by CreateItem live only here until a save
        /// moves them into m_Items, which is why the indexer looks here after m_Items misses.
        /// </summary>
        private Dictionary<string, DesignerConfigItem> m_ChangedItems = new Dictionary<string, DesignerConfigItem>();
        /// <summary>
        /// Names whose Option nodes the next save removes from the file. Every Add is guarded by a
        /// Contains check, so a name appears at most once.
        /// </summary>
        private List<string> m_DeletedItems = new List<string>();
        /// <summary>
        /// Kept in a field so Advise and Unadvise get the same delegate instance, which lets
        /// Unadvise find the registration made by Advise.
        /// </summary>
        private FileChangedHandler m_FileChangedHandler;
        private string m_FileFullPath;
        /// <summary>
        /// Mirrors the root SubLevelDisabled attribute. When true, any config whose parent chain
        /// reaches this one reads through the parent instead of its own items (see
        /// IsBlockedByParent).
        /// </summary>
        private bool m_IsChildrenBlocked;
        /// <summary>
        /// Items loaded from the file or taken in by a merge, keyed by name. Dictionary.Add throws
        /// on a repeated name, so when a file holds two Option nodes with one name,
        /// LoadConfigOptions keeps the first and traces the second.
        /// </summary>
        private Dictionary<string, DesignerConfigItem> m_Items = new Dictionary<string, DesignerConfigItem>();
        /// <summary>
        /// Set only when IsChildrenBlocked really changes. It makes a save rewrite the
        /// SubLevelDisabled attribute, and makes Save send OPTIONS_MANY_CHANGED instead of
        /// OPTION_CHANGED. Only Save and OnFileChanged clear it.
        /// </summary>
        private bool m_NeedToSendAllOptionsChanged;
        /// <summary>
        /// Level name handed to IsItemAtLevel. Levels lists are matched ignoring case, but the
        /// category fallback there only knows the exact lowercase names "default", "solution",
        /// "project" and "diagram".
        /// </summary>
        private string m_Level;
        /// <summary>
        /// Parent in the level chain; null for a top config. The indexer, AllItems, GetAllItems and
        /// IsBlockedByParent all recurse through it.
        /// </summary>
        private DesignerConfig m_ParentConfig;
        private String[] BaseAssemblies = new String[] {
            "System.Drawing, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", // to load a TgBaseConfig
            "Elrevia.Together.OpenAPI3, Culture=neutral" // to load a TvsConfig
        };

        /// <summary>
        /// Keys of internal string properties set through SetInternalStringProperty. skipProperty
        /// keeps the first three out of merging and out of property removal.
        /// </summary>
        internal const string sConfigFileVersion = "Config.FileVersion";
        internal const string sConfigProfile = "Config.Profile";
        internal const string sConfigSource = "Config.FileSource";
        /// <summary>
        /// Category given to items created by SetInternalStringProperty.
        /// </summary>
        internal const string sInternalCategory = "Internal";

        private const string XmlRootNodeVersionAttributeName = "Version";
        /// <summary>
        /// Written by AddXmlHead into the root Version attribute as an invariant float string, so
        /// 3f becomes "3".
        /// </summary>
        private const float ConfigVersion = 3f;
        private const string XmlRootNodeSubLevelDisabledAttributeName = "SubLevelDisabled";
        private const string XmlRootNodeName = "TgConfig";
        private const string XmlAssemblyNodeName = "Assembly";
        private const string XmlOptionNodeName = "Option";
        /// <summary>
        /// Used by the three-argument CreateItem and by CreateDesignerConfigItem when an Option
        /// node has no Category attribute.
        /// </summary>
        private const string DefaultCategory = "General";
        private const string DefaultSubCategory = "General";
        /// <summary>
        /// Applied when an Option node has no IsBrowsable or IsReadOnly attribute; the matching
        /// presence flag is then false, so CreateXmlNode does not write the default back.
        /// </summary>
        private const bool DefaultIsBrowsable = true;
        private const bool DefaultIsReadOnly = false;
        private const bool DefaultSubLevelDisabled = false;
        private const string XmlAssemblyNodeNameAttributeName = "Name";
        private const string XmlAssemblyNodeVersionAttributeName = "Version";
        private const string XmlAssemblyNodeCultureAttributeName = "Culture";
        private const string XmlAssemblyNodePublicKeyAttributeName = "PublicKeyToken";
        private const string XmlOptionNodeNameAttributeName = "Name";
        private const string XmlOptionNodeCategoryAttributeName = "Category";
        private const string XmlOptionNodeLevelsAttributeName = "Levels";
        private const string XmlOptionNodeSubCategoryAttributeName = "SubCategory";
        private const string XmlOptionNodeTypeAttributeName = "Type";
        private const string XmlOptionNodeIsReadOnlyAttributeName = "IsReadOnly";
        private const string XmlOptionNodeIsBrowsableAttributeName = "IsBrowsable";
        private const string XmlOptionNodeDefaultValueAttributeName = "DefaultValue";
        private const string XmlOptionNodeValueAttributeName = "Value";
        private const string XmlOptionNodeEditorAttributeName = "Editor";

        /// <summary>
        /// Fields are set before LoadConfigOptions because it reads m_FileFullPath and fills
        /// m_Items. The merge then runs against the installed base file; MergeConfig returns at
        /// once for configs with a parent or for .tvsconfig files.
        /// </summary>
        public DesignerConfig(string FileFullPath, DesignerConfig ParentConfig, string Level)
        {
            m_FileChangedHandler = new FileChangedHandler(this.OnFileChanged);
            m_FileFullPath = FileFullPath;
            m_ParentConfig = ParentConfig;
            m_Level = Level;
            LoadConfigOptions();

            // The base file has the same file name in the install config directory. For example a
            // user file ending in "\a.config" is merged with "a.config" in that directory.
            string FileName = Path.GetFileName(FileFullPath);
            string instDir = ConfigHelper.GetInstConfigDir();
            string BaseFullPath = Path.Combine(instDir, FileName);
            MergeConfig(BaseFullPath, "", true, FileFullPath, ParentConfig, Level, false);

            // Registering after the merge means writes made by the merge's save happen before this
            // config watches the file, so they do not trigger OnFileChanged.
            IdeService.Instance.IdeFileChageMonitor.Advise(m_FileFullPath, m_FileChangedHandler);
        }

        /// <summary>
        /// With merge false the config only loads its file: no base merge and no file monitor
        /// registration. MergeConfig builds its temporary base config this way, which also stops
        /// the merge from recursing.
        /// </summary>
        public DesignerConfig(string FileFullPath, DesignerConfig ParentConfig, string Level, bool merge)
        {
            m_FileChangedHandler = new FileChangedHandler(this.OnFileChanged);
            m_FileFullPath = FileFullPath;
            m_ParentConfig = ParentConfig;
            m_Level = Level;
            LoadConfigOptions();

            if (merge)
            {
                string FileName = Path.GetFileName(FileFullPath);
                string instDir = ConfigHelper.GetInstConfigDir();
                string BaseFullPath = Path.Combine(instDir, FileName);
                MergeConfig(BaseFullPath, "", true, FileFullPath, ParentConfig, Level, false);

                IdeService.Instance.IdeFileChageMonitor.Advise(m_FileFullPath, m_FileChangedHandler);
            }
        }

        /// <summary>
        /// Sets a string item, or creates it in the Internal category, and returns true only when
        /// the stored value differed. Lookup goes through the indexer, so a missing key yields null
        /// and any exception from the lookup is swallowed. value must not be null, because
        /// value.Equals is called on it.
        /// </summary>
        internal bool SetInternalStringProperty(string key, string value)
        {
            IDesignerConfigItem HasKey = null;
            String currentValue = null;
            try
            {
                HasKey = Items[key];
                if (HasKey != null)
                {
                    currentValue = HasKey.Value as string;
                }
            }
            catch { }

            // When the current value is missing or not a string, currentValue stays null, Equals
            // is false, and the value is written.
            if (!value.Equals(currentValue))
            {
                if (HasKey != null)
                {
                    HasKey.Value = value;
                }
                else
                {
                    // CreateItem needs Value.GetType() to equal the Type argument; a string value
                    // with typeof(string) meets that.
                    HasKey = CreateItem(key, typeof(string), value, sInternalCategory);
                    // CreateItem already queued the item in m_ChangedItems. Adding it to m_Items
                    // as well makes it visible right away. CreateItem returns null when QueryEdit
                    // fails, and nothing is added then.
                    if (HasKey != null)
                    {
                        m_Items.Add(key, (DesignerConfigItem)HasKey);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses ordinal, case-sensitive equality, so only the exact internal keys are skipped.
        /// </summary>
        internal bool skipProperty(string key)
        {
            // skip merging of items for naming where profile is same
            if ((key.Equals(DesignerConfig.sConfigFileVersion)
               || key.Equals(DesignerConfig.sConfigProfile)
               || key.Equals(DesignerConfig.sConfigSource)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method merges the user config with a base config.
        /// </summary>
        /// <param name="BaseFullPath">The full name of the config file to use as base</param>
        /// <param name="FileFullPath">The full name of the config file to use as user</param>
        /// <param name="ParentConfig"></param>
        /// <param name="Level"></param>
        /// <param name="force"></param>
        /// <returns>
        /// This method returns a flag to know if something else needs to be changed in the caller
        /// </returns>
        internal bool MergeConfig(string BaseFullPath, string Profile, bool verbose, string FileFullPath, DesignerConfig ParentConfig, string Level, bool force)
        {
            // force makes the merge run even when the stored file-version stamp already matches.
            Boolean AlwaysMerge = ConfigHelper.alwaysMerge() ? true : force;
            Boolean RemoveProperties = ConfigHelper.removeProperties();
            // With merging disabled the method returns before touching any item or stamp.
            if (ConfigHelper.disableMerge())
            {
                return true;
            }
            // Child configs and .tvsconfig files are never merged here; only top configs get base
            // options.
            if (null != ParentConfig || FileFullPath.EndsWith(".tvsconfig", StringComparison.CurrentCultureIgnoreCase))
            {
                // for configs other than existing directly under IS config folder
                return true;
            }

            // Becomes false when the profile or the version stamp changes, and that value is what
            // the early returns and the catch block hand back.
            Boolean returnValue = true;
            try
            {
                // Don't merge self-files
                if (FileFullPath.Equals(BaseFullPath, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }

                Boolean changed = false;
                // An empty Profile leaves the stored profile alone. Otherwise, for example stored
                // "A" and Profile "B", the internal property is updated, changed becomes true and
                // returnValue false.
                if (!Profile.Equals(""))
                {
                    changed = SetInternalStringProperty(sConfigProfile, Profile);
                    // No merge is needed
                    returnValue = !changed;
                }

                // Stores the current file version as a stamp. When the stamp was already equal and
                // no forced merge is asked for, merging stops here; a profile change alone is
                // still written to disk first.
                Boolean changedStamp = SetInternalStringProperty(sConfigFileVersion, ConfigHelper.GetFileVersion());
                if (!changedStamp && !AlwaysMerge)
                {
                    // No merge is needed
                    if (changed)
                    {
                        SaveWithoutNotification();
                    }
                    return true;
                }
                // returnValue ends up true only when neither the profile nor the stamp changed.
                if (returnValue)
                {
                    returnValue = !changedStamp;
                }
                FileInfo baseFileInfo = new FileInfo(BaseFullPath);
                // With verbose true a missing base file ends the merge. With verbose false the
                // code goes on, and loading the base config below creates an empty base file
                // (LoadConfigOptions does that for a missing file), so the item count check
                // returns.
                if (!baseFileInfo.Exists)
                {
                    if (verbose)
                    {
                        return returnValue;
                    }
                }

                // The base config's AllItems keeps only items at Level, so base options for other
                // levels are not merged in.
                DesignerConfig BaseConfig = new DesignerConfig(BaseFullPath, ParentConfig, Level, false);
                if (BaseConfig.AllItems.Count == 0)
                {
                    return returnValue;
                }

                // Each base option missing here, or stored here with another type, is replaced by
                // the base item object itself, not a clone. The old name goes into m_DeletedItems
                // so the save below drops the old node before writing the new one. The base item
                // is queued for saving only when no pending change for that name exists.
                foreach (DesignerConfigItem baseItem in BaseConfig.AllItems)
                {
                    string Name = baseItem.Name;
                    if (skipProperty(Name))
                    {
                        continue;
                    }
                    DesignerConfigItem thisItem = (DesignerConfigItem)this[Name];
                    if (thisItem == null || thisItem.Type != baseItem.Type)
                    {
                        // explaination: strange situation where exists possibility
                        // that modify of item fail
                        if (thisItem != null)
                        {
                            m_Items.Remove(Name);
                            if (!m_DeletedItems.Contains(Name))
                            {
                                m_DeletedItems.Add(Name);
                            }
                        }

                        m_Items.Add(Name, baseItem);
                        // the default config file isn't changed, but try to persist the original value
                        if (!m_ChangedItems.ContainsKey(Name))
                        {
                            m_ChangedItems.Add(Name, baseItem);
                        }
                    }
                    else if (thisItem.Category != baseItem.Category)
                    {
                        // If a Category is changed in base configuration it should be changed
                        // in node config also
                        thisItem.Category = baseItem.Category;
                    }
                }
                // Names are gathered first and removed afterwards. Only options visible at this
                // level (AllItems) are checked, and the base indexer yields null for a name the
                // base lacks.
                if (RemoveProperties)
                {
                    // Remove properties that exist in the user config but are missing in the
                    // base config.
                    List<string> itemsToRemove = new List<string>();
                    foreach (DesignerConfigItem thisItem in this.AllItems)
                    {
                        string Name = thisItem.Name;
                        DesignerConfigItem baseItem = (DesignerConfigItem)BaseConfig.Items[Name];
                        if (null == baseItem)
                        {
                            itemsToRemove.Add(Name);
                        }
                    }
                    foreach (string Name in itemsToRemove)
                    {
                        if (skipProperty(Name))
                        {
                            continue;
                        }
                        m_Items.Remove(Name);
                        if (!m_DeletedItems.Contains(Name))
                        {
                            m_DeletedItems.Add(Name);
                        }
                    }
                }
                // Writes merged items, removals and the stamps without QuerySave and without
                // sending notifications.
                SaveWithoutNotification();
                return true;
            }
            catch (System.Exception)
            {
                // Any exception during the merge is swallowed; the caller gets the returnValue
                // computed up to that point.
                return returnValue;
            }
        }

        #region IDesignerConfig interface implementation

        public string FullName
        {
            get { return m_FileFullPath; }
        }

        /// <summary>
        /// Returns the config itself, so Items[name] goes to the indexer below and enumerating
        /// Items goes to GetEnumerator.
        /// </summary>
        public IDesignerConfigItemCollection Items
        {
            get { return this; }
        }

        /// <summary>
        /// Looks in m_Items, then in pending m_ChangedItems, unless an ancestor blocks sub-levels,
        /// then asks the parent, which repeats the same steps up the chain. A parent item valid at
        /// this level is cloned and owned by this config, so edits to it land in this file;
        /// otherwise the parent's own instance comes back. Example: a parent item without Levels
        /// and with Category "Layout", at level "diagram", is cloned; an item with Levels "project"
        /// is returned uncloned.
        /// </summary>
        public IDesignerConfigItem this[string Name]
        {
            get
            {
                DesignerConfigItem ConfigItem = null;
                if (m_ParentConfig == null || !IsBlockedByParent)
                {
                    if (!m_Items.TryGetValue(Name, out ConfigItem))
                    {
                        // The following method invocation will put ConfigItem to null if key isn't exist
                        m_ChangedItems.TryGetValue(Name, out ConfigItem);
                    }
                }
                if ((null == ConfigItem) && (null != m_ParentConfig))
                {
                    DesignerConfigItem ParentConfigItem = (DesignerConfigItem)m_ParentConfig[Name];
                    if (null != ParentConfigItem)
                    {
                        // adds check for "Default" configuration level
                        // for all levels except "Default", we should create a clone
                        if (!IsItemAtLevel(ParentConfigItem, m_Level))
                        {
                            ConfigItem = ParentConfigItem;
                        }
                        else
                        {
                            ConfigItem = ParentConfigItem.Clone();
                            ConfigItem.OwnerConfig = this;
                        }
                    }
                }
                return ConfigItem;
            }
        }

        /// <summary>
        /// Renames only when the target does not exist. The file moves first and the monitor is
        /// moved to the new path afterwards; if Move throws, the exception is shown in a debug box,
        /// path and monitor stay unchanged and false is returned.
        /// </summary>
        public bool Rename(string NewConfigFileName)
        {
            bool Renamed = false;
            try
            {
                if (!System.IO.File.Exists(NewConfigFileName))
                {
                    System.IO.File.Move(m_FileFullPath, NewConfigFileName);
                    IdeService.Instance.IdeFileChageMonitor.Unadvise(m_FileFullPath, m_FileChangedHandler);
                    m_FileFullPath = NewConfigFileName;
                    IdeService.Instance.IdeFileChageMonitor.Advise(m_FileFullPath, m_FileChangedHandler);
                    Renamed = true;
                }
            }
            catch (Exception Ex)
            {
                ConfigHelper.debugMessageBox("Exception: " + Ex, "DesignerConfig");
            }
            return Renamed;
        }

        /// <summary>
        /// Does nothing when no edits, deletions or block change are pending. When QuerySave
        /// refuses, all pending state stays for a later call. The current file is reloaded and
        /// patched instead of rebuilt, so Option nodes this object did not change keep their
        /// attributes.
        /// </summary>
        public void Save()
        {
            if (m_ChangedItems.Count > 0 || m_NeedToSendAllOptionsChanged || m_DeletedItems.Count > 0)
            {
                if (QuerySave())
                {
                    XmlDocument XmlDocument = new XmlDocument();
                    XmlDocument.Load(m_FileFullPath);
                    XmlNode ConfigNode = XmlDocument.GetElementsByTagName(XmlRootNodeName)[0];
                    // Writes the current block state into SubLevelDisabled; a file lacking that
                    // attribute gets it created after the error trace.
                    if (m_NeedToSendAllOptionsChanged)
                    {
                        XmlAttribute IsChildrenBlockAttribute =
                        (XmlAttribute)ConfigNode.Attributes.GetNamedItem(XmlRootNodeSubLevelDisabledAttributeName);
                        if (null == IsChildrenBlockAttribute)
                        {
                            GlobalLog.Instance.Trace(Log.Level.MediumSeverityError,
                                "Logic error", "Config", this, XmlRootNodeSubLevelDisabledAttributeName + " attribute isn't present");
                            IsChildrenBlockAttribute = XmlDocument.CreateAttribute(XmlRootNodeSubLevelDisabledAttributeName);
                            ConfigNode.Attributes.Append(IsChildrenBlockAttribute);
                        }
                        TypeConverter BooleanTypeConverter = TypeResolver.GetTypeConverter(typeof(Boolean));
                        IsChildrenBlockAttribute.Value = BooleanTypeConverter.ConvertToInvariantString(m_IsChildrenBlocked);
                    }
                    StringCollection ChangedItemNames = new StringCollection();
                    // Deletions run before the updates, so a name that is deleted and created
                    // again is written as a fresh node.
                    foreach (String DeletedItem in m_DeletedItems)
                    {
                        // Finds an Option element by its Name attribute anywhere in the document;
                        // for a name Grid.Size the path is //Option[@Name="Grid.Size"].
                        string XPath = string.Format("//{0}[@{1}=\"{2}\"]", XmlOptionNodeName, XmlOptionNodeNameAttributeName, DeletedItem);
                        XmlNode Node = XmlDocument.SelectSingleNode(XPath);
                        if (Node != null)
                        {
                            ConfigNode.RemoveChild(Node);
                        }
                    }
                    m_DeletedItems.Clear();
                    if (m_ChangedItems.Count > 0)
                    {
                        // Pending items not yet in m_Items are added there, so they stay visible
                        // through the indexer once m_ChangedItems is cleared.
                        foreach (DesignerConfigItem ChangedItem in m_ChangedItems.Values)
                        {
                            if (!m_Items.ContainsKey(ChangedItem.Name))
                            {
                                m_Items.Add(ChangedItem.Name, ChangedItem);
                            }
                            SaveItem(XmlDocument, ChangedItem);
                            ChangedItemNames.Add(ChangedItem.Name);
                        }
                        m_ChangedItems.Clear();
                    }
                    // The monitor is turned off around the write so this object's own save does
                    // not trigger OnFileChanged, which would clear and reload every item.
                    IdeService.Instance.IdeFileChageMonitor.Unadvise(m_FileFullPath, m_FileChangedHandler);
                    XmlDocument.Save(m_FileFullPath);
                    IdeService.Instance.IdeFileChageMonitor.Advise(m_FileFullPath, m_FileChangedHandler);
                    // A block change sends the broad OPTIONS_MANY_CHANGED and takes precedence.
                    // Otherwise OPTION_CHANGED carries the saved names; a save with deletions only
                    // sends no notification.
                    if (m_NeedToSendAllOptionsChanged)
                    {
                        m_NeedToSendAllOptionsChanged = false;
                        NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.CONFIGS,
                            CONFIG_EVENTS.OPTIONS_MANY_CHANGED,
                            null));
                    }
                    else
                    {
                        if (0 < ChangedItemNames.Count)
                        {
                            NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.CONFIGS,
                                CONFIG_EVENTS.OPTION_CHANGED,
                                new ConfigEventInfo(ChangedItemNames)));
                        }
                    }
                }
            }
        }

        // same as save without sending event notifications
        // this is to avoid dirty state in managed features
        internal void SaveWithoutNotification()
        {
            // Runs the same patch steps as Save but asks no QuerySave, sends nothing, and leaves
            // m_NeedToSendAllOptionsChanged set, so a later Save still rewrites the attribute and
            // sends OPTIONS_MANY_CHANGED. The monitor registration is not touched around the
            // write.
            if (m_ChangedItems.Count > 0 || m_NeedToSendAllOptionsChanged || m_DeletedItems.Count > 0)
            {
                {
                    XmlDocument XmlDocument = new XmlDocument();
                    XmlDocument.Load(m_FileFullPath);
                    XmlNode ConfigNode = XmlDocument.GetElementsByTagName(XmlRootNodeName)[0];
                    if (m_NeedToSendAllOptionsChanged)
                    {
                        XmlAttribute IsChildrenBlockAttribute =
                        (XmlAttribute)ConfigNode.Attributes.GetNamedItem(XmlRootNodeSubLevelDisabledAttributeName);
                        if (null == IsChildrenBlockAttribute)
                        {
                            GlobalLog.Instance.Trace(Log.Level.MediumSeverityError,
                                "Logic error", "Config", this, XmlRootNodeSubLevelDisabledAttributeName + " attribute isn't present");
                            IsChildrenBlockAttribute = XmlDocument.CreateAttribute(XmlRootNodeSubLevelDisabledAttributeName);
                            ConfigNode.Attributes.Append(IsChildrenBlockAttribute);
                        }
                        TypeConverter BooleanTypeConverter = TypeResolver.GetTypeConverter(typeof(Boolean));
                        IsChildrenBlockAttribute.Value = BooleanTypeConverter.ConvertToInvariantString(m_IsChildrenBlocked);
                    }

                    // Deletions are applied before changed items are written, so a name in both
                    // lists leaves one fresh node.
                    foreach (String DeletedItem in m_DeletedItems)
                    {
                        string XPath = string.Format("//{0}[@{1}=\"{2}\"]", XmlOptionNodeName, XmlOptionNodeNameAttributeName, DeletedItem);
                        XmlNode Node = XmlDocument.SelectSingleNode(XPath);
                        if (Node != null)
                        {
                            ConfigNode.RemoveChild(Node);
                        }
                    }
                    m_DeletedItems.Clear();

                    // Moves pending items into m_Items before m_ChangedItems is cleared, just as
                    // Save does.
                    foreach (DesignerConfigItem ChangedItem in m_ChangedItems.Values)
                    {
                        if (!m_Items.ContainsKey(ChangedItem.Name))
                        {
                            m_Items.Add(ChangedItem.Name, ChangedItem);
                        }
                        SaveItemWithLevel(XmlDocument, ChangedItem);
                    }
                    m_ChangedItems.Clear();
                    XmlDocument.Save(m_FileFullPath);
                }
            }
        }

        /// <summary>
        /// Creates the item in the General category.
        /// </summary>
        public IDesignerConfigItem CreateItem(string Name, Type Type, object Value)
        {
            return CreateItem(Name, Type, Value, DefaultCategory);
        }

        /// <summary>
        /// Returns null when an argument is null, when Value's runtime type is not exactly Type (a
        /// string value with typeof(object) fails), or when QueryEdit refuses. A new item is only
        /// queued in m_ChangedItems; m_ChangedItems.Add throws if that name is already pending. It
        /// reaches the file and m_Items on the next save.
        /// </summary>
        public IDesignerConfigItem CreateItem(string Name, Type Type, object Value, string Category)
        {
            DesignerConfigItem NewItem = null;
            if ((null == Name) || (null == Type) || (null == Value) || (Value.GetType() != Type))
            {
                DebugMonitor.Trace(this, DebugMonitor.TraceCategory.RunTime, "CreateItem", "Invalid parameters");
            }
            else
            {
                if (QueryEdit())
                {
                    NewItem = new DesignerConfigItem(Name, Type, Value, this);
                    NewItem.IsCategoryPresent = true;
                    NewItem.Category = Category;
                    // A Virtual config item should be non-browsable. The user should not have access to create a config item
                    // out of the designer config items. Virtual config item is a new category "hack". As a category should be
                    // browsable, just to make sure that this feature won't abused, all user inputs will be ignored and set automatically
                    // to false
                    NewItem.IsBrowsable = false;
                    NewItem.IsBrowsablePresent = true;

                    // Marks the new item to be written on the next save.
                    NewItem.NeedToSave = true;
                    m_ChangedItems.Add(NewItem.Name, NewItem);
                }
            }
            return NewItem;
        }

        /// <summary>
        /// Removes the item from memory now and from the file on the next save. Once gone from
        /// m_Items and m_ChangedItems, the indexer falls back to the parent, so a parent item of
        /// the same name becomes visible again.
        /// </summary>
        public void DeleteItem(string Name)
        {
            // Add the item for the next call to Save
            if (!m_DeletedItems.Contains(Name))
            {
                m_DeletedItems.Add(Name);
            }
            m_Items.Remove(Name);
            m_ChangedItems.Remove(Name);
        }

        #endregion

        #region IEnumerable<IDesignerConfigItem> interface implementation

        /// <summary>
        /// When an ancestor blocks sub-levels, this config's own items are skipped and the parent's
        /// items for this level are listed, honouring blocks further up. ConvertAll only up-casts
        /// the list to the interface type.
        /// </summary>
        public IEnumerator<IDesignerConfigItem> GetEnumerator()
        {
            List<DesignerConfigItem> AllItems = new List<DesignerConfigItem>();
            if (m_ParentConfig != null && IsBlockedByParent)
            {
                AllItems = m_ParentConfig.GetAllItems(m_Level, true);
            }
            else
            {
                AllItems = this.AllItems;
            }
            return AllItems.ConvertAll<IDesignerConfigItem>(delegate(DesignerConfigItem Item)
            {
                return Item;
            }).GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator gives the same items as the generic one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only a real change marks the block state for saving; setting the same value again does
        /// nothing.
        /// </summary>
        public bool IsChildrenBlocked
        {
            get
            {
                return m_IsChildrenBlocked;
            }
            set
            {
                if (m_IsChildrenBlocked != value)
                {
                    m_IsChildrenBlocked = value;
                    m_NeedToSendAllOptionsChanged = true;
                }
            }
        }

        /// <summary>
        /// True when any ancestor blocks children. Example: A blocks, B is A's child, C is B's
        /// child; C is blocked even though B itself does not block.
        /// </summary>
        public bool IsBlockedByParent
        {
            get
            {
                return null != m_ParentConfig && (m_ParentConfig.IsChildrenBlocked || m_ParentConfig.IsBlockedByParent);
            }
        }

        /// <summary>
        /// Unregisters the file monitor set up by the constructor, Rename or Save.
        /// </summary>
        public void Close()
        {
            IdeService.Instance.IdeFileChageMonitor.Unadvise(m_FileFullPath, m_FileChangedHandler);
        }

        /// <summary>
        /// Calls InternalReset on each pending item and forgets them. Pending deletions and a
        /// pending block change stay queued for the next save.
        /// </summary>
        public void ResetChanges()
        {
            foreach (DesignerConfigItem Item in m_ChangedItems.Values)
            {
                Item.InternalReset();
            }

            m_ChangedItems.Clear();
        }

        /// <summary>
        /// Asks the IDE whether the file may be edited; only a NoError result counts as permission,
        /// and the returned flags are not used.
        /// </summary>
        private bool QueryEdit()
        {
            // no dialog boxes are shown when user cancels edit
            QueryEditResultFlags flags = QueryEditResultFlags.QER_NoFileModified;
            return (QueryEditResult.NoError == IdeService.Instance.QEQS_QueryEditFile(m_FileFullPath, QueryEditFlags.None, true, out flags));
        }

        /// <summary>
        /// Asks the IDE whether the file may be saved; only NoError allows Save to write.
        /// </summary>
        private bool QuerySave()
        {
            // no dialog boxes are shown when user cancels edit
            return (QuerySaveResult.NoError == IdeService.Instance.QEQS_QuerySaveFile(m_FileFullPath, true));
        }

        /// <summary>
        /// Queues the item for the next save once edit permission is granted; an item already
        /// queued is not added twice. Returns false when permission is refused, leaving the item
        /// unqueued.
        /// </summary>
        public bool OnSetItemValue(DesignerConfigItem Item, object Value)
        {
            if (QueryEdit())
            {
                if (!m_ChangedItems.ContainsKey(Item.Name))
                {
                    m_ChangedItems.Add(Item.Name, Item);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a new list on each call: own items valid at m_Level, then parent items valid at
        /// that level, each cloned and owned by this config. An own item for another level is left
        /// out, so a parent item with the same name can take its place. Blocking is ignored on both
        /// steps.
        /// </summary>
        public List<DesignerConfigItem> AllItems
        {
            get
            {
                Dictionary<string, DesignerConfigItem> TmpItems = new Dictionary<string, DesignerConfigItem>();
                foreach (DesignerConfigItem Item in m_Items.Values)
                {
                    // adds check for Item defaults
                    // if item is set at a level other than defaults, it will never be
                    // valid at the current level
                    if (IsItemAtLevel(Item, m_Level))
                    {
                        TmpItems.Add(Item.Name, Item);
                    }
                }
                if (m_ParentConfig != null)
                {
                    List<DesignerConfigItem> ParentItems = m_ParentConfig.GetAllItems(m_Level, false);
                    foreach (DesignerConfigItem ParentItem in ParentItems)
                    {
                        if (!TmpItems.ContainsKey(ParentItem.Name))
                        {
                            DesignerConfigItem ChildItem = ParentItem.Clone();
                            ChildItem.OwnerConfig = this;
                            TmpItems.Add(ChildItem.Name, ChildItem);
                        }
                    }
                }

                return new List<DesignerConfigItem>(TmpItems.Values);
            }
        }

        /// <summary>
        /// Recursive listing used by child configs. With UseBlockInformation and a blocking
        /// ancestor, the parent's listing is returned whole. Otherwise own items valid at Level
        /// come first, then parent items whose names are not in m_Items at all; unlike AllItems, an
        /// own item for another level still hides the parent's one. Parent items are returned
        /// uncloned.
        /// </summary>
        protected List<DesignerConfigItem> GetAllItems(string Level, bool UseBlockInformation)
        {
            List<DesignerConfigItem> TmpItems = new List<DesignerConfigItem>();
            if (UseBlockInformation && m_ParentConfig != null && IsBlockedByParent)
            {
                TmpItems = m_ParentConfig.GetAllItems(Level, UseBlockInformation);
            }
            else
            {
                foreach (DesignerConfigItem Item in m_Items.Values)
                {
                    if (IsItemAtLevel(Item, Level))
                    {
                        TmpItems.Add(Item);
                    }
                }
                List<DesignerConfigItem> ParentItems = null;
                if (m_ParentConfig != null)
                {
                    ParentItems = m_ParentConfig.GetAllItems(Level, UseBlockInformation);
                }
                if (ParentItems != null)
                {
                    foreach (DesignerConfigItem ParentItem in ParentItems)
                    {
                        if (!m_Items.ContainsKey(ParentItem.Name))
                        {
                            if (IsItemAtLevel(ParentItem, Level))
                            {
                                TmpItems.Add(ParentItem);
                            }
                        }
                    }
                }
            }

            return TmpItems;
        }

        /// <summary>
        /// A missing file is created with just the XML head, leaving no items. For an existing
        /// file, the block flag is read, then assembly descriptors are loaded, then every Option
        /// element anywhere in the document is parsed; a node that fails to parse is traced and
        /// skipped. An XmlException, such as an empty file, replaces the file with a fresh head.
        /// Other exceptions outside the per-node try reach the caller.
        /// </summary>
        private void LoadConfigOptions()
        {
            try
            {
                XmlDocument XmlDocument = new XmlDocument();
                if (!System.IO.File.Exists(m_FileFullPath))
                {
                    AddXmlHead(XmlDocument);
                    XmlDocument.Save(m_FileFullPath);
                }
                else
                {
                    XmlDocument.Load(m_FileFullPath);
                    XmlNode ConfigNode = XmlDocument.GetElementsByTagName(XmlRootNodeName)[0];
                    // Without SubLevelDisabled the config is treated as not blocking children.
                    XmlNode IsChildrenBlockAttribute = ConfigNode.Attributes.GetNamedItem(XmlRootNodeSubLevelDisabledAttributeName);
                    if (null == IsChildrenBlockAttribute)
                    {
                        m_IsChildrenBlocked = false;
                        DebugMonitor.Trace(this, DebugMonitor.TraceCategory.RunTime, "LoadConfigOptions",
                            XmlRootNodeSubLevelDisabledAttributeName + " attribute isn't present");
                    }
                    else
                    {
                        TypeConverter BooleanTypeConverter = TypeResolver.GetTypeConverter(typeof(Boolean));
                        m_IsChildrenBlocked = (Boolean)BooleanTypeConverter.ConvertFromInvariantString(IsChildrenBlockAttribute.Value);
                    }

                    LoadAssemblyDescriptors(XmlDocument);

                    XmlNodeList Nodes = XmlDocument.GetElementsByTagName(XmlOptionNodeName);
                    foreach (XmlNode Node in Nodes)
                    {
                        try
                        {
                            DesignerConfigItem ConfigItem = CreateDesignerConfigItem(Node);
                            m_Items.Add(ConfigItem.Name, ConfigItem);
                        }
                        catch (Exception Ex)
                        {
                            DebugMonitor.TraceException(this, Ex);
                        }
                    }
                }
            }
            catch (XmlException)
            {
                //most probably en empty xml file
                if (System.IO.File.Exists(m_FileFullPath))
                {
                    System.IO.File.Delete(m_FileFullPath);
                }
                XmlDocument XmlDocument = new XmlDocument();
                AddXmlHead(XmlDocument);
                XmlDocument.Save(m_FileFullPath);
            }
        }

        /// <summary>
        /// Builds one item from an Option node. Name, Type and Value are required: a missing one or
        /// an unresolvable type throws, and LoadConfigOptions catches and skips the node. The value
        /// is parsed with the invariant culture. Presence flags record which optional attributes
        /// existed, so CreateXmlNode writes back only those.
        /// </summary>
        private DesignerConfigItem CreateDesignerConfigItem(XmlNode Node)
        {
            XmlAttributeCollection Attributes = Node.Attributes;
            string Name = Attributes.GetNamedItem("Name").Value;
            string TypeName = Attributes.GetNamedItem(XmlOptionNodeTypeAttributeName).Value;
            Type Type = TypeResolver.GetType(TypeName);
            if (null == Type)
            {
                throw new ApplicationException("Can't get type from type name=" + TypeName);
            }
            TypeConverter Converter = TypeResolver.GetTypeConverter(Type);
            if (!Converter.CanConvertFrom(typeof(string)))
            {
                throw new ApplicationException(Converter.ToString() + "cant' convert from string");
            }
            XmlNode Attribute = null;
            Attribute = Attributes.GetNamedItem(XmlOptionNodeValueAttributeName);
            if (null == Attribute)
            {
                throw new ApplicationException("There isn't \"value\" attribute for option"
                    + Name);
            }

            Object Value = Converter.ConvertFromInvariantString(Attribute.Value);
            DesignerConfigItem ConfigItem = new DesignerConfigItem(Name, Type, Value, this);
            // Booleans and enum types get localized converters; an enum type is recognised by
            // System.Enum being its direct base type.
            if (typeof(bool) == Type)
            {
                ConfigItem.Converter = new LocalizedBoolTypeConverter();
            }
            else if (typeof(System.Enum) == Type.BaseType)
            {
                ConfigItem.Converter = new LocalizedEnumTypeConverter(Type);
            }
            // Display name and description come from resources keyed by the option name and by the
            // name plus ".Description".
            ConfigItem.DisplayName = ResourcesAccess.ResManager.CallerResourceProvider().GetString(Name);
            ConfigItem.Description = ResourcesAccess.ResManager.CallerResourceProvider().GetString(Name + ".Description");
            Attribute = Attributes.GetNamedItem(XmlOptionNodeCategoryAttributeName);
            ConfigItem.Category = (null == Attribute) ? DefaultCategory : Attribute.Value;
            ConfigItem.IsCategoryPresent = !(null == Attribute);
            Attribute = Attributes.GetNamedItem(XmlOptionNodeLevelsAttributeName);
            if (null != Attribute)
            {
                // Levels is a comma list, trimmed entry by entry: "project, diagram" becomes
                // "project" and "diagram".
                string[] Levels = Attribute.Value.Split(',');
                string[] TrimmedLevels = new String[Levels.Length];
                for (int i = 0; i < Levels.Length; i++)
                {
                    TrimmedLevels[i] = Levels[i].Trim();
                }
                ConfigItem.Levels = TrimmedLevels;
            }
            Attribute = Attributes.GetNamedItem(XmlOptionNodeSubCategoryAttributeName);
            // The invariant subcategory is kept for saving, while SubCategory holds the resource
            // string looked up with it.
            ConfigItem.SubCategoryInvariant = (null == Attribute) ? DefaultSubCategory : Attribute.Value;
            ConfigItem.IsSubCategoryPresent = !(null == Attribute);
            ConfigItem.SubCategory = ResourcesAccess.ResManager.CallerResourceProvider().GetString(ConfigItem.SubCategoryInvariant);

            Attribute = Attributes.GetNamedItem(XmlOptionNodeIsBrowsableAttributeName);
            // bool.Parse takes "true" or "false" in any case; other text such as "1" throws and
            // the node is skipped.
            ConfigItem.IsBrowsable = (null == Attribute) ? DefaultIsBrowsable : bool.Parse(Attribute.Value);
            ConfigItem.IsBrowsablePresent = !(null == Attribute);
            Attribute = Attributes.GetNamedItem(XmlOptionNodeIsReadOnlyAttributeName);
            ConfigItem.IsReadOnly = (null == Attribute) ? DefaultIsReadOnly : bool.Parse(Attribute.Value);
            ConfigItem.IsReadOnlyPresent = !(null == Attribute);
            Attribute = Attributes.GetNamedItem(XmlOptionNodeDefaultValueAttributeName);
            ConfigItem.DefaultValue = (null == Attribute) ? null : Converter.ConvertFromInvariantString(Attribute.Value);
            ConfigItem.IsDefaultValuePresent = !(null == Attribute);
            Attribute = Attributes.GetNamedItem(XmlOptionNodeEditorAttributeName);
            // The Editor attribute names a class; a name that resolves to no type, or to a type
            // that is not a UITypeEditor, leaves Editor null.
            ConfigItem.Editor = (null == Attribute) ? null : InstantiateEditor(Attribute.Value);
            ConfigItem.IsEditorClassPresent = !(null == Attribute);
            return ConfigItem;
        }

        private UITypeEditor InstantiateEditor(string editorClassName)
        {
            UITypeEditor Editor = null;
            System.Type EditorType = TypeResolver.GetType(editorClassName);
            if (EditorType != null)
            {
                // Creates the editor by name from the assembly of the resolved type, through its
                // parameterless constructor.
                Editor = EditorType.Assembly.CreateInstance(editorClassName) as UITypeEditor;
            }
            return Editor;
        }

        /// <summary>
        /// Writes Name, Type (Type.ToString gives the full name, such as "System.Boolean") and
        /// Value, then each optional attribute whose presence flag is set. Values are written with
        /// invariant converters, so CreateDesignerConfigItem can read them back.
        /// </summary>
        private XmlNode CreateXmlNode(XmlDocument XmlDocument, DesignerConfigItem item)
        {
            //---- creation of new Element
            XmlNode Node = XmlDocument.CreateElement(XmlOptionNodeName);

            XmlAttribute Attribute = null;
            Attribute = XmlDocument.CreateAttribute(XmlOptionNodeNameAttributeName);
            Attribute.Value = item.Name;
            Node.Attributes.Append(Attribute);

            Attribute = XmlDocument.CreateAttribute(XmlOptionNodeTypeAttributeName);
            Attribute.Value = item.Type.ToString();
            Node.Attributes.Append(Attribute);

            TypeConverter Converter = TypeResolver.GetTypeConverter(item.Type);

            Attribute = XmlDocument.CreateAttribute(XmlOptionNodeValueAttributeName);
            Attribute.Value = Converter.ConvertToInvariantString(item.Value);
            Node.Attributes.Append(Attribute);

            if (item.IsDefaultValuePresent)
            {
                Attribute = XmlDocument.CreateAttribute(XmlOptionNodeDefaultValueAttributeName);
                Attribute.Value = Converter.ConvertToInvariantString(item.DefaultValue);
                Node.Attributes.Append(Attribute);
            }

            if (item.IsCategoryPresent)
            {
                Attribute = XmlDocument.CreateAttribute(XmlOptionNodeCategoryAttributeName);
                Attribute.Value = item.Category;
                Node.Attributes.Append(Attribute);
            }
            if (item.IsSubCategoryPresent)
            {
                Attribute = XmlDocument.CreateAttribute(XmlOptionNodeSubCategoryAttributeName);
                Attribute.Value = item.SubCategoryInvariant;
                Node.Attributes.Append(Attribute);
            }

            TypeConverter BooleanConverter = TypeResolver.GetTypeConverter(typeof(Boolean));
            if (item.IsBrowsablePresent)
            {
                Attribute = XmlDocument.CreateAttribute(XmlOptionNodeIsBrowsableAttributeName);
                Attribute.Value = BooleanConverter.ConvertToInvariantString(item.IsBrowsable);
                Node.Attributes.Append(Attribute);
            }
            if (item.IsReadOnlyPresent)
            {
                Attribute = XmlDocument.CreateAttribute(XmlOptionNodeIsReadOnlyAttributeName);
                Attribute.Value = BooleanConverter.ConvertToInvariantString(item.IsReadOnly);
                Node.Attributes.Append(Attribute);
            }

            //adding Levels, editor attributes
            if (null != item.Levels)
            {
                Attribute = XmlDocument.CreateAttribute(XmlOptionNodeLevelsAttributeName);
                // Joins levels with commas and no spaces: "project" then "diagram" builds "" to
                // "project" to "project,diagram".
                string levelValues = "";
                foreach (string levelString in item.Levels)
                {
                    levelValues += levelValues != "" ? "," + levelString : levelString;
                }
                Attribute.Value = levelValues;
                Node.Attributes.Append(Attribute);
            }

            if (item.IsEditorClassPresent)
            {
                Attribute = XmlDocument.CreateAttribute(XmlOptionNodeEditorAttributeName);
                // Writes the editor instance's runtime type full name, which InstantiateEditor
                // resolves again on the next load.
                Attribute.Value = item.Editor.GetType().FullName;
                Node.Attributes.Append(Attribute);
            }
            return Node;
        }

        /// <summary>
        /// Produces an empty config: XML declaration, TgConfig root with Version "3" and
        /// SubLevelDisabled "False", and no Option elements.
        /// </summary>
        private void AddXmlHead(XmlDocument XmlDocument)
        {
            XmlDocument.AppendChild(XmlDocument.CreateXmlDeclaration("1.0", null, null));
            XmlNode Node = XmlDocument.AppendChild(XmlDocument.CreateElement(XmlRootNodeName));

            // creation of version attribute
            XmlAttribute Attribute = XmlDocument.CreateAttribute(XmlRootNodeVersionAttributeName);
            TypeConverter Converter = TypeResolver.GetTypeConverter(typeof(float));
            Attribute.Value = Converter.ConvertToInvariantString(ConfigVersion);
            Node.Attributes.Append(Attribute);

            // children levels blocked attribute
            XmlAttribute IsChildrenBlocked = XmlDocument.CreateAttribute(XmlRootNodeSubLevelDisabledAttributeName);
            TypeConverter BooleanTypeConverter = TypeResolver.GetTypeConverter(typeof(Boolean));
            IsChildrenBlocked.Value = BooleanTypeConverter.ConvertToInvariantString(false);
            Node.Attributes.Append(IsChildrenBlocked);
        }

        /// <summary>
        /// Item.Save runs before the node is written. An existing node gets only its Value
        /// attribute rewritten, keeping its other attributes as they are in the file; a missing
        /// node is appended under the root with every attribute the item marks present.
        /// </summary>
        private void SaveItem(XmlDocument XmlDocument, DesignerConfigItem Item)
        {
            Item.Save();
            string XPath = string.Format("//{0}[@{1}=\"{2}\"]", XmlOptionNodeName, XmlOptionNodeNameAttributeName, Item.Name);
            XmlNode ConfigNode = XmlDocument.GetElementsByTagName(XmlRootNodeName)[0];
            XmlNode ItemNode = XmlDocument.SelectSingleNode(XPath);

            if (null == ItemNode)
            {
                ConfigNode.AppendChild(CreateXmlNode(XmlDocument, Item));
            }
            else
            {
                TypeConverter Converter = TypeResolver.GetTypeConverter(Item.Type);
                XmlAttribute ValueAttribute =
                (XmlAttribute)ItemNode.Attributes.GetNamedItem(XmlOptionNodeValueAttributeName);
                ValueAttribute.Value = Converter.ConvertToInvariantString(Item.Value);
            }
        }

        /// <summary>
        /// In this code the steps match SaveItem exactly: update the Value of an existing node or
        /// append a full new node.
        /// </summary>
        private void SaveItemWithLevel(XmlDocument XmlDocument, DesignerConfigItem Item)
        {
            Item.Save();
            string XPath = string.Format("//{0}[@{1}=\"{2}\"]", XmlOptionNodeName, XmlOptionNodeNameAttributeName, Item.Name);
            XmlNode ConfigNode = XmlDocument.GetElementsByTagName(XmlRootNodeName)[0];
            XmlNode ItemNode = XmlDocument.SelectSingleNode(XPath);

            if (null == ItemNode)
            {
                ConfigNode.AppendChild(CreateXmlNode(XmlDocument, Item));
            }
            else
            {
                TypeConverter Converter = TypeResolver.GetTypeConverter(Item.Type);
                XmlAttribute ValueAttribute =
                (XmlAttribute)ItemNode.Attributes.GetNamedItem(XmlOptionNodeValueAttributeName);
                ValueAttribute.Value = Converter.ConvertToInvariantString(Item.Value);
            }
        }

        /// <summary>
        /// An outside change to the file drops every pending edit, deletion and block change,
        /// reloads items and block state from disk without merging, and announces
        /// OPTIONS_MANY_CHANGED.
        /// </summary>
        private void OnFileChanged(string FullFileName)
        {
            m_NeedToSendAllOptionsChanged = false;
            m_ChangedItems.Clear();
            m_Items.Clear();
            m_DeletedItems.Clear();
            LoadConfigOptions();

            NotificationEventArgs e = new NotificationEventArgs(EVENT_CATEGORY.CONFIGS, CONFIG_EVENTS.OPTIONS_MANY_CHANGED, null);
            NotificationDispatcher.Instance.SendNotification(e);
        }

        /// <summary>
        /// An explicit Levels list wins, compared ignoring case; an empty list matches no level.
        /// Without Levels the category decides, ignoring case, by falling through: "default" and
        /// "solution" accept Model View and Requirements plus everything "project" accepts,
        /// "project" accepts its four categories plus the five of "diagram". Example: Category
        /// "Print" at "solution" falls through to the diagram case and matches. A level outside the
        /// four exact lowercase names, such as "Project", gives false.
        /// </summary>
        private static bool IsItemAtLevel(DesignerConfigItem Item, string Level)
        {
            bool isItemAtLevel = false;

            if (null != Item.Levels)
            {
                isItemAtLevel = Array.Exists(Item.Levels,
                delegate(string level)
                {
                    return ((string.Compare(level, Level, true) == 0)) ? true : false;
                });
            }
            else
            {
                switch (Level)
                {
                    case "default": // responsible for default must handle everything
                    case "solution":
                        if (string.Compare(Item.Category, "Model View", true) == 0 ||
                            string.Compare(Item.Category, "Requirements", true) == 0)
                        {
                            isItemAtLevel = true;
                            break;
                        }
                        goto case "project";
                    case "project":
                        if (string.Compare(Item.Category, "General", true) == 0 ||
                            string.Compare(Item.Category, "Generate Documentation", true) == 0 ||
                            string.Compare(Item.Category, "Sequence Diagram Roundtrip", true) == 0 ||
                            string.Compare(Item.Category, "Source Code", true) == 0)
                        {
                            isItemAtLevel = true;
                            break;
                        }
                        goto case "diagram";
                    case "diagram":
                        if (string.Compare(Item.Category, "Diagram", true) == 0 ||
                            string.Compare(Item.Category, "Layout", true) == 0 ||
                            string.Compare(Item.Category, "Print", true) == 0 ||
                            string.Compare(Item.Category, "UML Specific", true) == 0 ||
                            string.Compare(Item.Category, "View Management", true) == 0)
                        {
                            isItemAtLevel = true;
                        }
                        break;
                }
            }
            return isItemAtLevel;
        }
        #endregion
    }
}
