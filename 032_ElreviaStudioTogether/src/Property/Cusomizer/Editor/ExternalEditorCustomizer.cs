/*
 * Wraps a property's own external editor as a UITypeEditor. It does so only when the property is
 * externally editable and not read-only. One instance, created on first access, serves every call.
 */
using Elrevia.Studio.Together.Property.Cusomizer.Editor;
using Elrevia.Together.OpenAPI3.Inspector;
using System.Drawing.Design;
using System.Security.Permissions;

namespace Elrevia.Studio.Together.Property.Cusomizer.Editor {
    internal class ExternalEditorCustomizer : IEditorCustomizer {

        private ExternalEditorCustomizer() { }

        private static IEditorCustomizer _instance;
        public static IEditorCustomizer Instance {
            get {
                if (_instance == null){
                    _instance = new ExternalEditorCustomizer();
                }
                return _instance;
            }
        }


        public bool GetEditor(IProperty property, out UITypeEditor editor) 
        {
           editor = null;
           // Both checks must pass. A read-only property yields false and a null editor even when
           // it is externally editable.
           if (PropertyUtil.IsPropertyExternalyEditable(property) && !PropertyUtil.IsPropertyReadOnly(property)) {
                // These casts assume the property is an IPropertyDescriptor whose Editor is an
                // IExternalPropertyEditor. Any other type throws an InvalidCastException.
                IExternalPropertyEditor innerEditor= (IExternalPropertyEditor) ((IPropertyDescriptor) property).Editor;

                editor = new UITypeEditorSkipOIUpdate(innerEditor);
                                                                                              
                return true;
           }
           else {
                return false;
           }
        }
        
    } //class ExternalEditorCustomizer
} //namespace
