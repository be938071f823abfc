using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    using Elrevia.Together.DesignModel.DSModel;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    /// <summary>
    /// Provides propertyperformer for "$referencedUin" property of references.
    /// </summary>
    public class ReferencedUinPropertyPerformer : PropertyPerformer
    {
        /// <summary>
        /// Initializes a new instance of the ReferencedUinPropertyPerformer class.
        /// </summary>
        public ReferencedUinPropertyPerformer()
            : base("$referencedUin")
        {

        }

        /// <summary>
        /// Gets value from property. #param name="element" Element to check. #param name="propName" property name.
        /// </summary>
        /// <returns>Value from property.</returns>
        protected override string GetValue(Element element, string propName)
        {
            string result = null;
            IDSElement dselement = DMPerformerUtil.FindDSElement(element);
            if (dselement != null)
            {
                // This returns null when the element has no design-model counterpart.
                result = DSUtils.UinHelper.getReferencedUin(dselement);
            }

            return result;
        }
    }
}
