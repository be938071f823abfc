/*
 * A chooser limited to classes and interfaces. CanSelectElement accepts an element only when its
 * unique-name metaclass is Class, Interface, Class20 or Interface20. A null element or any other
 * metaclass is rejected.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.UI.Choosers
{
	#region public class ClassChooser : ElementChooser
	public class ClassChooser : ElementChooser
	{
		#region public ClassChooser(Element element, string title, int help)
		/// <summary>
		/// Reorders the arguments into the base order: title, help, element.
		/// </summary>
		public ClassChooser(Element element, string title, int help) :
			base(title, help, element)
		{ }
		#endregion

		#region protected override bool CanSelectElement(Element element)
		protected override bool CanSelectElement(Element element)
		{
			bool aResult = false;
			if (element != null) {
				string aType = element.getUniqueName().getMetaclass();
				if ("Class".Equals(aType) || "Interface".Equals(aType) || "Class20".Equals(aType) || "Interface20".Equals(aType)) {
					aResult = true;
				}
			}
			return aResult;
		}
		#endregion
	}
	#endregion
}
