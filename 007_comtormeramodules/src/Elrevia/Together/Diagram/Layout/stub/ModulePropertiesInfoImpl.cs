/*
 * Satisfies the layout library's ModulePropertiesInfo interface with no content: both properties
 * and getUI return null, and the constructor ignores its service, so callers receive null for the
 * properties, the handler and the UI control.
 */
namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class ModulePropertiesInfoImpl : com.tormera.modules.nlayout.adjustment.ModulePropertiesInfo {
        public virtual com.tormera.modules.nlayout.adjustment.ModuleProperties ModuleProperties {
            get {
                return null;
            }
        }
        
        public virtual string Handler {
            get {
                return null;
            }
        }
        
        public ModulePropertiesInfoImpl(com.tormera.modules.nlayout.LService service) {
        }
        
        public virtual System.Windows.Forms.Control getUI(com.tormera.modules.nlayout.adjustment.PropertyManager porpertyManager) {
            return null;
        }
    }
}
