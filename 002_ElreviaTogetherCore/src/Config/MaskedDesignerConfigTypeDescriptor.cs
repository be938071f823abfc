using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Drawing.Design;


namespace Elrevia.Together.Core.Config
{
    /// <summary>
    /// Exposes the browsable items of one category of a configuration as properties.
    /// </summary>
    class MaskedDesignerConfigTypeDescriptor : ICustomTypeDescriptor
    {
        private DesignerConfig m_Config;
        private string m_Category;
        private string m_Level;

        /// <summary>
        /// Category selects which items are shown; matching ignores case.
        /// </summary>
        public MaskedDesignerConfigTypeDescriptor(DesignerConfig Config,
                                                  string Category,
                                                  string Level) {
            m_Config = Config;
            m_Category = Category;
            m_Level = Level;
        }

        public DesignerConfig DesignerConfig {
            get { return m_Config; }
        }

        /// <summary>
        /// The descriptor is given to the grid as owner of every property.
        /// </summary>
        public Object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] Attributes)
        {
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            List<PropertyDescriptor> Descriptors = new List<PropertyDescriptor>();

            /* collecting properties from Config and their SubConfigs */
            foreach (DesignerConfigItem ConfigItem in m_Config.AllItems) {
                // Case-insensitive, so "General" and "general" match the same items. A null
                // category matches only items whose category is also null.
                if (string.Compare(ConfigItem.Category, m_Category, true) == 0) {
                    if (ConfigItem.IsBrowsable) {
                        Descriptors.Add(new DesignerConfigItemPropertyDescriptor(m_Config, ConfigItem));
                    }
                }
            }

            // The shared empty collection is returned when no item matches.
            if (Descriptors.Count > 0) {
                PropertyDescriptor[] Props = new PropertyDescriptor[Descriptors.Count];
                Descriptors.CopyTo(Props);
                return new PropertyDescriptorCollection(Props);
            } else {
                return PropertyDescriptorCollection.Empty;
            }
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public TypeConverter GetConverter()
        {
            return null;
        }

        public Object GetEditor(Type editorBaseType)
        {
            return null;
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return EventDescriptorCollection.Empty;
        }

        public EventDescriptorCollection GetEvents()
        {
            return EventDescriptorCollection.Empty;
        }

        public string GetComponentName()
        {
            return String.Empty;
        }

        public AttributeCollection GetAttributes()
        {
            return AttributeCollection.Empty;
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public string GetClassName()
        {
            return m_Config.GetType().ToString();
        }
    }
}
