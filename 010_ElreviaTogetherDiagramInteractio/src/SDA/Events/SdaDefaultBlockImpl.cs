/*
 * Represents a default block event: from a predecessor it creates a statement block of type
 * "default", or it wraps an existing entity, and accept sends it to the visitor's default method.
 * It has no expression of its own, and the inspector hides the condition for this block kind.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events {
	public class SdaDefaultBlockImpl : SdaAbstractBlockImpl, SdaDefaultBlock {
		#region	get, set
        public SdaDefaultBlockImpl(Entity initEntity) {
            this.CorrespondingElement = initEntity;
        }

		public override SdaEventType Type {
			get {
				return SdaEventType.DEFAULT_BLOCK;
			}
		}
		#endregion
		
		public SdaDefaultBlockImpl(SdaProcessingEventImpl predecessorEvent) : base(predecessorEvent, "default") {
		}

		public override object accept(SdaProcessingEventVisitor visitor, object o, string lang) {
            return visitor.visitDefault(this, o, lang);
		}
	}//end SdaDefaultBlockImpl
}
