using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Handle operators property for CombinedFragment.
    /// </summary>
    internal class CombinedFragmentOperatorsPropertyPerformer : PropertiesPerformer
    {
        /// <summary>
        /// Returns property string of CombinedFragment from diagram.
        /// </summary>
        /// <param name="element">The diagram element.</param>
        /// <param name="propName">The property name.</param>
        /// <returns>The property string.</returns>
        protected override string GetValue(Element element, string propName)
        {
            // The entity behind the diagram element is resolved first, so the operator text always
            // reflects the model entity rather than the diagram element itself.
            string sDesignValue = CombinedFragmentOperatorsHepler.GetOperatorsString(ModelSearchHelper.GetEntity(element));

            
            return sDesignValue;
        }

        /// <summary>
        /// Sets property string of CombinedFragment from diagram.
        /// </summary>
        /// <param name="element">The diagram element.</param>
        /// <param name="propName">The property name.</param>
        /// <param name="propValue">The property value.</param>
        /// <param name="template">The template element.</param>
        /// <returns>The property.</returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            // A null value leaves the operators untouched; any other string, including an empty
            // one, is parsed into the entity.
            if (propValue != null)
            {
                CombinedFragmentOperatorsHepler.ParseOperatorsString(propValue, ModelSearchHelper.GetEntity(element));
            }
            // Null is returned on every path, because the parse writes directly into the entity
            // rather than producing a Property.
            return null;
        }
    }
}
