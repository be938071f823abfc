/*
 * Supplies design properties that are also hidden for inner classifiers, as judged by
 * OIPropertyUtils.IsInnerClassifier, on top of whatever the base design property hides.
 */
using Elrevia.Together.Diagram.Basics.Properties;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	public class TopDesignElementPropertyFactory : DesignPropertyFactory
	{
		protected class TopElementDesignProperty : DesignProperty
		{
			public TopElementDesignProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
				: base(descriptor, element, propertyName)
			{
			}

			protected override bool IsHidden()
			{
				// The inner-classifier check runs only when the base does not already hide the
				// property.
				return base.IsHidden() || OIPropertyUtils.IsInnerClassifier((Element)base.ModelElement);
			}
		}

		public TopDesignElementPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider)
			: base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		public override IProperty CreateProperty(Element element)
		{
			// The element is passed through unchanged rather than resolved to its entity.
			return new TopElementDesignProperty(this, element, base.PropertyName);
		}
	}
}
