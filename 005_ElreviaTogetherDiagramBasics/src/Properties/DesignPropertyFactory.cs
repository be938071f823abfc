/*
 * Creates inspector properties that are shown only for Reference elements and are never read-only.
 * The factory passes itself as the descriptor of each property it creates.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Properties
{
	public class DesignPropertyFactory : PropertyFactory
	{
		public DesignPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider) : base(id, propertyName, editorId, categoryId, displayName, description, resProvider) {}

		public override IProperty CreateProperty(Element element)
		{
			return new DesignProperty(this, element, PropertyName);
		}

		protected class DesignProperty : InspectorProperty
		{
			public DesignProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName) {}

			/// <summary>
			/// Hidden for any element that is not a Reference; a null ModelElement also fails the
			/// "is" test and is hidden.
			/// </summary>
			protected override bool IsHidden()
			{
				if (!(ModelElement is Reference))
				{
					return true;
				}
				return false;
			}

			protected override bool IsPropertyReadonly()
			{
				return false;
			}
		}
	}
}
