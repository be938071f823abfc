/*
 * Keeps two reverse indexes from an element's unique-name ID to the IDs of links that start at it
 * and of links that end at it, so an element's links can be found without scanning the model. Each
 * lookup resolves the indexed link IDs back into entities through the model. The remove and update
 * methods use these lookups to clear property caches on the elements at the far end of each link.
 * AddLink and RemoveLink keep both indexes in step as links are added and removed.
 */
using Elrevia.Together.Model3.Elements;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using System.Collections;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Model3.Elements
{	
	internal class LinkBooster {
		public LinkBooster(IModelEx model){
			myModel = model;
		}

		/// <summary>
		/// A null source is ignored. The outgoing links are read from the index before removeKey
		/// runs on the source's ID, so the walk still reaches the destinations of the links whose
		/// entries are being dropped.
		/// </summary>
		public void RemoveSource(Entity source) {
			if(source != null) {
				((PropertyCache)source).ClearPropertyCache(null, true);

				foreach (Entity outLink in GetOutgoingLinks(source)) {
					if(((EntityImpl)outLink).StaticDestination != null) {
						((PropertyCache)((EntityImpl)outLink).StaticDestination).ClearPropertyCache(null, true);
					}
				}
				//clean index
				mySource2Link.removeKey(source.getUniqueName().getID());
			}
		}

		/// <summary>
		/// Mirror of RemoveSource on the destination side: the sources of incoming links have their
		/// caches cleared before the destination's key leaves myDestination2Link.
		/// </summary>
		public void RemoveDestination(Entity destination) {
			if(destination != null) {
				((PropertyCache)destination).ClearPropertyCache(null, true);

				foreach (Entity inLink in GetIncomingLinks(destination)) {
					if(((EntityImpl)inLink).StaticSource != null) {
						((PropertyCache)((EntityImpl)inLink).StaticSource).ClearPropertyCache(null, true);					
					}
				}
				//clean index
				myDestination2Link.removeKey(destination.getUniqueName().getID());				
			}
		}

		/// <summary>
		/// Clears the cache of every link touching the participant with false and the element at
		/// each link's other end with true, then recurses into the cached children of an
		/// EntityImpl, so one call covers a whole subtree.
		/// </summary>
		public void UpdateDependant(Element participant) {
			if(participant != null) {
				foreach(Entity link in GetOutgoingLinks(participant)) {
					((PropertyCache)link).ClearPropertyCache(null, false);
					if(((Link)link).Destination != null) {
						((PropertyCache)((Link)link).Destination).ClearPropertyCache(null, true);
					}
				}
            
				foreach (Entity link in GetIncomingLinks(participant)) {
					((PropertyCache) link).ClearPropertyCache(null, false);
					if ( ((Link)link).Source != null) {
						((PropertyCache)((Link)link).Source).ClearPropertyCache(null, true);
					}
				}

				if(participant is EntityImpl) {
					foreach (EntityImpl child in ((EntityImpl)participant).cachedChildren()) {
						UpdateDependant(child);
					}
				}
			}
		}

		/// <summary>
		/// A link whose source or destination is null is entered only in the index for the end it
		/// has.
		/// </summary>
		public void AddLink(Entity link) {
			Element source = ((EntityImpl)link).GetSourceWithoutBooster();
			Element destination = ((EntityImpl)link).GetDestinationWithoutBooster();
			if(source != null ) {
				mySource2Link.addValue(source.getUniqueName().getID(),((OpenAPI3.Model.Elements.Element)link).getUniqueName().getID());
			}
			if(destination != null ) {
				myDestination2Link.addValue(destination.getUniqueName().getID(),((OpenAPI3.Model.Elements.Element)link).getUniqueName().getID());
			}
		}

		/// <summary>
		/// removeValues gets only the link's ID, not an endpoint key, so the link can be unindexed
		/// without knowing its endpoints.
		/// </summary>
		public void RemoveLink(Entity link) {
			mySource2Link.removeValues(((OpenAPI3.Model.Elements.Element)link).getUniqueName().getID());
			myDestination2Link.removeValues(((OpenAPI3.Model.Elements.Element)link).getUniqueName().getID());
			
			// update cache only if source and destination of link is not deleting
			if(((EntityImpl)link).StaticSource != null) {
				((PropertyCache)((EntityImpl)link).StaticSource).ClearPropertyCache(null, false);
			}
			if(((EntityImpl)link).StaticDestination != null) {
				((PropertyCache)((EntityImpl)link).StaticDestination).ClearPropertyCache(null, false);
			}
		}

		public ICollection GetIncomingLinks(Element destination) {
			ArrayList result = new ArrayList();
			// destination must not be null, since its unique name is read. IDs that no longer
			// resolve to an Entity are skipped, so the result can be shorter than the indexed
			// list. Each call builds a new list.
			foreach(int linkId in myDestination2Link.getValueCollection(destination.getUniqueName().getID())) {
				Entity link = myModel.findElement(linkId) as Entity;	
				if(link != null) {
					result.Add(link);
				}
			}
			return result;
		}

		public ICollection GetOutgoingLinks(Element source) {
			ArrayList result = new ArrayList();
			foreach(int linkId in mySource2Link.getValueCollection(source.getUniqueName().getID())) {
				Entity link = myModel.findElement(linkId) as Entity;	
				if(link != null) {
					result.Add(link);
				}
			}
			return result;
		}
	
		/// <summary>
		/// Turns indexed link IDs back into elements.
		/// </summary>
		private IModelEx myModel;
		private MultivalueHashtable mySource2Link = new MultivalueHashtable(), myDestination2Link = new MultivalueHashtable();

	}
}
