/*
 * Controls creating a message link from an activation. CanCreate first defers to the base check.
 * It then accepts templates marked as copy, standard paste, participant assignment or
 * reinstantiation. Otherwise it rejects a parent that lacks a predecessor but has outgoing chain
 * messages, an anchored activation, or an unsuitable destination. Create makes sure a
 * collaboration link joins the two owning objects and a destination activation exists, and it
 * stores the resolved destination order on the template. BeforeCommit reads that order together
 * with the template's chain or order number to renumber messages and activations, then copies
 * reference-chain properties onto the new message.
 */
using System;
using System.Collections;

using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class ActivationCreateMessagePerformer : DMCreateLinkPerformer
	{
		/// <summary>
		/// The early returns for flagged templates skip all predecessor, anchor and destination
		/// checks.
		/// </summary>
		protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			if(!base.CanCreate(parent, childMetaclass, template, source, destination))
				return false;
			
			// in interaction model elements have to be recreated
			if(template != null)
			{
				// Any non-null value of this property accepts the creation immediately.
				string isCopyingInProgress = template.getPropertyValue("Copying_Un_Progress");
				if(isCopyingInProgress != null)
					return true;
				
				if(InteractionModelUtil.IsStandardPaste(template) == true) // paste performers are not interested in instantiating the model element
					return true;
				
				if(template.getObjectPropertyValue("setParticipant") != null)
					return true;
				
				if(template.getObjectPropertyValue("DSElement") != null) // reinstantiation from sequence
					return true;
			}
			
			// Only the first matching branch applies. A null destination skips the destination
			// checks and leaves the result valid.
			bool isValid = true;
			
			// only if it's a pasting -> no creation via pallet
			if( InteractionModelUtil.HasPredecessor(parent) == false
			 && InteractionModelUtil.HasOutgoingChainMessages(parent) == true)
				isValid = false;
			
			// if message is pointing to an executing activation in the bottom of the fragment
			else if(parent.getObjectPropertyValue("Anchor_Activation") != null)
				isValid = false;
			
			// checks validity of new message link according to destination
			else if(destination != null)
			{
				// Object destinations use the object validator, while Activation and Conditional
				// Block destinations share the activation validator. Any other metaclass is
				// rejected.
				if("Object".Equals(destination.getUniqueName().getMetaclass()) == true)
				{
					string layoutStyle = "Sequence";
					if(layoutStyle != null && layoutStyle.Equals("Sequence") == true)
						if(InteractionToolUtil.IsNewMessageSupplierObjectValid(source, destination) == false) {
							isValid = false;
						}
				}
				else if("Activation".Equals(destination.getUniqueName().getMetaclass()) == true)
				{
					if(InteractionToolUtil.IsNewMessageSupplierActivationValid(source, destination) == false)
						isValid = false;
				}
				else if("Conditional Block".Equals(destination.getUniqueName().getMetaclass()) == true)
				{
					if(InteractionToolUtil.IsNewMessageSupplierActivationValid(source, destination) == false)
						isValid = false;
				}
				else
					isValid = false;
			}
				
			return isValid;
		}
		
		/// <summary>
		/// Outside a standard paste, template is dereferenced without a null check, so it must be
		/// non-null here.
		/// </summary>
		protected override UniqueNameDescriptor Create (Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			if(InteractionModelUtil.IsStandardPaste(template) == true) // paste performers are not interested in instantiating the model element
				return base.Create (parent, childMetaclass, template, source, destination);
			
			Entity sourceObject = (Entity) InteractionModelUtil.FindParentByMetaclass(parent, "Object", false);
			Entity destinationObject = (Entity) InteractionModelUtil.FindParentByMetaclass(destination, "Object", true);
			
			// A collaboration link is created only when the message is not being reinstantiated
			// and no link yet joins the two objects.
			if(template.getObjectPropertyValue("DSElement") == null
			   && InteractionModelUtil.CheckForCollaborationLink(sourceObject, destinationObject) == false)
				// creates a collab link automatically
				sourceObject.createChildEntity("Collaboration Link", CreateLinkTemplate(sourceObject, destinationObject));
			
			return CreateMessage(parent, childMetaclass, template, source, destination); // creation of Message
		}
		
		protected override void BeforeCommit(Entity newEntity, Entity template)
		{
			if(InteractionModelUtil.IsStandardPaste(template) == true) // paste performers are not interested in instantiating the model element
			{
				base.BeforeCommit (newEntity, template);
				return;
			}
			
			// The new message's destination records the message's uin as its predecessor. A
			// VetoException is swallowed so that a refused property change does not stop the
			// commit.
			Entity link = newEntity.Destination as Entity;
			try
			{
				link.setPropertyValue("@PredecessorUin", newEntity.getUniqueName().getUin());
			}
			catch(VetoException)
			{
			}
			
            base.BeforeCommit(newEntity, template);

            // The numbers come from the template's "ElementProperties" table, or from an empty
            // table if there is none. If neither number is present, only the base commit has run.
            Hashtable properties = (template != null) ? template.getObjectPropertyValue("ElementProperties") as Hashtable : null;
            if (properties == null)
                properties = new Hashtable();

            // recupera numeri della generazione
            string chainNumberStr = properties["@ChainNumber"] as string;
            string orderNumberStr = properties["@OrderNumber"] as string;

            if (chainNumberStr == null && orderNumberStr == null)
                return;

            Entity containerObject = ((Element) newEntity).getParent();
            InteractionModelUtil.GetPredecessorMessage(containerObject);

            // A missing number becomes 0, and a chain number of 0 marks an order-based message.
            // For example, with no "@ChainNumber" and "@OrderNumber" "3", isChainMessage is false
            // and order 3 is validated in the container object. A non-numeric string throws
            // FormatException.
            int chainNumber = (chainNumberStr != null) ? Convert.ToInt32(chainNumberStr) : 0;
            int orderNumber = (orderNumberStr != null) ? Convert.ToInt32(orderNumberStr) : 0;
            bool isChainMessage = (chainNumber != 0);

            if (isChainMessage)
            {
                // Chain numbers are validated across the whole interaction, while order numbers
                // and statement order numbers are validated within the containing object.
                Entity interaction = InteractionModelUtil.GetInteractionContainer(containerObject);
                InteractionModelUtil.ValidateMessageChainNumbers(interaction, chainNumber, true);
            }
            else
            {
                InteractionModelUtil.ValidateMessageOrderNumbers(containerObject, orderNumber, true);
                InteractionModelUtil.ValidateStatementOrderNumbers(containerObject, true);
            }

            int sourceNumber;
            if(isChainMessage) // then also activations have set their executions
            {
	            // Convert.ToInt32 turns a missing string into 0. The source activation is
	            // renumbered only for chain messages with a positive order.
	            sourceNumber = System.Convert.ToInt32(template.getPropertyValue("Source_Order"));
            	if(sourceNumber > 0) // after new model import source order may not have always a value - e.g. for sender
            	{
	            	Entity source = newEntity.Source as Entity;
	            	InteractionModelUtil.ValidateActivationOrderNumbers(source, sourceNumber, true);
            	}            		                
            }
            
            // This reads the value that CreateMessage wrote back into the template. Zero or a
            // negative value skips renumbering the destination activation.
            int destinationNumber = System.Convert.ToInt32(template.getPropertyValue("Destination_Order"));
            if(destinationNumber > 0) // after new model import destination order may not have always a value - e.g. for sender
            {
            	Entity destination = newEntity.Destination as Entity;
	            InteractionModelUtil.ValidateActivationOrderNumbers(destination, destinationNumber, true);            	
            }

            try
            {
                // The number is written on the new message only under the key that matches its
                // kind. A veto is ignored.
                if(isChainMessage)
                    ((PropertyMap) newEntity).setPropertyValue("@ChainNumber", chainNumberStr);
                else
                    ((PropertyMap) newEntity).setPropertyValue("@OrderNumber", orderNumberStr);
            }
            catch(VetoException)
            {
            }

            Entity sourceAsObject = InteractionModelUtil.FindParentByMetaclass(link, "Object", false);
            // Creation and destruction properties are revalidated only when the link's direct
            // parent is the Object found for it.
            if (sourceAsObject == ((Element) link).getParent())
                InteractionModelUtil.ValidateCreationDestructionProperties(sourceAsObject);

            // Both reference properties are copied only when "Ref_Chain_Number" is present on the
            // template.
            string actualDiagramID = template.getPropertyValue("Ref_Chain_Number");
            if (actualDiagramID != null)
            {
            	newEntity.setObjectPropertyValue("Ref_Chain_Number", actualDiagramID);
            	newEntity.setObjectPropertyValue("Actual_Diagram_Id", template.getPropertyValue("Actual_Diagram_Id"));
            }
		}
		
		/// <summary>
		/// A missing "Destination_Order" is passed as -1. CreateDestinationActivation can change it
		/// through ref, and the result is written back to the template for BeforeCommit. The
		/// message then targets the returned activation instead of the original destination.
		/// </summary>
		UniqueNameDescriptor CreateMessage(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			if(template.getObjectPropertyValue("DSElement") != null) // reinstantiation from sequence
				return base.Create (parent, childMetaclass, template, source, destination);
			
			object destOrderNumberStr = template.getPropertyValue("Destination_Order");
			int destOrderNumber = -1;
			if(destOrderNumberStr != null)
				destOrderNumber = Convert.ToInt32(destOrderNumberStr);
			
			Entity destActivation = InteractionModelUtil.CreateDestinationActivation(destination, parent, ref destOrderNumber);
			template.setPropertyValue("Destination_Order", destOrderNumber.ToString()); // commit order
			
			return base.Create (parent, childMetaclass, template, source, destActivation);
		}
	}
}
