/*
 * Represents an else event. Built from a predecessor, it creates its "else" statement block under
 * the predecessor's parent event rather than the predecessor, so it sits beside the if block, and
 * when that predecessor is a conditional branching it registers itself as that event's ElseEvent.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events {
	public class SdaElseEventImpl : SdaAbstractBlockImpl, SdaElseEvent {
		#region	get, set
        public SdaElseEventImpl(Entity initEntity) {
            this.CorrespondingElement = initEntity;
        }

		public override SdaEventType Type {
			get {
				return SdaEventType.ELSE;
			}
		}
		#endregion
		
		public SdaElseEventImpl(SdaProcessingEventImpl predecessorEvent) : base(predecessorEvent.ParentProcessingEvent as SdaProcessingEventImpl, "else") {
			if (predecessorEvent is SdaConditionalBranchingImpl) {
				(predecessorEvent as SdaConditionalBranchingImpl).ElseEvent = this;
			}
		}

		public override Object accept(SdaProcessingEventVisitor visitor, Object o, string lang) {
            return visitor.visitElseEvent(this, o, lang);
		}
	}//end SdaElseEventImpl
}
