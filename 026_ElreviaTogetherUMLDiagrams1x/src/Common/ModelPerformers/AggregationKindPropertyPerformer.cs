using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
    /// <summary>
    /// Property performer for the UML property '@aggregationKind'. This performer
    /// only provides special handling in order to protect entities from beeing modified with deprecated kinds.
    /// </summary>
    public class AggregationKindPropertyPerformer : PropertyPerformer
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AggregationKindPropertyPerformer() : base("@aggregationKind")
        {
        }

        /// <summary>
        /// Gets the value of the property with the specified name of the specified element. The method
        /// returns <tt>null</tt> if the specified element is no entity.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <returns>
        /// property value
        /// </returns>
        protected override string GetValue(Element element, string propName)
        {
            // Elements that are not entities have no aggregation kind and yield null.
            Entity ent = element as Entity;
            if (ent == null)
            {
                return null;
            }

            string propValue = null;
            propValue = base.GetValue(element, propName);
            // Any value other than composite or shared, including null or a deprecated kind, is
            // shown as none.
            if ((propValue != "$aggregationComposite") &&
                (propValue != "$aggregationShared"))
            {
                propValue = "$aggregationNone";
            }
            return propValue;
        }

        /// <summary>
        /// Sets the value for the property with the specified name of the specified element and returns the property.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <param name="template">template</param>
        /// <returns>
        /// property
        /// </returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Property result = null;
            // None is stored as null, so the entity never keeps an explicit none value.
            if ("$aggregationNone" == propValue)
            {
                result = base.SetValue(element, propName, null, template);
            }
            else
            {
                result = base.SetValue(element, propName, propValue, template);
            }
            return result;
        }
    }
}
