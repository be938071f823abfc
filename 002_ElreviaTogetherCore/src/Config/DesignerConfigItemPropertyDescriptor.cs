using System;
using System.ComponentModel;
using System.Drawing.Design;
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.Core.Config
{
    /// <summary>
    /// Exposes one config item to a property grid under its display name.
    /// </summary>
    class DesignerConfigItemPropertyDescriptor : PropertyDescriptor
    {
        private IDesignerConfig m_OwnerConfig;
        private DesignerConfigItem m_ConfigItem; 

        public DesignerConfigItemPropertyDescriptor(IDesignerConfig OwnerConfig, DesignerConfigItem ConfigItem)
            : base(ConfigItem.DisplayName, null) {
            m_OwnerConfig = OwnerConfig;
            m_ConfigItem = ConfigItem;
        }

        public override String Category {
            // The grid groups by the item's SubCategory, since Category already selects which
            // items are shown.
            get { return m_ConfigItem.SubCategory; }
        }

        public override String Description {
            get { return m_ConfigItem.Description; }
        }

        public override TypeConverter Converter {
            // Only bool and enum items carry a converter of their own; the others take their type's,
            // as SetValue does.
            get { return m_ConfigItem.Converter != null ? m_ConfigItem.Converter : TypeResolver.GetTypeConverter(m_ConfigItem.Type); }
        }

        public override Object GetEditor(Type editorBaseType) {
            if (m_ConfigItem.Editor != null)
                return m_ConfigItem.Editor;
            else
                return base.GetEditor(editorBaseType);
        }

        public override Type ComponentType {
            get { return m_OwnerConfig.GetType(); }
        }

        public override Type PropertyType {
            get { return m_ConfigItem.Type; }
        }

        public override bool IsReadOnly {
            get { return m_ConfigItem.IsReadOnly; }
        }

        public override bool CanResetValue(Object Component) {
            return m_ConfigItem.CanResetValue();
        }

        public override void ResetValue(Object Component) {
            m_ConfigItem.Reset();
        }
        /// <summary>
        /// Returning false keeps the grid from showing any value in bold as changed from default.
        /// </summary>
        public override bool ShouldSerializeValue(Object Component) {
            return false;
        }

        public override Object GetValue(Object Component) {
            return m_ConfigItem.Value;
        }

        /// <summary>
        /// The component argument is ignored; the value always goes to the wrapped item.
        /// </summary>
        public override void SetValue(Object Component, Object Value) {
            Object ValueToSet = Value;

            /* Because of generic interface (IDesignerConfig) constructing of typed value is here */
            if (m_ConfigItem.Type != Value.GetType()) {
                TypeConverter Converter = m_ConfigItem.Converter;
                if (Converter == null)
                    Converter = TypeResolver.GetTypeConverter(m_ConfigItem.Type);

                // Conversion uses the current culture; a failed parse throws out of SetValue.
                ValueToSet = Converter.ConvertFrom(Value);
            }

            m_ConfigItem.Value = ValueToSet;
        }

    }
}
