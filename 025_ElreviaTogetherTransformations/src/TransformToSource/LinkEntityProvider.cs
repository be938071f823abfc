/*
 * Builds a link entity from a design link: its source, destination and parent are each resolved
 * through the creator, a link template joins the resolved ends, and the creator adds it under the
 * resolved parent.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Transformations.TransformToSource
{
	class LinkEntityProvider : SimpleEntityProvider
	{
		public LinkEntityProvider(String creationType) : base(creationType, true)
		{		
		}
		
		protected override Entity createSingleEntity(Entity designEntity, ISCICreator creator)
		{ 
			Entity source = creator.createSCIEntity((designEntity.Source) as Entity);
			Entity destination = creator.createSCIEntity((designEntity.Destination) as Entity);
             
			//lets take SCI parent
			Entity sciParent = creator.createSCIEntity(designEntity.getParent());

			// If any of the three ends or the parent fails to resolve, nothing is created and null
			// is returned.
			if (null==sciParent || null == source || destination == null)
			{
				return null;
			}
			
			Entity sciEntity = TemplateHelper.CreateTemplateForLink(source, destination);
			sciEntity.setPropertyValue("$name", designEntity.getPropertyValue("$name"));
			
			// The design entity's name is used both on the template and as the new child's name.
			return creator.createSCIChildEntity(myCreationType, sciParent, sciEntity, designEntity.getPropertyValue("$name"));			           
		}
	}
}
