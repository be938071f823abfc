/*
 * Dispatches link actions to virtual hooks: reading a link's source or destination, and checking
 * or setting its participants. By default participant changes are allowed but never carried out,
 * endpoints are null, and unknown actions return null. Subclasses override the hooks they support.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
	public abstract class BasicLinkPerformer : IPerformer
	{
		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			Object result = null;
			switch(nAction)
			{
				case PerformerAction.Action_GetSource:
					result = GetSource(data[0] as Element);
					break;
				case PerformerAction.Action_GetDestination:
					result = GetDestination(data[0] as Element);
					break;
				case PerformerAction.Action_CanSetParticipants:
					// Both participant actions expect the link, new source and new destination in
					// data[0], data[1] and data[2]; the bool results are boxed.
					result = CanSetParticipants(data[0] as Entity, data[1] as Entity, data[2] as Entity);
					break;
				case PerformerAction.Action_SetParticipants:
					result = SetParticipants(data[0] as Entity, data[1] as Entity, data[2] as Entity);
					break;
			}
			return result;
		}

	    protected virtual bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
		{
			return true;
		}
		
	    protected virtual bool SetParticipants(Entity link, Entity newSource, Entity newDest)
		{ return false; }

		protected virtual String GetSource(Element link)
		{
			return null;
		}

		protected virtual String GetDestination(Element link)
		{
			return null;
		}
		
		protected virtual bool IsSelfLink(Entity link)
		{
			bool result = false;
			// String == compares values. With the default hooks both sides are null, so every link
			// counts as a self link until the hooks are overridden.
			if (GetSource(link) == GetDestination(link))
				result = true;
			return result;
		}

		protected virtual Entity GetTemplate(Entity link)
		{
			return null;
		}
		
	} //BasicLinkPerformer
}
