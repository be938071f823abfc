/*
 * Base for objects whose properties are exposed through ICustomTypeDescriptor, with each property
 * descriptor wrapped in a GlobalizedPropertyDescriptor built with the subclass's prefix. Every
 * other descriptor member delegates to TypeDescriptor with noCustomTypeDesc set to true.
 * GlobalizedPropertyAttribute carries a resource name, description and table for one property.
 */
using System;
using System.Resources;
using System.ComponentModel;

namespace Elrevia.Together.DesignPatterns.Core.Globalization
{
///
/// Summary description for GlobalizedObject.
///
    public abstract class GlobalizedObject : ICustomTypeDescriptor
    {

        /// <summary>
        /// Filled by whichever GetProperties overload runs first and then reused by both. The first
        /// call's attribute filter therefore fixes the set, and GetPrefix is called only during
        /// that first build.
        /// </summary>
        private PropertyDescriptorCollection globalizedProps = null;

        public abstract string GetPrefix();

        #region ICustomTypeDescriptor

        public String GetClassName()
        {
            // Passing true makes TypeDescriptor read this type's metadata directly instead of
            // calling back into this ICustomTypeDescriptor, which would otherwise recurse.
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (globalizedProps == null)
            {
                PropertyDescriptorCollection originalProperties = TypeDescriptor.GetProperties(this, attributes, true);
                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor pd in originalProperties)
                {
                    // Each original descriptor is wrapped once, with the prefix that the subclass
                    // returns.
                    globalizedProps.Add(new GlobalizedPropertyDescriptor(GetPrefix(), pd));
                }
            }
            return globalizedProps;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            if (globalizedProps == null)
            {
                PropertyDescriptorCollection originalProperties = TypeDescriptor.GetProperties(this, true);
                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor pd in originalProperties)
                {
                    globalizedProps.Add(new GlobalizedPropertyDescriptor(GetPrefix(), pd));
                }
            }
            return globalizedProps;
        }       

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor reports this object as its owner, so property values are read and
            // written on it.
            return this;
        }

        #endregion

    } //end of class

    /// <summary>
    /// resources for globalized property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class GlobalizedPropertyAttribute : System.Attribute
    {
        /// <summary>
        /// The fields start as empty strings, so an unset Description or Table reads as "" rather
        /// than null.
        /// </summary>
        string resourceName = "";
        string resourceDescription = "";
        string resourceTable = "";

        /// <summary>
        /// Only the name is required; Description and Table are given as named arguments of the
        /// attribute.
        /// </summary>
        public GlobalizedPropertyAttribute(string name)
        {
            resourceName = name;
        }

        public String Name
        {
            get { return resourceName; }
            set { resourceName = value; }
        }

        public String Description
        {
            get { return resourceDescription; }
            set { resourceDescription = value; }
        }

        public string Table
        {
            get { return resourceTable; }
            set { resourceTable = value; }
        }

    } //end of attribute class

} // namespace Elrevia.Together.DesignPatterns.Core.Globalization
