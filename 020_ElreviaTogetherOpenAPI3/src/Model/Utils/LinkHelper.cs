namespace Elrevia.Together.OpenAPI3.Model.Utils
{
	using System;
	using System.Collections;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

	/// <summary>
	/// A helper class for Link elements.
	/// Provides functional for: etc:
	///		1) determining if a {@link com.elrevia.openapi3.modeling.Element Element} is a Link or not.
	///		2) find all {@link com.elrevia.openapi3.modeling.Link Link}s in a given entity starting with given <code>element</code>.
	///		3) determines if a {@link com.elrevia.openapi3.modeling.Link Link} element has a given participatant.
	/// </summary>
	/// 
	/// <date> 12/9/2003
	/// </date>
	/// <seealso cref="ILinkSearchProvider">
	/// </seealso>
	public class LinkHelper
	{
		public static bool IsLink (Element element)
		{
			Entity entity = element is Reference
				? ((Reference)element).getEntity()
				: element as Entity;

			// A Reference is judged by the entity it points to; any other non-Entity element gives
			// a null entity here.
			MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(entity);
			// The category is compared by string value, since both sides are strings.
			if (metaInfo != null
				&& "Category_Link" == metaInfo.TheMetaCategory)
			{
				return true;
			}
			return false;
		}

		public static bool IsSelfLink (Entity entity)
		{
			Element source = entity.Source;
			Element dest = entity.Destination;
			// Both ends must be set; a link with a missing end is never a self link.
			if (source != null && dest != null && source.Equals(dest))
			{
				return true;
			}
			return false;
		}
	
		/// <summary>
		/// Returns an enumeration of all links in the given root entity which have
		/// the given element as a participant.
		/// </summary>
		/// <param name="rootParent">
		/// the root entity from which we want to search.
		/// </param>
		/// <param name="participant">
		/// a participant which the {@link com.elrevia.openapi3.modeling.Link Link}s must have
		/// </param>
		/// <returns>An enumeration of the links that fit the requirements.</returns>
		public static EntityEnumeration FindLinksWithParticipant(Entity rootParent, Element participant)
		{
			Hashtable links = new Hashtable();
			ArrayList l_entities = new ArrayList();
			// This search always goes through all nested children.
			CollectLinks(rootParent, links, true);

			System.Collections.IEnumerator iter = links.Keys.GetEnumerator(); 
			while(iter.MoveNext())
			{
				Entity link = iter.Current as Entity;
				if (HasParticipant(link, participant))
				{
					l_entities.Add(link);
				}
			}
			return EnumerationConverter.CreateEntityEnumeration(l_entities);
		}

		public static EntityEnumeration FindLinksWithParticipant 
			(Entity rootParent, Entity participant, bool needOutgoing, 
			 bool throughChilds)
		{
			return FindLinksWithParticipant(rootParent, participant, 
				needOutgoing, throughChilds, false);
		}

		public static EntityEnumeration FindLinksWithParticipant
			(Entity rootParent, String participantUin, String linkMetaclass)
		{
			int providers = 
				ourLinkSearchProviders.Count - 1;
			// Providers are tried from the last registered to the first, so a later registration
			// takes priority. Returns null when none applies.
			for (int searchProviderIndex = providers;
					 searchProviderIndex >= 0;
					 searchProviderIndex--)
			{
				ILinkSearchProvider searchProvider = 
					ourLinkSearchProviders[searchProviderIndex] as ILinkSearchProvider;
				if (searchProvider.isApplicable(linkMetaclass))
				{
					// The fixed arguments true, true, false match needOutgoing, throughChilds and
					// throughParticipantChilds in the other overload.
					return searchProvider.findLinks(rootParent, participantUin, 
						true, true, false);
				}
			}
			// The list of registered search providers didnt contain an appropriate one
			return null;
		}

		/// <summary>
		/// Returns an enumeration of all links in the given root entity which have
		/// the given element as a participant.
		/// </summary>
		/// <param name="rootParent">
		/// the root entity from which we want to search.
		/// </param>
		/// <param name="participant">
		/// a participant which the {@link com.elrevia.openapi3.modeling.Link Link}s must have
		/// </param>
		/// <returns>An enumeration of the links that fit the requirements.</returns>
		public static EntityEnumeration FindLinksWithParticipant
			(Entity rootParent, Entity participant, bool needOutgoing, 
			 bool throughChilds, bool throughParticipantChilds)
		{
			Hashtable commons = new Hashtable();
			ArrayList arrTargets = new ArrayList();
			CollectLinks(rootParent, commons, throughChilds);

			System.Collections.IEnumerator iter = commons.Keys.GetEnumerator(); 
			// The Hashtable is only used as a set of links, so each link is looked at once
			// whatever the nesting.
			while(iter.MoveNext())
			{
				Entity link = iter.Current as Entity;
				FindParticipantsForLink(link, participant, arrTargets, 
					needOutgoing, throughParticipantChilds);
			}
			return EnumerationConverter.CreateEntityEnumeration(arrTargets);
		}

		private static void FindParticipantsForLink (Entity link, Entity participant, 
			IList arrTargets,  bool needOutgoing, bool throughParticipantChilds)
		{
			if (HasParticipant (link, participant))
			{
				// When needOutgoing is false, links whose parent has the same unique ID as the
				// participant are left out.
				if (needOutgoing 
					|| link.getParent().getUniqueName().getID() != participant.getUniqueName().getID())
				{
					arrTargets.Add (link);
				}
			}
			if (throughParticipantChilds)
			{
				// The same link is tested against each descendant of the participant, so one link
				// can be added more than once when several descendants take part in it.
				EntityEnumeration targetLinks = participant.children();
				while (targetLinks.hasMoreElements())
				{
					Entity targetLink = targetLinks.next();
					FindParticipantsForLink(link, targetLink, 
						arrTargets, needOutgoing, throughParticipantChilds);
				}
			}
		}

		/// <summary>
		/// Helper method for collecting links in entity, if <code>entity</code> contains nested entities.
		/// </summary>
		/// <param name="entity">
		/// the <code>entity</code> to search in
		/// </param>
		/// <param name="links">
		/// the <code>Hashtable</code> accumulating search results.
		/// </param>
		/// <param name="throughChilds">
		/// indicates wheter to search through all children of <code>entity</code>.
		/// </param>
		public static void CollectLinks 
			(Entity entity, Hashtable links, bool throughChilds)
		{
			// Exclude library imports from the search
			if(entity.getPropertyValue("$libraryImport")!=null)
			{
				// Entities with a $libraryImport property are skipped along with their whole
				// subtree.
				return;
			}
			EntityEnumeration objSubentities = entity.children();
			while (objSubentities.hasMoreElements())
			{
				Entity entityChild = objSubentities.next();

				// Deleted children are skipped along with their subtree.
				if(entityChild.isDeleted())
				{
					continue;
				}
				if (!links.Contains(entity) && IsLink(entityChild))
				{
					// Links are stored as keys with null values; the table serves only as a set.
					links.Add (entityChild, null);
				}
				
				if (throughChilds) 
				{
					CollectLinks(entityChild, links, throughChilds);
				}
			}		
		}

		public static bool HasParticipant(Entity link, Element participant)
		{
			if (participant != null)
			{
				// The participant is compared with both ends, so a link matches whichever way it
				// points.
				if(participant.Equals(link.Source)
					|| participant.Equals(link.Destination))
				{
					return true;
				}
			}			
			return false;
		}

		private static ArrayList ourLinkSearchProviders = new ArrayList();

		public static void registerLinkSearchProvider (ILinkSearchProvider provider)
		{
			// Registering the same provider again moves it to the end, giving it the highest
			// priority in the search.
			if (ourLinkSearchProviders.Contains(provider))
			{
				ourLinkSearchProviders.Remove(provider);
			}
			ourLinkSearchProviders.Add(provider);
		}
	}
}
