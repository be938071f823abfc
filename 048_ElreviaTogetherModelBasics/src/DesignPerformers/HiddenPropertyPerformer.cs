/*
 * A boolean property performer that reads from the element's source element whenever
 * getSourceElement returns a different element.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class HiddenPropertyPerformer : BooleanPropertyPerformer
    {
        /// <summary>
        /// Uses the same name for both the public and the inner property.
        /// </summary>
        public HiddenPropertyPerformer( string propName )
            : this( propName, propName )
        {
        }

        public HiddenPropertyPerformer( string propName, string innerPropName )
            : base( propName, innerPropName )
        {
        }

        /// <summary>
        /// When the source differs from the element, its stored property value is returned
        /// directly, bypassing the base GetValue. Otherwise the base class reads the element
        /// itself.
        /// </summary>
        protected override string GetValue( Element element, string propName )
        {
            string result = null;
            Element sourceElem = getSourceElement( element );
            if ( sourceElem != element )
                result = sourceElem.getPropertyValue( propName );
            else
                result = base.GetValue( sourceElem, propName );
            return result;
        }
    }
}
