/*
 * Factory for ClassProperty instances, with a chain of constructors that fill in defaults and all
 * end in the full base constructor. CreateProperty binds each new property to the entity of the
 * inspected element.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class ClassPropertyFactory : PropertyFactory
    {
        /// <summary>
        /// The full form; every other overload reaches it, directly or through another overload.
        /// </summary>
        public ClassPropertyFactory(
            string id,
            string propertyName,
            string editorId,
            PropertyAttributes attributes,
            string categoryId,
            string displayName,
            string description,
            IResProvider resProvider,
            string defaultValue,
            string[] values)
              : base(id, propertyName, editorId, attributes,
                    categoryId, displayName, description, resProvider, defaultValue, values)
        {
        }

        /// <summary>
        /// Same as the full form with no list of allowed values.
        /// </summary>
        public ClassPropertyFactory(
            string id,
            string propertyName,
            string editorId,
            PropertyAttributes attributes,
            string categoryId,
            string displayName,
            string description,
            IResProvider resProvider,
            string defaultValue)
              : this(id, propertyName, editorId, attributes, categoryId, displayName,
                    description, resProvider, defaultValue, null)
        {
        }

        /// <summary>
        /// Leaves both the default value and the allowed values null.
        /// </summary>
        public ClassPropertyFactory(
            string id,
            string propertyName,
            string editorId,
            PropertyAttributes attributes,
            string categoryId,
            string displayName,
            string description,
            IResProvider resProvider)
              : this(id, propertyName, editorId, attributes, categoryId, displayName,
                    description, resProvider, null, null)
        {
        }

        /// <summary>
        /// Uses PropertyAttributes.Null; ClassDotNetPropertyFactory and GenericPropertyFactory call
        /// this form with a null editor id.
        /// </summary>
        public ClassPropertyFactory(string id,
            string propertyName,
            string editorId,
            string categoryId,
            string displayName,
            string description,
            IResProvider resProvider)
              : this(id, propertyName, editorId, PropertyAttributes.Null, categoryId, displayName,
                    description, resProvider, null, null)
        {
        }

        /// <summary>
        /// Short form with no editor id; the chain adds PropertyAttributes.Null and a null default
        /// value and value list.
        /// </summary>
        public ClassPropertyFactory(string id, string propertyName, string categoryId,
                               string displayName, string description,
                               IResProvider resProvider)
              : this(id, propertyName, null, categoryId, displayName, description, resProvider)
        {
        }

        /// <summary>
        /// The factories derived from this one return their own ClassProperty subtypes instead of
        /// this plain one.
        /// </summary>
        public override IProperty CreateProperty(Element element)
        {
            return new ClassProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
        }
    }
}
