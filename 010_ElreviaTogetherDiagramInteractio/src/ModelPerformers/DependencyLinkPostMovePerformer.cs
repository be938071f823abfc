/*
 * After a dependency link moves, messages are rebound on the new parent and on the old parent
 * whenever that parent is an Object.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class DependencyLinkPostMovePerformer : BasicPostMovePerformer
	{
	
	    public DependencyLinkPostMovePerformer()
	    {
	    }
		
		protected override void PostMove(Entity movedEntity, string oldUin, Entity oldParent, Reference parentReference)
		{
			Entity newParent = ((Element) movedEntity).getParent();
			if (((Element) newParent).getUniqueName().getMetaclass() == "Object")
				ActionUtil.RebindMessages(newParent);
				
			// This check is independent of the one above, so when both parents are Objects, both
			// are rebound.
			if (((Element) oldParent).getUniqueName().getMetaclass() == "Object")
				ActionUtil.RebindMessages(oldParent);
		}
	}
}
