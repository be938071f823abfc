/*
 * Factory for TypeProperty, the type-name property with the browse entry. It passes every
 * constructor argument to the base and binds each created property to the entity that
 * ModelSearchHelper.GetEntity finds for the given element.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Factories
{
	public class TypePropertyFactory : PropertyFactory
	{
		public TypePropertyFactory( string id, string propName, string editor, string category, string displayName, string description, Elrevia.Together.OpenAPI3.Resources.IResProvider resProvider) : base ( id, propName, editor, category, displayName, description, resProvider)
		{
		}

		public override IProperty CreateProperty (Element element)
		{
			return new TypeProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}
	}
}
