/*
 * Forwards the post-create action to an abstract hook with the parent, the new child and the
 * template. Other actions are ignored, and the result is null in every case.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;


namespace Elrevia.Together.ModelBasics.BasicPerformers
{
	public abstract class BasicPostCreatePerformer : IPerformer
	{
		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			Object result = null;
			switch (nAction)
			{
				case PerformerAction.Action_PostCreate:
					// Entries that are not entities reach the hook as null through the as casts.
					PostCreate(data[0] as Entity, data[1] as Entity, data[2] as Entity);
					break;
			}
			return result;
		}

		protected abstract void PostCreate(Entity parent, Entity child, Entity template);
	} //BasicPostCreatePerformer
}
