/*
 * Represents a finally block event: constructed from a predecessor it creates a statement block of
 * type "finally" under the predecessor's element, or it wraps an existing entity, and accept
 * routes it to the visitor's finally-block method.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events {
	public class SdaFinallyBlockImpl : SdaAbstractBlockImpl, SdaFinallyBlock {
		#region	get, set
        public SdaFinallyBlockImpl(Entity initEntity) {
            this.CorrespondingElement = initEntity;
        }

		public override SdaEventType Type {
			get {
				return SdaEventType.FINALLY_BLOCK;
			}
		}
		#endregion
		
		public SdaFinallyBlockImpl(SdaProcessingEventImpl predecessorEvent) : base(predecessorEvent, "finally") {
		}

		public override Object accept(SdaProcessingEventVisitor visitor, Object o, string lang) {
            return visitor.visitFinallyBlock(this, o, lang);
		}
	}//end SdaFinallyBlockImpl
}
