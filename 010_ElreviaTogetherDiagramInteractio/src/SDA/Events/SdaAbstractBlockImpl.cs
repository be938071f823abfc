/*
 * Base for the statement-block events of a sequence diagram model: building one from a predecessor
 * creates a new statement block entity under the predecessor's element and marks it with a
 * statement type. The message order comes from the count of messages in the enclosing activation,
 * and the statement number is one more than the highest already used by conditional blocks at that
 * message position.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.SDA.Events {
	public abstract class SdaAbstractBlockImpl : SdaProcessingEventImpl {
		public SdaAbstractBlockImpl() : base(null) {
		}

        public SdaAbstractBlockImpl(SdaProcessingEventImpl predecessorEvent, String type) :
            base(predecessorEvent) {
            this.CorrespondingElement = createCorrespondingElement(
                predecessorEvent.CorrespondingElement, type);
        }


        protected virtual Entity createCorrespondingElement(Entity parent, String type) {
            // When the parent is a message link, the block is created under the link's destination
            // instead.
            if ("Message Link".Equals(parent.getUniqueName().getMetaclass())) {
                parent = ((Link) parent).Destination as Entity;
            }
            int msgOrderNumberFound = 0;
            int stmtOrderNumberFound = 0;
            calcAvailStmtNumber(parent, ref msgOrderNumberFound, ref stmtOrderNumberFound);
            Entity stmtBlock = InteractionModelUtil.CreateStatementBlock(parent, msgOrderNumberFound,
                                             stmtOrderNumberFound);
            try
            {
                stmtBlock.setPropertyValue("@StatementType", type);
            }
            catch (VetoException) { }
            return stmtBlock;
        }

        protected virtual void calcAvailStmtNumber(Entity parent, 
			ref int msgOrderNum, ref int stmtOrderNum) {
			
			Entity activation = parent;
            // Climbs to the nearest Activation; parent must lie under one, since the loop stops
            // only there.
            while (!"Activation".Equals(activation.getUniqueName().getMetaclass())) {
                activation = activation.getParent() as Entity;
			}

			msgOrderNum = InteractionModelUtil.CollectMessagesFromActivation(activation).Count;

			EntityEnumeration childs = parent.childEntities();
			while (childs.hasMoreElements()) {
				Entity child = childs.next();
                if ("Conditional Block".Equals(child.getUniqueName().getMetaclass())) {
					int firstParamValue 
                        = System.Convert.ToInt32(child.getPropertyValue("@OrderNumber"));
					int secondParamValue 
                        = System.Convert.ToInt32(child.getPropertyValue("@StmtOrderNumber"));
                    // Example: with 3 messages and sibling conditional blocks numbered (3,1) and
                    // (3,2), stmtOrderNum becomes 2 here and 3 below; blocks at other message
                    // numbers are ignored, and with none found the result is 1.
                    if (firstParamValue == msgOrderNum
                        && secondParamValue > stmtOrderNum) {
						stmtOrderNum = secondParamValue;
					}
				}
			}

			stmtOrderNum = stmtOrderNum + 1;
		}
	}//end SdaAbstractBlockImpl
}
