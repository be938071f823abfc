/*
 * Narrows single-element selection by asking the edited element whether the named property could
 * take the candidate's qualified name.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
	public abstract class ChooseSingleElementEditor2: ChooseSingleElementEditor
	{
		protected string PropertyName
		{
			get { return myPropertyName; }
		}

		public ChooseSingleElementEditor2(string id, Element element, string title, int helpKeyword, string propertyName)
		: base(id, element, title, helpKeyword)
		{
			myPropertyName = propertyName;
		}

		/// <summary>
		/// With no property name, only the base check applies. A VetoException from
		/// canSetPropertyValue is caught, which leaves result as the base check set it.
		/// </summary>
		protected override bool CanSelectElement(Element element)
		{
			bool result = base.CanSelectElement(element);
			if (this.PropertyName != null)
			{
				Entity value = ModelSearchHelper.GetEntity(element);
				try
				{
					result &= EditedElement.canSetPropertyValue(this.PropertyName, value.getPropertyValue("$qualified_name"));
				}
				catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException)
				{}
			}

			return result;
		}


		private string myPropertyName;
	}
}
