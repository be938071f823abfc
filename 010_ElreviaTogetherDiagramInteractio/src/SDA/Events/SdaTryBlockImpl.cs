/*
 * Wraps a try block event, either around an existing diagram element or as a new block that the
 * base class creates after a predecessor with the kind "try"; accept dispatches to visitTryBlock.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events
{
    public class SdaTryBlockImpl : SdaAbstractBlockImpl, SdaTryBlock
    {
        public SdaTryBlockImpl(Entity initEntity)
        {
            CorrespondingElement = initEntity;
        }

        public SdaTryBlockImpl(SdaProcessingEventImpl predecessorEvent) :
            base(predecessorEvent, "try")
        {
        }

        public override SdaEventType Type
        {
            get
            {
                return SdaEventType.Try;
            }
        }

        public override object accept(SdaProcessingEventVisitor visitor, object o, string lang)
        {
            return visitor.visitTryBlock(this, o, lang);
        }
    }
}
