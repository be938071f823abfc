/*
 * Creates links from interaction objects and adds the structure a message needs. A standard paste
 * goes straight to the base performer. A collaboration link is created only when none exists yet
 * for the destination. A message link first makes sure a collaboration link exists to the
 * destination's owning object; CreateMessage then picks or creates a source activation, fills a
 * link template with order and chain numbers, and creates the message under that activation.
 */
using System;
using System.Collections;

using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class ObjectCreateLinkPerformer : DMCreateLinkPerformer
	{
		protected override UniqueNameDescriptor Create ( Entity parent, string childMetaclass, Entity template, Entity source, Entity destination )
		{
			if ( InteractionModelUtil.IsStandardPaste( template ) )
			{
				// handle standard paste
				return base.Create( parent, childMetaclass, template, source, destination );
			}

			UniqueNameDescriptor result = null;
			switch ( childMetaclass )
			{
			case "Collaboration Link":
				// When a collaboration link to the destination already exists, result stays null
				// and nothing is created.
				if ( !InteractionModelUtil.CheckForCollaborationLink( parent, destination ) )
				{
					 result = base.Create( parent, childMetaclass, template, source, destination );
				}
				break;
			case "Message Link":
				Entity parentObject = InteractionModelUtil.FindParentByMetaclass( destination, "Object", true );
				if ( !InteractionModelUtil.CheckForCollaborationLink( parent, parentObject ) )
				{
					// This collaboration link is a side effect, and its descriptor is not
					// returned.
					parent.createChildEntity( "Collaboration Link", CreateLinkTemplate( parent, parentObject ) );
				}
				result = CreateMessage( parent, childMetaclass, template, source, destination );
				break;
			default:
				result = base.Create( parent, childMetaclass, template, source, destination );
				break;
			}
			return result;
		}

		/// <summary>
		/// The template must not be null here. Its "ElementProperties" table, or a fresh one, is
		/// shared with the link template, so numbers written into the table afterwards still reach
		/// the created link.
		/// </summary>
		private UniqueNameDescriptor CreateMessage ( Entity parent, string childMetaclass, Entity template, Entity source, Entity destination )
		{
			Entity activation = null, linkTemplate = null;
			Hashtable elementProperties = template.getObjectPropertyValue( "ElementProperties" ) as Hashtable;
			if (elementProperties == null)
			{
				elementProperties = new Hashtable();
			}
			// A missing "Source_Order" converts to 0, the same as an explicit 0, and selects the
			// from-the-object path; any other value is used as a ready activation order.
			int nsrcOrder = Convert.ToInt32(template.getPropertyValue( "Source_Order" ));
			
			#region Source activation and link template
			bool bTrueRecursive = nsrcOrder == 0;
			
			if ( bTrueRecursive )
			{
				Entity sourceBoundActivation = InteractionModelUtil.GetBottomActivationWithPredecessor( parent );
				object omi = template.getObjectPropertyValue("@ChainNumber");
				
				//is a recursive message!
				if ( sourceBoundActivation != null && omi == null )
				{
					activation = sourceBoundActivation;
					destination = InteractionModelUtil.FindDestinationActivation( destination, activation );
					
					int nmOrder = InteractionModelUtil.GetAvailableMessageOrder( activation );
					int nsOrder = InteractionModelUtil.GetAvailableActivationOrder( activation );
					int ndOrder = InteractionModelUtil.GetAvailableActivationOrder( destination );
					
					linkTemplate = CreateLinkTemplate( activation, destination );
					linkTemplate.setObjectPropertyValue("ElementProperties",elementProperties);
					elementProperties["@OrderNumber"] = nmOrder.ToString();
					((OpenAPI3.Model.Elements.PropertyMap)linkTemplate).setPropertyValue("Source_Order", nsOrder.ToString() );
					((OpenAPI3.Model.Elements.PropertyMap)linkTemplate).setPropertyValue("Destination_Order", ndOrder.ToString() );
				}
				else
				{
					// Otherwise a new chain starts: it takes the next free chain number in the
					// interaction container and a new activation on the parent at the next free
					// order.
					int i_iModelChainNumber_l = InteractionModelUtil.GetAvailableChainNumber(InteractionModelUtil.GetInteractionContainer(parent));
					int i_iNewSourceOrder_l = InteractionModelUtil.GetAvailableActivationOrder( parent );
					int i_iDestOrder_l = InteractionModelUtil.GetAvailableActivationOrder( destination );
	
					activation = InteractionModelUtil.CreateActivation( parent, i_iNewSourceOrder_l );
	
					linkTemplate = CreateLinkTemplate( activation, destination );
					linkTemplate.setObjectPropertyValue("ElementProperties",elementProperties);
					elementProperties["@ChainNumber"] = i_iModelChainNumber_l.ToString();
					((OpenAPI3.Model.Elements.PropertyMap)linkTemplate).setPropertyValue("Source_Order", i_iNewSourceOrder_l.ToString() );
					((OpenAPI3.Model.Elements.PropertyMap)linkTemplate).setPropertyValue("Destination_Order", i_iDestOrder_l.ToString() );
				}
			}
			else
			{
				// On the explicit-order path, the destination order, "Ref_Chain_Number" and
				// "Actual_Diagram_Id" are copied verbatim from the incoming template.
				activation = InteractionModelUtil.CreateActivation( parent, nsrcOrder );

				linkTemplate = CreateLinkTemplate( activation, destination );
				linkTemplate.setObjectPropertyValue("ElementProperties",elementProperties);
				string strDestOrder= template.getPropertyValue("Destination_Order");
				((OpenAPI3.Model.Elements.PropertyMap)linkTemplate).setPropertyValue("Destination_Order", strDestOrder );
				((OpenAPI3.Model.Elements.PropertyMap)linkTemplate).setPropertyValue("Source_Order", nsrcOrder.ToString() );
				((OpenAPI3.Model.Elements.PropertyMap)linkTemplate).setPropertyValue("Ref_Chain_Number", template.getPropertyValue("Ref_Chain_Number") );
				((OpenAPI3.Model.Elements.PropertyMap)linkTemplate).setPropertyValue("Actual_Diagram_Id", template.getPropertyValue("Actual_Diagram_Id") );
			}
			#endregion
			
			activation.createChildEntity( "Message Link", linkTemplate );
			// The descriptor is read back from "$UNDescriptor" on the link template after
			// creation; the as cast yields null when nothing usable was stored there.
			return linkTemplate.getObjectPropertyValue("$UNDescriptor") as UniqueNameDescriptor;
		}
	}
}
