/*
 * Represents a case block event: it wraps an existing entity or, from a predecessor, creates a new
 * statement block of type "case", and keeps its expression in that entity's properties. accept
 * dispatches to the visitor's case-block method.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events {
	public class SdaCaseBlockImpl : SdaAbstractBlockImpl, SdaCaseBlock {
		#region	get, set
        /// <summary>
        /// Wraps an existing block without creating a new one.
        /// </summary>
        public SdaCaseBlockImpl(Entity initEntity) {
            this.CorrespondingElement = initEntity;
        }

		public string Expression {
			get {
				return getProperty(Elrevia.Together.OpenAPI3.SDA.SdaProperties.EXPRESSION);
			}
			set {
				setProperty(Elrevia.Together.OpenAPI3.SDA.SdaProperties.EXPRESSION, value);
			}
		}

		public override SdaEventType Type {
			get {
				return SdaEventType.CASE_BLOCK;
			}
		}
		#endregion
		
		public SdaCaseBlockImpl(SdaProcessingEventImpl predecessorEvent) : base(predecessorEvent, "case") {
		}


		public override Object accept(SdaProcessingEventVisitor visitor, Object o, string lang) {
            return visitor.visitCaseBlock(this, o, lang);
		}
	}//end SdaCaseBlockImpl
}
