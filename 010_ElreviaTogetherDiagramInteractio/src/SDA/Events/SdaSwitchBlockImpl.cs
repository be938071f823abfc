/*
 * Wraps a switch block event, either around an existing diagram element or as a new block that the
 * base class creates after a predecessor with the kind "switch"; Expression lives in the element's
 * EXPRESSION property, and accept dispatches to visitSwitchBlock.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events
{
    public class SdaSwitchBlockImpl : SdaAbstractBlockImpl, SdaSwitchBlock
    {
        /// <summary>
        /// Wraps an existing element; nothing is created in the model.
        /// </summary>
        public SdaSwitchBlockImpl(Entity initEntity)
        {
            CorrespondingElement = initEntity;
        }

        public SdaSwitchBlockImpl(SdaProcessingEventImpl predecessorEvent) :
            base(predecessorEvent, "switch")
        {
        }

        public string Expression
        {
            get
            {
                return getProperty(SdaProperties.EXPRESSION);
            }
            set
            {
                setProperty(SdaProperties.EXPRESSION, value);
            }
        }

        public override SdaEventType Type
        {
            get
            {
                return SdaEventType.Switch;
            }
        }

        public override object accept(SdaProcessingEventVisitor visitor, object o, string lang)
        {
            return visitor.visitSwitchBlock(this, o, lang);
        }
    }
}
