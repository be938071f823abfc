/*
 * Represents a catch block event: it wraps an existing entity or, from a predecessor, creates a
 * statement block of type "catch", and stores its parameter among that entity's properties. accept
 * dispatches to the visitor's catch-block method.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events {
	public class SdaCatchBlockImpl : SdaAbstractBlockImpl, SdaCatchBlock {
		#region	get, set
        /// <summary>
        /// Wraps an existing block without creating a new one.
        /// </summary>
        public SdaCatchBlockImpl(Entity initEntity) {
            this.CorrespondingElement = initEntity;
        }

		public string Parameter {
			get {
				return getProperty(Elrevia.Together.OpenAPI3.SDA.SdaProperties.PARAMETER);
			}
			set {
				setProperty(Elrevia.Together.OpenAPI3.SDA.SdaProperties.PARAMETER, value);
			}
		}

		public override SdaEventType Type {
			get {
				return SdaEventType.CATCH_BLOCK;
			}
		}
		#endregion
		
		public SdaCatchBlockImpl(SdaProcessingEventImpl predecessorEvent) : base(predecessorEvent, "catch") {
		}


		public override Object accept(SdaProcessingEventVisitor visitor, Object o, string lang) {
            return visitor.visitCatchBlock(this, o, lang);
		}
	}//end SdaCatchBlockImpl
}
