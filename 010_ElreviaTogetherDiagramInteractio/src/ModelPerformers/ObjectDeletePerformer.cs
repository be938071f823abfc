/*
 * Deletes an interaction object by first deleting each child whose metaclass is "Activation" and
 * which is not already deleted, then running the base deletion; other child kinds are left to the
 * base performer.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class ObjectDeletePerformer : DMDeletePerformer
	{
		protected override bool Delete(Entity objectus)
		{
			EntityEnumeration entityEnumeration = objectus.childEntities();
			while ( entityEnumeration.hasMoreElements() )
			{
				Entity activation = entityEnumeration.next();
				if( "Activation" == activation.getUniqueName().getMetaclass() && !activation.isDeleted())
				{
					activation.delete();
				}
			}
			return base.Delete( objectus );
		}
	}
}
