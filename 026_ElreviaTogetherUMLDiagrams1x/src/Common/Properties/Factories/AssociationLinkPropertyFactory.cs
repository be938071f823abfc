/*
 * Builds single-value inspector properties for association links that hide themselves unless the
 * link joins two classifiers. CreateProperty resolves the entity for the element and gives it,
 * with the factory as descriptor, to the nested property, which checks the link's ends each time
 * visibility is asked.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	public class AssociationLinkPropertyFactory : PropertyFactory
	{

		public AssociationLinkPropertyFactory(
			string id,
			string propertyName,
			string editorId,
			string categoryId,
			string displayName,
			string description,
			IResProvider resProvider):
		base(id,propertyName,editorId,categoryId,displayName,description,resProvider)
		{
		}


		public AssociationLinkPropertyFactory(
			string id,
			string propertyName,
			string categoryId,
			string displayName,
			string description,
			IResProvider resProvider):
			base(id,
				propertyName,
				categoryId,
				displayName,
				description,
				resProvider)
		{
		}

		override public IProperty CreateProperty (Element element)
		{
			return (new AssociationLinkProperty (
				this,
				ModelSearchHelper.GetEntity (element),
				PropertyName));
		}
		

		private class AssociationLinkProperty : InspectorProperty 
		{
			public AssociationLinkProperty (
				IPropertyDescriptor descriptor, 
				Element element, 
				string propertyName):
			base(descriptor, element, propertyName)
			{
			}

			/// <summary>
			/// Hidden only when both ends are entities and at least one is not a classifier; an end
			/// that is not an Entity keeps the property shown. The model element must be a Link, or
			/// the casts throw. A classifier-to-classifier link is shown, while a classifier linked
			/// to a non-classifier entity is hidden.
			/// </summary>
			override protected bool IsHidden()
			{

				Entity destination=((Link)((Entity)ModelElement)).Destination as Entity;

				Entity source=((Link)((Entity)ModelElement)).Source as Entity;

				return destination!=null &&source!=null && (!Types.IsClassifier(source) || !Types.IsClassifier(destination));

			}
		}
	}
}
