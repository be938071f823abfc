/*
 * Builds multi-value inspector properties for association links that hide themselves when the link
 * does not join two classifiers. CreateProperty resolves the entity for the element and hands it,
 * with the factory as descriptor, to the nested property, whose IsHidden inspects the link's two
 * ends.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.InternalAPI.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	public class AssociationLinkMultiValuePropertyFactory : MultiValuePropertyFactory
	{

		public AssociationLinkMultiValuePropertyFactory(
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


		public AssociationLinkMultiValuePropertyFactory(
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
			return (new AssociationLinkMultiValueProperty (
				this,
				ModelSearchHelper.GetEntity (element),
				PropertyName));
		}
		

		private class AssociationLinkMultiValueProperty : MultiValueInspectorProperty 
		{
			public AssociationLinkMultiValueProperty (
				IPropertyDescriptor descriptor, 
				Element element, 
				string propertyName):
			base(descriptor, element, propertyName)
			{
			}

			/// <summary>
			/// Hidden only when both ends resolve to entities and at least one is not a classifier;
			/// if either end is not an Entity, the property stays visible. The casts require the
			/// model element to be a Link and throw otherwise. For example, a link from a
			/// classifier to a non-classifier entity is hidden, while a link between two
			/// classifiers is shown.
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
