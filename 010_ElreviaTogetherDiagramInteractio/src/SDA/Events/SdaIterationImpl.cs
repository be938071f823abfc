/*
 * Represents every loop event, with the loop kind kept in a field and reported as Type. Built from
 * a predecessor, it sets the parent event, maps the kind to a statement type string and creates
 * the block through the shared numbering logic; the expression is stored in the block's
 * properties.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA.Events {
	public class SdaIterationImpl : SdaAbstractBlockImpl, SdaIteration {
		#region	get, set
        public SdaIterationImpl(Entity initEntity, SdaEventType type)
        {
            this.CorrespondingElement = initEntity;
            this.sdaEventType = type;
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
				return sdaEventType;
			}
		}
		#endregion

		/// <summary>
		/// Uses the parameterless base constructor, so the parent is set here through
		/// ParentProcessingEvent, which also adds this event to the predecessor's children.
		/// </summary>
		public SdaIterationImpl(SdaProcessingEventImpl predecessorEvent, SdaEventType type) {
			ParentProcessingEvent = predecessorEvent;
            string stmtType = "";
            sdaEventType = type;
            // The strings do not all echo the enum names, e.g. WHILE_DO maps to "while_post" and
            // DO_UNTIL to "do_while"; any other kind leaves an empty type string.
            switch (type)
            {
                case SdaEventType.FOR_LOOP:
                    stmtType = "for";
                    break;
                case SdaEventType.WHILE_DO:
                    stmtType = "while_post";
                    break;
                case SdaEventType.DO_WHILE:
                    stmtType = "while";
                    break;
                case SdaEventType.FOREACH_LOOP:
                    stmtType = "foreach";
                    break;
                case SdaEventType.DO_UNTIL:
                    stmtType = "do_while";
                    break;
                case SdaEventType.LOOP_UNTIL:
                    stmtType = "loop_while";
                    break;
            }
            this.CorrespondingElement = createCorrespondingElement(
                predecessorEvent.CorrespondingElement, stmtType);
		}

		public override Object accept(SdaProcessingEventVisitor visitor, Object o, string lang) {
            return visitor.visitIteration(this, o, lang);
		}

		private SdaEventType sdaEventType;
	}//end SdaIterationImpl
}
