/*
 * Implements an inspector property tied to a model entity. The raw string sits behind the
 * overridable GetValue/SetValue pair, and the public Value property passes it through the editor's
 * converter on the way out and on the way in. The entity's "$ReadOnly" property decides
 * editability at construction. Choice lists come from SetValues or, failing that, a combo-box
 * editor, and child properties and two change events are kept alongside.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Drawing.Design;
using Elrevia.Together.OpenAPI3;

namespace Elrevia.Together.InternalAPI.UI.Properties
{
    public class PropertyItem : IProperty
    {
        /// <summary>
        /// Subclasses override these to read and write a different store. Value always calls them,
        /// so it sees whatever an override returns.
        /// </summary>
        protected virtual string GetValue()
        {
            return myValue;
        }
        protected virtual void SetValue(string val)
        {
            myValue = val;
        }

        private PropertySetEventHandler myPropertySettingHandler;
        private PropertySetEventHandler myPropertySetHandler;
        private string myDescription;
        private IPropertyCategory myCategory;
        private PropertyAttributes myAttributes;
        private IPropertyEditor myEditor;
        private string[] myValues;
        private string myDisplayName;
        private string myName;
        private string myValue;
        private Entity myEntity;
        /// <summary>
        /// Both shorter constructors chain to the three-argument one, leaving the name and/or value
        /// null.
        /// </summary>
        public PropertyItem(Entity entity) :
            this(entity, null, null)
        {
        }

        public PropertyItem(Entity entity, string propName) :
            this(entity, propName, null)
        {
        }

        /// <summary>
        /// Filled only by the protected AddChildProperty. GetChildProperties returns a fresh array,
        /// so callers cannot alter this list through it.
        /// </summary>
        private ArrayList myChildProperties = new ArrayList();

        public PropertyItem(Entity entity, string propName, string propValue)
        {
            myEntity = entity;
            myName = propName;
            myValue = propValue;

            // String.Compare with ignoreCase true makes "TRUE" or "true" read-only, and any other
            // value, including null, gives Editable. With a null entity, Attributes stays at the
            // enum's default until it is set.
            if (entity != null)
                this.Attributes = (String.Compare(entity.getPropertyValue("$ReadOnly"), Boolean.TrueString, true) == 0)
                    ? PropertyAttributes.ReadOnly : PropertyAttributes.Editable;
        }

        #region IProperty Members
        public virtual string PropertyName
        {
            get { return myName; }
        }

        public string Value
        {
            get
            {
                // The stored value is converted to display form only when an editor with a
                // converter is set. With no editor, the raw string comes back unchanged.
                string val = GetValue();
                if (Editor != null && Editor.Converter != null)
                {
                    val = Editor.Converter.ConvertToDisplayValue(val);
                }
                return val;
            }
            set
            {
                // A null assignment is dropped entirely, so Value cannot be cleared through this
                // setter. Non-null input is converted back from display form before SetValue
                // stores it.
                if (value != null)
                {
                    string val = value;
                    if (Editor != null && Editor.Converter != null)
                    {
                        val = Editor.Converter.ConvertFromDisplayValue(val);
                    }
                    SetValue(val);
                }
            }
        }

        public event PropertySetEventHandler OnPropertySetting
        {
            add
            {
                // Lock-free add: read the delegate, build a combined one, and swap it in with
                // CompareExchange only if the field still holds the snapshot. If another thread
                // changed the field meanwhile, the loop retries with the value CompareExchange
                // returned.
                PropertySetEventHandler propSetEventHandler = this.myPropertySettingHandler;
                PropertySetEventHandler snapshot;
                do
                {
                    snapshot = propSetEventHandler;
                    PropertySetEventHandler updated = (PropertySetEventHandler)Delegate.Combine(snapshot, value);
                    propSetEventHandler = System.Threading.Interlocked.CompareExchange(ref this.myPropertySettingHandler, updated, snapshot);
                }
                while (propSetEventHandler != snapshot);
            }
            remove
            {
                // Same retry loop as add, but with Delegate.Remove. Removing a handler that is not
                // present leaves the list as it was.
                PropertySetEventHandler propSetEventHandler = this.myPropertySettingHandler;
                PropertySetEventHandler snapshot;
                do
                {
                    snapshot = propSetEventHandler;
                    PropertySetEventHandler updated = (PropertySetEventHandler)Delegate.Remove(snapshot, value);
                    propSetEventHandler = System.Threading.Interlocked.CompareExchange(ref this.myPropertySettingHandler, updated, snapshot);
                }
                while (propSetEventHandler != snapshot);
            }
        }

        public IProperty[] GetChildProperties()
        {
            return (IProperty[])myChildProperties.ToArray(typeof(IProperty));
        }

        public event PropertySetEventHandler OnPropertySet
        {
            add
            {
                // Same compare-and-swap pattern as OnPropertySetting, applied to the separate
                // myPropertySetHandler field.
                PropertySetEventHandler propSetEventHandler = this.myPropertySetHandler;
                PropertySetEventHandler snapshot;
                do
                {
                    snapshot = propSetEventHandler;
                    PropertySetEventHandler updated = (PropertySetEventHandler)Delegate.Combine(snapshot, value);
                    propSetEventHandler = System.Threading.Interlocked.CompareExchange(ref this.myPropertySetHandler, updated, snapshot);
                }
                while (propSetEventHandler != snapshot);
            }
            remove
            {
                PropertySetEventHandler propSetEventHandler = this.myPropertySetHandler;
                PropertySetEventHandler snapshot;
                do
                {
                    snapshot = propSetEventHandler;
                    PropertySetEventHandler updated = (PropertySetEventHandler)Delegate.Remove(snapshot, value);
                    propSetEventHandler = System.Threading.Interlocked.CompareExchange(ref this.myPropertySetHandler, updated, snapshot);
                }
                while (propSetEventHandler != snapshot);
            }
        }

        #endregion

        #region IPropertyDescriptor Members

        public string DisplayName
        {
            get { return myDisplayName; }
            set { myDisplayName = value; }
        }

        public string[] GetValues()
        {
            // An explicit list from SetValues wins. A null or empty one falls back to a combo-box
            // editor's values, and with any other editor the null or empty array is returned as
            // is.
            string[] values = myValues;
            if (values == null || values.Length == 0)
            {
                if (Editor is IComboBoxPropertyEditor)
                {
                    values = ((IComboBoxPropertyEditor)Editor).GetValues();
                }
            }
            return values;
        }

        public IPropertyEditor Editor
        {
            get { return myEditor; }
            set
            {
                myEditor = value;
            }
        }

        public string Description
        {
            get { return myDescription; }
            set { myDescription = value; }
        }

        public PropertyAttributes Attributes
        {
            get { return myAttributes; }
            set { myAttributes = value; }
        }

        /// <summary>
        /// Always null, since no default value is tracked.
        /// </summary>
        public string DefaultValue
        {
            get { return null; }
        }

        public IPropertyCategory Category
        {
            get { return myCategory; }
            set { myCategory = value; }
        }

        protected void AddChildProperty(IProperty childProperty)
        {
            myChildProperties.Add(childProperty);
        }

        protected void SetValues(string[] values)
        {
            myValues = values;
        }
        #endregion

        /// <summary>
        /// Sums the entity's unique-name ID, the name's hash and the hash of the display Value, and
        /// int addition wraps on overflow in the default unchecked context. It uses the same three
        /// parts as Equals, so equal items hash alike, but the hash changes whenever Value does.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;
            if (myEntity != null)
            {
                result += myEntity.getUniqueName().getID();
            }
            if (PropertyName != null)
            {
                result += PropertyName.GetHashCode();
            }
            if (Value != null)
            {
                result += Value.GetHashCode();
            }
            return result;
        }

        public override bool Equals(object obj)
        {
            bool result = false;
            // Compares the name and display Value as strings by content and the entity with ==.
            // Any non-PropertyItem, including null, gives false.
            if (obj is PropertyItem)
            {
                PropertyItem arg = (PropertyItem)obj;
                result = (arg.PropertyName == this.PropertyName && arg.Value == this.Value && arg.myEntity == this.myEntity);
            }
            return result;
        }
    }
}
