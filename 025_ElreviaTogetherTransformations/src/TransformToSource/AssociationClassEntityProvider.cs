/*
 * Creates an entity from a design entity and returns a map from design entities to the entities
 * created for them. It pairs the two entities themselves and, when both have one, the destinations
 * of their association-class connector aspects.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Transformations.TransformToSource
{
    internal class AssociationClassEntityProvider : SimpleEntityProvider
    {
        public AssociationClassEntityProvider(string creationType)
            : base(creationType, true)
        {
        }

        public override Hashtable createEntity(Entity designEntity, ISCICreator creator)
        {
            // Stays empty when createSingleEntity returns null, so callers get no mappings in that
            // case.
            Hashtable processedEntity = new Hashtable();
            Entity createdEntity = this.createSingleEntity(designEntity, creator);

            if (createdEntity != null)
            {
                processedEntity[designEntity] = createdEntity;

                Entity designAssoc = this.getAssocAspect(designEntity);
                Entity designAssocAspect = this.getAssocAspect(createdEntity);
                // The aspect pair is added only when both sides have one.
                if (designAssoc != null && designAssocAspect != null)
                {
                    processedEntity[designAssoc] = designAssocAspect;
                }
            }

            return processedEntity;
        }

        private Entity getAssocAspect(Entity entity)
        {
            EntityEnumeration ee = entity.childEntities();
            while (ee.hasMoreElements())
            {
                Entity child = ee.next();
                // Only the first matching child counts. Its Destination is returned, or null if it
                // is not an Entity.
                if (child.getUniqueName().getMetaclass().Equals("AssociationClassConnectorAspect"))
                {
                    return child.Destination as Entity;
                }
            }
            return null;
        }
    }
}
