/*
 * Forwards the move action to an abstract post-move hook. It passes the moved entity, its old uin
 * string, its former parent and the parent reference. The result is null in every case, and other
 * actions do nothing.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.ModelBasics.BasicPerformers
{
	public abstract class BasicPostMovePerformer : IPerformer
	{
		#region IPerformer Members

		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			Object result = null;
			switch (nAction)
			{
				case PerformerAction.Action_Move:
					// Entries of the wrong type reach the hook as null through the as casts.
					PostMove(data[0] as Entity, data[1] as String, data[2] as Entity, data[3] as Reference);
					break;
			}
			return result;
		}

		protected abstract void PostMove(Entity movedEntity, string oldUin, Entity oldParent, Reference parentReference);

		#endregion
	} //BasicPostMovePerformer
}
