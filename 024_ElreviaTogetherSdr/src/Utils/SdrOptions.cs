/*
 * Holds the settings for one generation run. Fields start with built-in defaults that are
 * overwritten by items found in the designer configuration of the entity's project, or in the
 * default configuration when the entity is null or has no project. Each setter updates both the
 * field and the matching configuration item, but nothing is stored until SaveConfigValues runs.
 * DiagramName lives only in memory.
 */
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Sdr.Utils {
    internal class SdrOptions {
        /// <summary>
        /// Stays null if the configuration manager returns none, in which case every setting keeps
        /// its default.
        /// </summary>
        private IDesignerConfig myConfig;

        /// <summary>
        /// Default of 20, replaced only by a positive configured value.
        /// </summary>
        private int myCallDepth = 20;

        private bool myExcludeProps = false;

        private bool myExcludeToSelf = false;

        private bool myExcludeRepeated = true;

        private ERMsMode myExcludeRepeatedMode = ERMsMode.EM_PATH_DIRECT;

        private bool myCreateHyperlink = false;

        private string myDiagName;

        internal SdrOptions(Entity entity) {
            if (entity == null) {
                myConfig = TogetherConfigManagerAccess.Instance.GetDefaultConfig();
            } else {
                // Finds the enclosing project element, whose name selects the per-project
                // configuration.
                Element prj = ModelSearchHelper.FindParentByMetaclass(entity, new string[] { "Project" });
                myConfig = (prj != null) ? TogetherConfigManagerAccess.Instance.GetConfigForProject(
                        prj.getPropertyValue("$name")) : TogetherConfigManagerAccess.Instance.GetDefaultConfig();
            }
            if (myConfig != null) {
                IDesignerConfigItem item = myConfig.Items["SDR.CallDepth"];
                // Zero or negative configured depths are ignored; the unboxing cast requires the
                // stored value to be an int.
                if(item!=null && 0 < (int)item.Value)
                    myCallDepth = (int)item.Value;
                // Each remaining item overwrites its default whenever present, and each cast needs
                // the stored value to be exactly the expected type.
                item = myConfig.Items["SDR.ExcludeSelfMessages"];
                if(item!=null)
                    myExcludeToSelf = (bool)item.Value;
                item = myConfig.Items["SDR.ExcludePropertyAccessors"];
                if(item!=null)
                    myExcludeProps = (bool)item.Value;
                item = myConfig.Items["SDR.ExcludeRepeatedMessages"];
                if(item!=null)
                    myExcludeRepeated = (bool) item.Value;
                item = myConfig.Items["SDR.ExcludeRepeatedMessagesMode"];
                if(item!=null)
                    myExcludeRepeatedMode = (ERMsMode) item.Value;
                item = myConfig.Items["SDR.CreateHyperlink"];
                if(item!=null)
                    myCreateHyperlink = (bool) item.Value;
            }
        }

        internal int CallDepth {
            get {
                return this.myCallDepth;
            }
            // Unlike the constructor, the setter accepts any value, including zero or negative
            // ones, and writes it to the configuration item as well.
            set {
                this.myCallDepth = value;
                setConfigItemValue("SDR.CallDepth", value);
            }
        }

        internal bool ExcludeSelfMessages {
            get {
                return this.myExcludeToSelf;
            }
            set {
                this.myExcludeToSelf = value;
                setConfigItemValue("SDR.ExcludeSelfMessages", value);
            }
        }

        internal bool ExcludePropertyAccessors {
            get {
                return this.myExcludeProps;
            }
            set {
                this.myExcludeProps = value;
                setConfigItemValue("SDR.ExcludePropertyAccessors", value);
            }
        }

        internal bool ExcludeRepeated {
            get {
                return this.myExcludeRepeated;
            }
            set {
                this.myExcludeRepeated = value;
                setConfigItemValue("SDR.ExcludeRepeatedMessages", value);
            }
        }

        internal ERMsMode ExcludeRepeatedMode {
            get {
                return this.myExcludeRepeatedMode;
            }
            set {
                this.myExcludeRepeatedMode = value;
                setConfigItemValue("SDR.ExcludeRepeatedMessagesMode", value);
            }
        }

        internal bool CreateHyperlink {
            get {
                return this.myCreateHyperlink;
            }
            set {
                this.myCreateHyperlink = value;
                setConfigItemValue("SDR.CreateHyperlink", value);
            }
        }

        internal string DiagramName {
            get {
                return this.myDiagName;
            }
            // Kept only in this object; no configuration item is written.
            set {
                this.myDiagName = value;
            }
        }

        internal void setConfigItemValue(string name, object value) {
            // Does nothing if the config or the named item is missing. The change is stored only when
            // SaveConfigValues is called.
            if (myConfig == null)
                return;
            IDesignerConfigItem item = myConfig.Items[name];
            if (item != null)
                item.Value = value;
        }

        /// <summary>
        /// Writes the values set through the properties to the configuration's storage; does
        /// nothing without a configuration.
        /// </summary>
        internal void SaveConfigValues() {
            if (myConfig != null)
                myConfig.Save();
        }
    }
}
