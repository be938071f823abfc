/*
 * Static predicates that classify an inspector property for display by reading its descriptor,
 * child list, type and attribute flags.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Drawing;


namespace Elrevia.Studio.Together.Property {
    public sealed class PropertyUtil {

        private PropertyUtil() {
        }

        /// <summary>
        /// Casts to IPropertyDescriptor, so a property without that interface throws
        /// InvalidCastException; any non-null value list, even an empty one, counts as drop-down.
        /// </summary>
        public static bool IsPropertyDropDown(IProperty property) {
            return ((IPropertyDescriptor)property).GetValues() != null;
        }

        public static bool IsPropertyExpandable(IProperty property) {
            return property.GetChildProperties() != null && property.GetChildProperties().Length > 0;
        }

        public static bool IsPropertyExternalyEditable(IProperty property) {
            return ((IPropertyDescriptor)property).Editor is IExternalPropertyEditor;
        }

        public static bool IsPropertyColor(IProperty property) {
            return property is IPropertyEx && ((IPropertyEx)property).PropertyType == typeof(Color);
        }

        public static bool IsPropertyReadOnly(IProperty property) {
            // ReadOnly is a bit flag, tested by masking Attributes.
            return (((IPropertyDescriptor)property).Attributes & PropertyAttributes.ReadOnly) != 0;
        }

    }
}
