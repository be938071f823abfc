using System;
using System.ComponentModel;
using System.Drawing.Design;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.Core.Config
{
    /// <summary>
    /// One named, typed setting. The Is...Present flags record whether the matching attribute was
    /// given at all, apart from its value.
    /// </summary>
    class DesignerConfigItem : IDesignerConfigItem, ICloneable
    {
        protected Type m_Type = null;
        protected string m_Name = null;
        protected object m_Value = null;
        /// <summary>
        /// Value last saved; InternalReset returns to it.
        /// </summary>
        protected object m_InitialValue = null;
        protected bool m_NeedToSave = false;
        protected string m_DisplayName = null;
        protected string m_Description = null;
        protected string m_Category = null;
        protected bool m_IsCategoryPresent = false;
        protected string[] m_Levels = null;
        protected bool m_IsLevelsPresent = false;
        protected string m_SubCategory = null;
        protected string m_SubCategoryInvariant = null;
        protected bool m_IsSubCategoryPresent = false;
        protected bool m_IsBrowsable = false;
        protected bool m_IsBrowsablePresent = false;
        protected bool m_IsReadOnly = false;
        protected bool m_IsReadOnlyPresent = false;
        protected object m_DefaultValue = null;
        protected bool m_IsDefaultValuePresent = false;
        protected TypeConverter m_TypeConverter = null;
        protected UITypeEditor m_Editor = null;
        protected bool m_IsEditorClassPresent = false;
        private DesignerConfig m_OwnerConfig = null;


        public UITypeEditor Editor {
            get { return m_Editor; }
            set { m_Editor = value; }
        }

        public TypeConverter Converter {
            get { return m_TypeConverter; }
            set { m_TypeConverter = value; }
        }

        public bool NeedToSave {
            get { return m_NeedToSave; }
            set { m_NeedToSave = value; }
        }

        public string DisplayName {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        public string Description {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public object DefaultValue {
            get { return m_DefaultValue; }
            set { m_DefaultValue = value; }
        }

        public string Category {
            get { return m_Category; }
            set { m_Category = value; }
        }

        public string[] Levels {
            get { return m_Levels; }
            set { m_Levels = value; }
        }

        public string SubCategory {
            get { return m_SubCategory; }
            set { m_SubCategory = value; }
        }

        public string SubCategoryInvariant {
            get { return m_SubCategoryInvariant; }
            set { m_SubCategoryInvariant = value; }
        }

        public bool IsBrowsable {
            get { return m_IsBrowsable; }
            set { m_IsBrowsable = value; }
        }

        public bool IsReadOnly {
            get { return m_IsReadOnly; }
            set { m_IsReadOnly = value; }
        }

        public bool IsDefaultValuePresent {
            get { return m_IsDefaultValuePresent; }
            set { m_IsDefaultValuePresent = value; }
        }

        public bool IsCategoryPresent {
            get { return m_IsCategoryPresent; }
            set { m_IsCategoryPresent = value; }
        }

        public bool IsLevelsPresent {
            get { return m_IsLevelsPresent; }
            set { m_IsLevelsPresent = value; }
        }

        public bool IsSubCategoryPresent {
            get { return m_IsSubCategoryPresent; }
            set { m_IsSubCategoryPresent = value; }
        }

        public bool IsBrowsablePresent {
            get { return m_IsBrowsablePresent; }
            set { m_IsBrowsablePresent = value; }
        }

        public bool IsReadOnlyPresent {
            get { return m_IsReadOnlyPresent; }
            set { m_IsReadOnlyPresent = value; }
        }

        public bool IsEditorClassPresent {
            get { return m_IsEditorClassPresent; }
            set { m_IsEditorClassPresent = value; }
        }

        public string Name {
            get { return m_Name; }
        }

        public Type Type {
            get { return m_Type; }
        }

        /// <summary>
        /// Values of another runtime type are rejected, so a boxed int cannot be stored in a long
        /// item. A null value throws on GetType.
        /// </summary>
        public object Value {
            get { return m_Value; }
            set {
                if (DebugAssert.Bool(m_Type == value.GetType(), "New value has invalid type")) {
                    return;
                }
                // Setting an equal value does nothing, so NeedToSave is not raised.
                if (!Object.Equals(m_Value, value)) {
                    // The owner config may veto the change; then the value and NeedToSave stay as
                    // they were.
                    if (m_OwnerConfig.OnSetItemValue(this, value)) {
                        m_Value = value;
                        NeedToSave = true;
                    }
                }
            }
        }

        /// <summary>
        /// Write-only; clones start with a null owner and must get one before Value is set.
        /// </summary>
        public DesignerConfig OwnerConfig {
            set { m_OwnerConfig = value; }
        }


        public bool CanResetValue() {
            return m_IsDefaultValuePresent;
        }
        /// <summary>
        /// Makes the current value the new baseline for InternalReset.
        /// </summary>
        public void Save() {
            m_InitialValue = m_Value;
            NeedToSave = false;
        }
        /// <summary>
        /// Drops unsaved edits without asking the owner config.
        /// </summary>
        public void InternalReset() {
            m_Value = m_InitialValue;
            NeedToSave = false;
        }
        /// <summary>
        /// Bypasses the owner config and does not mark the item as needing save.
        /// </summary>
        public void Reset() {
            m_Value = m_DefaultValue;
        }

        public DesignerConfigItem(string Name, System.Type Type, Object Value, DesignerConfig OwnerConfig) {
            m_Name = Name;
            m_Type = Type;
            m_Value = Value;
            m_InitialValue = m_Value;
            m_OwnerConfig = OwnerConfig;
        }

        public DesignerConfigItem Clone() {
            /* DeepCloning is performed by converting to and from string.
             * It MUST be done because, value-types aren't copied after boxing */
            TypeConverter Converter = TypeResolver.GetTypeConverter(m_Type);
            // The round trip needs a converter that handles the type both ways; otherwise it
            // throws.
            string StringValue = Converter.ConvertToInvariantString(m_Value);
            object Clone = Converter.ConvertFromInvariantString(StringValue);

            /* creates instance of DesignerConfigItem with cloned values
             * OwnerConfig is assigned by OwnerConfig.m_Items property */
            DesignerConfigItem CloneItem = new DesignerConfigItem(m_Name, m_Type, Clone, null);
            CloneItem.DisplayName = DisplayName;
            CloneItem.Description = Description;
            CloneItem.DefaultValue = DefaultValue;
            CloneItem.Category = Category;
            // Levels is copied so the clone cannot change the source's array.
            if (Levels != null) CloneItem.Levels = (string[])Levels.Clone();
            CloneItem.SubCategory = SubCategory;
            CloneItem.SubCategoryInvariant = SubCategoryInvariant;
            CloneItem.IsBrowsable = IsBrowsable;
            CloneItem.IsReadOnly = IsReadOnly;
            CloneItem.IsDefaultValuePresent = IsDefaultValuePresent;
            CloneItem.IsCategoryPresent = IsCategoryPresent;
            CloneItem.IsLevelsPresent = IsLevelsPresent;
            CloneItem.IsSubCategoryPresent = IsSubCategoryPresent;
            CloneItem.IsBrowsablePresent = IsBrowsablePresent;
            CloneItem.IsReadOnlyPresent = IsReadOnlyPresent;
            CloneItem.IsEditorClassPresent = IsEditorClassPresent;
            // Converter and Editor instances are shared, not copied.
            CloneItem.Converter = this.Converter;
            CloneItem.Editor = Editor;
            // The clone starts unmodified: its baseline equals its cloned value and NeedToSave is
            // false.
            CloneItem.m_InitialValue = Clone;

            return CloneItem;
        }

        object ICloneable.Clone() {
            return Clone();
        }
    }
}
