using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	/// <summary>
	/// Deletes an activation together with its non-activation children and, where allowed, the
	/// message that starts it.
	/// </summary>
	public class ActivationDeletePerformer : DMDeletePerformer
	{
		protected override bool Delete(Entity activation)
		{
			if(activation == null || activation.isDeleted() == true)
				return true;
			
			// removes references for ExtendedActivation if there is not deletion of main activation
			int anchorUin = InteractionModelUtil.GetObjectPropertyValueAsInteger(activation, "Anchor_Activation");
			// -1 means the activation is not an extension of another one; otherwise it is unlinked
			// from its main activation first.
			if(anchorUin != -1)
			{
				Entity mainActivation = ModelAccess.getInstance().findElement(anchorUin) as Entity;
				InteractionModelUtil.RemoveBranchedActivation(mainActivation, activation);
			}
			
			// delete sub-children
			bool isOwnDeletion =
				InteractionModelUtil.CheckDeleteCategory(activation, DeleteBehaviors.SRC_ACT) == false;
			// delete also the outgoing messages from the statement
			bool isDependentDeletion =
				InteractionModelUtil.CheckDeleteCategory(activation, DeleteBehaviors.ACTIVATION) == false;
			
			// Each child deleted here is marked with category 2, so its own deletion knows what
			// triggered it.
			if(isOwnDeletion == true)
			{				
				EntityEnumeration en = activation.childEntities();
				while(en.hasMoreElements() == true)
				{
					Entity subNode = en.next();
					if("Activation" != subNode.getUniqueName().getMetaclass() && subNode.isDeleted() == false)
					{
						((Element) subNode).setObjectPropertyValue("DeleteCategory", DeleteBehaviors.ACTIVATION);
						((Element) subNode).delete();
					}
				}
			}
			
			// messages are not deleted if they're implicated objects of other messages
			if(isDependentDeletion == true && activation.getObjectPropertyValue("Anchor_Activation") == null) // just outgoing messages of statement ( "null" needed to skip activation of ExtendedMessages)
			{
				// The incoming message is marked with category 1 before deletion so it can tell it
				// was deleted because of its activation.
				Entity prevMessage = (Entity) InteractionModelUtil.GetPredecessorMessage(activation);
				if(prevMessage != null && prevMessage.isDeleted() == false)
				{
					prevMessage.setObjectPropertyValue("DeleteCategory", DeleteBehaviors.SRC_ACT);
					prevMessage.delete();
				}
			}
			
			return base.Delete(activation);
		}
	}
}
