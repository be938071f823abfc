/*
 * Answers every localization lookup with the supplied default value, ignoring the module and
 * property names.
 */
namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class ResourceManagerWW : com.tormera.modules.nlayout.ResourceManager {
        public virtual string getLocalizedPropertyValue(string moduleName, string proertyName, string defaultPropertyValue) {
            return defaultPropertyValue;
        }
    }
}
