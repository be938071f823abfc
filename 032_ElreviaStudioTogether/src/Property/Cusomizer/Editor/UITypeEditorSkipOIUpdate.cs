/*
 * Wraps an external property editor so that, while its edit runs, the property manager's refresh
 * is switched off when that manager implements IPropertyManagerEx, and is switched back on
 * afterwards.
 */
using System;
using System.ComponentModel;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Utils;
using Elrevia.Together.InternalAPI.Inspector;

namespace Elrevia.Studio.Together.Property.Cusomizer.Editor {
    internal class UITypeEditorSkipOIUpdate : UITypeEditorAdapter {
        #region Constructor
        public UITypeEditorSkipOIUpdate(IExternalPropertyEditor editor)
            : base(editor) {
        }
        #endregion
        #region Implementation

        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) {
            // The finally block turns refresh back on even when the base edit throws, and it sets
            // true outright rather than restoring an earlier value.
            try {
            if (PropertyManagerAccess.PropertyManager is IPropertyManagerEx) {
                ((IPropertyManagerEx)PropertyManagerAccess.PropertyManager).IsRefreshEnabled = false;
            }
            return base.EditValue(context, provider, value);
            
            } finally {
                if (PropertyManagerAccess.PropertyManager is IPropertyManagerEx) {
                    ((IPropertyManagerEx)PropertyManagerAccess.PropertyManager).IsRefreshEnabled = true;
                }            
            }
        }
        #endregion
    }
}
