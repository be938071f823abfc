using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Given properties performer for handling return link property within the Sequence Diagram Diagram.
    /// </summary>
    internal class ExecutionReturnLinkPropertyPerformer : PropertiesPerformer
    {
        /// <summary>
        /// See <see cref="PropertyPerformer.GetValue"/>
        /// </summary>
        /// <param name="element">The model element.</param>
        /// <param name="propName">The name of the property.</param>
        /// <returns>Property value.</returns>
        protected override string GetValue(Element element, string propName)
        {
            // The property can be read through either a reference or the entity itself; both
            // resolve to the execution entity.
            Entity execution;
            if (element is Reference)
            {
                execution = (element as Reference).getEntity();
            }
            else
            {
                execution = element as Entity;
            }
            
            Entity sendInvocation = InteractionModelHelper.GetSendInvocation(execution);
            // The reply flag is stored on the send invocation, not on the execution, so the
            // execution and its message always share one value.
            return sendInvocation.getPropertyValue("sd20_reply_message_exists");
        }

        /// <summary>
        /// Can we set the value for the return link property?
        /// </summary>
        /// <param name="element">The model element</param>
        /// <param name="sPropertyName">The property</param>
        /// <param name="propValue">The property value</param>
        /// <param name="template">Property template for element</param>
        /// <returns><code>true</code> if property can be set.</returns>
        protected override bool CanSetValue(Element element, string sPropertyName, string propValue, Element template)
        {
            // Every value is accepted, and no validation happens before SetValue writes to the
            // send invocation.
            bool result = true;
            return result;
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
            Entity execution;
            if (element is Reference)
            {
                execution = (element as Reference).getEntity();
            }
            else
            {
                execution = element as Entity;
            }
            
            Entity sendInvocation = InteractionModelHelper.GetSendInvocation(execution);
            return sendInvocation.setPropertyValue("sd20_reply_message_exists", propValue);
        }
    }
}
