using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.Util;


namespace Elrevia.Together.Core.Config
{
    /* Local configurations are not present as children of this class,
     * it stores a table of all common configurations and delegates
     * the management of children */
    public class DesignerConfigManager : IDesignerConfigManager
    {
        /// <summary>
        /// Keyed by config file name; one config per name.
        /// </summary>
        private Dictionary<string, DesignerConfig> m_ConfigsTable = new Dictionary<string, DesignerConfig>();

        public IDesignerConfig CreateConfig(string ConfigFileName, IDesignerConfig ParentConfig, string Level) {
            try{
                // A null or empty name gives null instead of a config.
                if (ConfigFileName == null || ConfigFileName.Length == 0) {
                    return null;
                }

                DesignerConfig CreatedConfig = new DesignerConfig(ConfigFileName, (DesignerConfig)ParentConfig, Level);
                // Add throws on a duplicate name, which then reaches the caller as
                // DesignerConfigManagerException.
                m_ConfigsTable.Add(ConfigFileName, CreatedConfig);

                return CreatedConfig;
            } catch (Exception Exception){
                ConfigHelper.debugMessageBox("CreateConfig has failed " + Exception, "DesignerConfigManager");
                throw new DesignerConfigManagerException("CreateConfig has failed.", Exception);
            }
        }

        // Rename config and keep all parameters
        public bool RenameConfig(string OldConfigFileName, string NewConfigFileName) {
            bool Succeeded = false;
            try {
                DesignerConfig designerConfig = null;
                if (OldConfigFileName != null) {
                    m_ConfigsTable.TryGetValue(OldConfigFileName, out designerConfig);
                    if (designerConfig != null) {
                        // The config is renamed before the table, so if Rename throws the table
                        // still holds the old name.
                        designerConfig.Rename(NewConfigFileName);
                        m_ConfigsTable.Remove(OldConfigFileName);
                        // Indexer assignment replaces any config already stored under the new
                        // name.
                        m_ConfigsTable[NewConfigFileName] = designerConfig;
                        Succeeded = true;
                    }
                }
            } catch (Exception Exception) {
                throw new DesignerConfigManagerException("GetConfig has failed.", Exception);
            }
            return Succeeded;
        }

        /// <summary>
        /// Unknown or null names are ignored; a found config is closed before it is removed.
        /// </summary>
        public void DeleteConfig(string ConfigFileName) {
            DesignerConfig designerConfig;
            if (ConfigFileName != null &&
                 m_ConfigsTable.TryGetValue(ConfigFileName, out designerConfig)) {
                designerConfig.Close();
                m_ConfigsTable.Remove(ConfigFileName);
            }
        }

        /// <summary>
        /// Returns null for a null or unknown name.
        /// </summary>
        public IDesignerConfig GetConfig(string ConfigFileName) {
            try {
                DesignerConfig designerConfig = null;

                if (ConfigFileName != null) {
                    m_ConfigsTable.TryGetValue(ConfigFileName, out designerConfig);
                }

                return designerConfig;
            } catch (Exception Exception){
                ConfigHelper.debugMessageBox("Exception: " + Exception, "DesignerConfigManager");
                throw new DesignerConfigManagerException("GetConfig has failed.", Exception);
            }
        }

        /// <summary>
        /// Drops all configs without closing them.
        /// </summary>
        public void Reset(){
            m_ConfigsTable.Clear();
        }
    }
}
