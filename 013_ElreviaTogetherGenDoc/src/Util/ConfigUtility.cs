using System;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.GenDoc.Util
{
    /// <summary>
    /// Documentation options, read from the designer config of the project holding the root, or
    /// from the default config. Setters write through to the config item when it exists.
    /// </summary>
    public class ConfigUtility
    {
        private const string GENDOC_OUTPUT_FOLDER = "Gendoc.OutputFolder";
        private const string GENDOC_INCLUDE_NAVTREE = "Gendoc.IncludeNavTree";
        private const string GENDOC_INCLUDE_IMAGES = "Gendoc.IncludeImages";
        private const string GENDOC_LAUNCH_BROWSER = "Gendoc.LaunchBrowser";

        private IDesignerConfig myConfig;
        private string myOutputFolder;
        private bool myIncludeNavTree;
        private bool myIncludeImages;
        private bool myLaunchBrowser;

        public ConfigUtility(Entity root)
        {
            ITogetherConfigManager manager = TogetherConfigManagerAccess.Instance;
            if (manager != null)
            {
                Element prj = ModelSearchHelper.FindParentByMetaclass(root, "Project", true);
                myConfig = (prj != null) ? manager.GetConfigForProject(prj.getPropertyValue("$name")) : manager.GetDefaultConfig();
            }
            myOutputFolder = (string)getValue(GENDOC_OUTPUT_FOLDER, null);
            myIncludeNavTree = (bool)getValue(GENDOC_INCLUDE_NAVTREE, true);
            myIncludeImages = (bool)getValue(GENDOC_INCLUDE_IMAGES, true);
            myLaunchBrowser = (bool)getValue(GENDOC_LAUNCH_BROWSER, true);
        }

        public string WindowTitle { get { return (string)getValue(ConfigOptionName.GENDOC_WINDOWTITLE, ""); } }
        public string DocTitle { get { return (string)getValue(ConfigOptionName.GENDOC_DOCTITLE, ""); } }
        public string Header { get { return (string)getValue(ConfigOptionName.GENDOC_HEADER, ""); } }
        public string Footer { get { return (string)getValue(ConfigOptionName.GENDOC_FOOTER, ""); } }
        public string Bottom { get { return (string)getValue(ConfigOptionName.GENDOC_BOTTOM, ""); } }
        public bool InternalBrowser { get { return (bool)getValue(ConfigOptionName.GENDOC_INTERNAL_BROWSER, false); } }
        public NavigationViewType NavViewType { get { return (NavigationViewType)getValue(ConfigOptionName.GENDOC_NAVVIEWTYPE, NavigationViewType.Package); } }
        public bool GenerateTree { get { return (bool)getValue(ConfigOptionName.GENDOC_GENERATE_TREE, true); } }
        public bool GenerateIndex { get { return (bool)getValue(ConfigOptionName.GENDOC_GENERATE_INDEX, true); } }
        public bool GenerateUse { get { return (bool)getValue(ConfigOptionName.GENDOC_GENERATE_USE, true); } }
        public bool GenerateHelp { get { return (bool)getValue(ConfigOptionName.GENDOC_GENERATE_HELP, true); } }
        public bool GenerateNavbar { get { return (bool)getValue(ConfigOptionName.GENDOC_GENERATE_NAVBAR, true); } }
        public bool IncludePublic { get { return (bool)getValue(ConfigOptionName.GENDOC_PUBLIC, true); } }
        public bool IncludeProtected { get { return (bool)getValue(ConfigOptionName.GENDOC_PROTECTED, true); } }
        public bool IncludeProtectedInternal { get { return (bool)getValue(ConfigOptionName.GENDOC_PROTECTEDINTERNAL, true); } }
        public bool IncludeInternal { get { return (bool)getValue(ConfigOptionName.GENDOC_INTERNAL, true); } }
        public bool IncludePrivate { get { return (bool)getValue(ConfigOptionName.GENDOC_PRIVATE, false); } }

        public string OutputFolder
        {
            get { return myOutputFolder; }
            set { myOutputFolder = value; setValue(GENDOC_OUTPUT_FOLDER, value); }
        }

        public bool IncludeNavTree
        {
            get { return myIncludeNavTree; }
            set { myIncludeNavTree = value; setValue(GENDOC_INCLUDE_NAVTREE, value); }
        }

        public bool IncludeImages
        {
            get { return myIncludeImages; }
            set { myIncludeImages = value; setValue(GENDOC_INCLUDE_IMAGES, value); }
        }

        public bool LaunchBrowser
        {
            get { return myLaunchBrowser; }
            set { myLaunchBrowser = value; setValue(GENDOC_LAUNCH_BROWSER, value); }
        }

        /// <summary>
        /// The config item's value, or the default when there is no config or no such item.
        /// </summary>
        private object getValue(string name, object defaultValue)
        {
            IDesignerConfigItem item = (myConfig == null) ? null : myConfig.Items[name];
            return (item == null || item.Value == null) ? defaultValue : item.Value;
        }

        private void setValue(string name, object value)
        {
            IDesignerConfigItem item = (myConfig == null) ? null : myConfig.Items[name];
            if (item != null)
                item.Value = value;
        }
    }
}
