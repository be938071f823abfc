/*
 * Makes $circleView inert. A read returns null, and a set writes nothing and returns null, so the
 * element is never modified through this property.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
	public class NoCircleViewPropertyPerformer : BooleanPropertyPerformer
	{
		public NoCircleViewPropertyPerformer ()
			: base("$circleView")
		{}

		/// <summary>
		/// Do nothing. Force the tab element to be unmodified
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue (
			Element element, 
			string propName,
			string propValue, 
			Element template)
		{
			return null;
		}

        protected override string GetValue(Element element, string propName)
        {
            return null;
        }

    }
}
