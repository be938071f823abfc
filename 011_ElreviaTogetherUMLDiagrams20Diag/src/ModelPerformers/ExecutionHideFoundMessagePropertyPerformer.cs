using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Given properties performer for handling hide found execution property within the Sequence Diagram.
    /// </summary>
    internal class ExecutionHideFoundMessagePropertyPerformer : BooleanPropertyPerformer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionHideFoundMessagePropertyPerformer"/> class.
        /// </summary>
        /// <param name="propName">The property name to check. 
        /// This name will be used for getting/setting property values 
        /// when working with info (it can be modified).</param>
        internal ExecutionHideFoundMessagePropertyPerformer(string propName) : base(propName)
        {
        }

        /// <summary>
        /// See <see cref="PropertyPerformer.GetValue"/>
        /// </summary>
        /// <param name="element">The model element.</param>
        /// <param name="propName">The name of the property.</param>
        /// <returns>Property value.</returns>
        protected override string GetValue(Element element, string propName)
        {
            return base.GetValue(element, propName);
        }

        /// <summary>
        /// Can we set the value for the property?
        /// </summary>
        /// <param name="element">The model element</param>
        /// <param name="propName">The property</param>
        /// <param name="propValue">The property value</param>
        /// <param name="template">Property template for element</param>
        /// <returns>
        /// <code>true</code> if property can be set.
        /// </returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            // The flag can be set only on found executions, and only when the base boolean check
            // also passes.
            return InteractionModelHelper.IsFoundExecution(ModelSearchHelper.GetEntity(element)) && base.CanSetValue(element, propName, propValue, template);
        }

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="element">The model element.</param>
        /// <param name="propName">The property name.</param>
        /// <param name="propValue">The property value.</param>
        /// <param name="template">Property templete for element.</param>
        /// <returns></returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Property p = base.SetValue(element, propName, propValue, template);
            // The "$name" cache entry on the send invocation is cleared after the change, so its
            // cached name is recomputed rather than left stale. The cast assumes the invocation
            // implements PropertyCache.
            Entity sendInvocation = InteractionModelHelper.GetSendInvocation(ModelSearchHelper.GetEntity(element));
            (sendInvocation as OpenAPI3.Model.Extension.Cache.PropertyCache).ClearPropertyCache("$name");

            return p;
        }       
    }
}
