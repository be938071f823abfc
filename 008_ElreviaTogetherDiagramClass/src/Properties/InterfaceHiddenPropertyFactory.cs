/*
 * Creates class properties that disappear when the inspected element has no parent entity or sits
 * inside an interface. The two constructors differ only in whether property attributes are given,
 * and both pass their settings straight to PropertyFactory. VisibilityPropertyFactory builds on
 * the nested property type but replaces its hiding rule.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties
{
    /// <summary>
    /// A custom property factory whose properties are hidden when
    /// the parent entity is missing or is an interface.
    /// </summary>
    public class InterfaceHiddenPropertyFactory : PropertyFactory
    {
        public InterfaceHiddenPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider) : base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
        {
        }

        public InterfaceHiddenPropertyFactory(string id, string propertyName, string editorId, PropertyAttributes attrs, string categoryId, string displayName, string description, IResProvider resProvider) : base(id, propertyName, editorId, attrs, categoryId, displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            return new InterfaceHiddenProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
        }

        /// <summary>
        /// Internal, and the base of VisibilityPropertyFactory.VisibilityProperty.
        /// </summary>
        internal class InterfaceHiddenProperty : ClassProperty
        {
            public InterfaceHiddenProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
            {
            }

            /// <summary>
            /// Checks if the property should be hidden
            /// </summary>
            /// <returns>boolean</returns>
            protected override bool IsHidden()
            {
                var parentMetaInfo = ModelAccess.getInstance().getMetaInfo(ParentEntity);
                // Only the parent's meta type is compared with "mt:Interface"; the element's own
                // type is not, so even an interface nested in an interface is hidden.
                return ParentEntity == null || "mt:Interface".Equals(parentMetaInfo.TheMetaType);
            }
        }
    }
}
