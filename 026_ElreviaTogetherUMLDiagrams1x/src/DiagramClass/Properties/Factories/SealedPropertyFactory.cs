/*
 * Creates the inspector property for the sealed flag and hides it where sealing does not apply.
 * Both constructors forward their arguments to the base unchanged; the second also passes
 * PropertyAttributes. CreateProperty binds the property to the entity from
 * ModelSearchHelper.GetEntity, and IsHidden checks that entity's parent and its own $abstract
 * value.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Factories
{
	internal class SealedPropertyFactory : PropertyFactory
	{
		public SealedPropertyFactory( string id, string propertyName, string editorId, string categoryId, string displayName, string description, Elrevia.Together.OpenAPI3.Resources.IResProvider resProvider) : base ( id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		public SealedPropertyFactory( string id, string propertyName, string editorId, PropertyAttributes attrs, string categoryId, string displayName, string description, Elrevia.Together.OpenAPI3.Resources.IResProvider resProvider) : base ( id, propertyName, editorId, attrs, categoryId, displayName, description, resProvider)
		{
		}

		public override IProperty CreateProperty (Element element)
		{
			return new SealedProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		private sealed class SealedProperty : InspectorProperty
		{
			public SealedProperty( SealedPropertyFactory descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
			{
			}

			protected override bool IsHidden ()
			{
				string owner = MetaInfoUtils.GetMetaType(ModelElement.getParent());
				// The flag is hidden when the owner's meta type is exactly mt:design:Interface or
				// when $abstract reads exactly "True"; "true" or an empty value leaves it shown.
				// ModelElement is cast to PropertyMap, so the entity must be one.
				bool hidden = "mt:design:Interface" == owner || ((PropertyMap) ModelElement).getPropertyValue("$abstract") == "True";
				return hidden;
			}
		}
	}
}
