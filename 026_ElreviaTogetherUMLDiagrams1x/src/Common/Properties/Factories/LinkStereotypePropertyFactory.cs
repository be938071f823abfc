/*
 * Builds stereotype properties that become read-only for an association link whose source is a use
 * case or an actor. In every other case the base multi-value property's read-only rule applies.
 */
using Elrevia.Together.InternalAPI.Inspector;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	internal class LinkStereotypePropertyFactory : PropertyFactory
	{
		public LinkStereotypePropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider)
			: base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		public override IProperty CreateProperty(Element element)
		{
			// The property is bound to the entity that ModelSearchHelper resolves for the element,
			// not to the element passed in.
			return new LinkStereotypeProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		private class LinkStereotypeProperty : MultiValuePropertyFactory.MultiValueInspectorProperty
		{
			public LinkStereotypeProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
				: base(descriptor, element, propertyName)
			{
			}

			protected override bool IsReadOnly()
			{
				bool readOnly = base.IsReadOnly();
				// The link check runs only when the base does not already report read-only, so a
				// read-only base result is kept as it is.
				if (!readOnly)
				{
					Entity entity = base.ModelElement as Entity;
					if (entity != null && entity.getUniqueName().getMetaclass() == "Association Link")
					{
						// For example, an association link whose source has metaclass "Actor"
						// yields true, while a source of metaclass "Class" yields false.
						string metaclass = ((Link)entity).Source.getUniqueName().getMetaclass();
						readOnly = (metaclass == "Use Case" || metaclass == "Actor");
					}
				}
				return readOnly;
			}
		}
	}
}
