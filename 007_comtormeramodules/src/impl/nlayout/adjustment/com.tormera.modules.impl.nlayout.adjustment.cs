using System;
using System.Collections;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.algorithm;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.impl.nlayout.adjustment;
using com.tormera.modules.impl.nlayout.adjustment.property;
namespace com.tormera.modules.impl.nlayout.adjustment
{
    /// <summary>
    /// The list of modules properties info implementation.
    /// </summary>
    /// 
    public class ModulePropertiesManagerImpl : com.tormera.modules.nlayout.adjustment.ModulePropertiesManager
    {

        private System.Collections.Hashtable myModuleProperties;


        public ModulePropertiesManagerImpl()
        {
        }


        // init
        private void init()
        {
            // Built lazily on first lookup; later-registered module properties are not seen
            // because the table is never rebuilt.
            myModuleProperties = new System.Collections.Hashtable();

            System.Collections.IEnumerator modPropInfoIt = com.tormera.modules.nlayout.LayoutAccess.ServiceManager.services(typeof(com.tormera.modules.nlayout.adjustment.ModuleProperties));
            while (modPropInfoIt.MoveNext())
            {
                com.tormera.modules.nlayout.adjustment.ModulePropertiesInfo modPropInfo = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory.createModulePropertiesInfo((com.tormera.modules.nlayout.LService)modPropInfoIt.Current);
                // A later service whose Handler duplicates an earlier one replaces it in the
                // table.
                myModuleProperties[modPropInfo.Handler] = modPropInfo;
            }
        } // end of method init()


        /// <summary>
        /// Get the ModulesProperties inmplementation by its name (handler).
        /// </summary>
        /// <param name="String">name of the modules properties.
        /// </param>
        /// <returns>The instance of the appropriae modules properties,
        /// 
        /// </returns>
        public virtual ModulePropertiesInfo getModulePropertiesInfo(System.String handler)
        {
            // Null is rejected up front because a Hashtable lookup with a null key throws.
            if (handler == null)
            {
                return null;
            }

            if (myModuleProperties == null)
            {
                init();
            }

            return (ModulePropertiesInfo)myModuleProperties[handler];
        } // end of method getModulePropertiesInfo()

    }
}
