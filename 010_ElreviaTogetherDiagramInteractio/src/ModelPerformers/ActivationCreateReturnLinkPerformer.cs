using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	/// <summary>
	/// Creates a return link that goes back to the source of the message that started the parent
	/// activation.
	/// </summary>
	public class ActivationCreateReturnLinkPerformer : DMCreateLinkPerformer
	{
		protected override bool CanCreate (Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			bool isValid = base.CanCreate(parent, childMetaclass, template, source, destination);
			bool isInvalidCase = false;
			
			if(isValid == true && InteractionModelUtil.IsStandardPaste(template) == false) // paste performers are not interested in instantiating the model element
			{
				if(template.getObjectPropertyValue("setParticipant") != null)
					return true;
				
				// A return is only allowed for an activation that has an incoming message and no
				// return link yet.
				if(InteractionModelUtil.HasPredecessor(parent) == false
				|| InteractionModelUtil.HasReturnLink(parent) == true)
					isInvalidCase = true;
			}
						
			return isInvalidCase == false ? isValid : false;
		}
		
		protected override UniqueNameDescriptor Create (Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			if(InteractionModelUtil.IsStandardPaste(template) == true) // paste performers are not interested in instantiating the model element
				return base.Create (parent, childMetaclass, template, source, destination);
			
			// setting source of return link as parent of the existing message
			Entity predMessage = (Entity) InteractionModelUtil.GetPredecessorMessage(parent);
			// The return always ends at the predecessor message's source; a destination that
			// matches it leaves the target unchanged.
			Entity predMessageSource = predMessage.Source as Entity;
			// valid cases: only select predecessor message, only select source activation
			if(destination != null)
				if(destination == predMessageSource)
					predMessageSource = destination;
			
			return base.Create (parent, childMetaclass, template, source, predMessageSource);
		}
		
		protected override void BeforeCommit(Entity newEntity, Entity template)
		{
			base.BeforeCommit (newEntity, template);
			
			if(InteractionModelUtil.IsStandardPaste(template) == true) // paste performers are not interested in instantiating the model element
				return;
			
			if(newEntity != null)
			{
				Entity messageSource = newEntity.Source as Entity;
				Entity link = (Entity) InteractionModelUtil.GetPredecessorMessage(messageSource);
				// Marks the starting message as having a return arrow; the value is only written
				// when it is not already true, and a veto is ignored.
				if(false == bool.TrueString.Equals(link.getPropertyValue("@ReturnArrow")))
				{
					try
					{
						link.setPropertyValue("@ReturnArrow", bool.TrueString);
					}
					catch(VetoException)
					{
					}
				}
			}
		}		
	}
}
