/*
 * Represents an if event: from a predecessor it creates a statement block of type "if", or it
 * wraps an existing entity, and its expression lives in that entity's properties. The else branch
 * is held in the ElseEvent field, which SdaElseEventImpl sets when built from this event; accept
 * dispatches to the visitor's conditional-branching method.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events {
	public class SdaConditionalBranchingImpl : SdaAbstractBlockImpl, SdaIfEvent {
		#region	get, set
        public SdaConditionalBranchingImpl(Entity initEntity) {
            this.CorrespondingElement = initEntity;
        }

        public SdaElseEvent ElseEvent {
			get {
				return elseEvent;
			}
			set {
				elseEvent = value;
			}
		}

		public override SdaEventType Type {
			get {
				return SdaEventType.CONDITIONAL_BRANCHING;
			}
		}

		public string Expression {
			get {
				return getProperty(Elrevia.Together.OpenAPI3.SDA.SdaProperties.EXPRESSION);
			}
			set {
				setProperty(Elrevia.Together.OpenAPI3.SDA.SdaProperties.EXPRESSION, value);
			}
		}
		#endregion
		
		public SdaConditionalBranchingImpl(SdaProcessingEventImpl predecessorEvent) : 
			base(predecessorEvent, "if") {
		}


		public override Object accept(SdaProcessingEventVisitor visitor, Object o, string lang) {
            return visitor.visitConditionalBranching(this, o, lang);
		}
		private SdaElseEvent elseEvent = null;
	}//end SdaConditionalBranchingImpl
}
