using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Model3.Elements.Transaction {
    /// <summary>
    /// Helpers that collect references and reference collections affected by model changes.
    /// </summary>
    class DeltaHelper {
        /// <summary>
        /// Finds the references to an origin in all cached reference collections of the model.
        /// </summary>
        /// <param name="model"> Model whose reference collections are searched </param>
        /// <returns> A collection of references on all diagrams. </returns>
        public static ICollection FindReferencesOnAllDiagrams(IModelEx model, int originId)
        {
            ArrayList result = new ArrayList();
			// Searches only collections the model already has cached; references in collections
			// not loaded are not found.
			foreach (ReferenceCollectionImpl refCollection in model.GetCachedReferenceCollections() ) {
                ReferenceEnumeration refEnum = refCollection.FindReferencesForOrigin(originId, null);
                while (refEnum.hasMoreElements()) {
                    result.Add(refEnum.next());
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the references to an origin in all cached reference collections of the model.
        /// </summary>
        /// <param name="model"> Model whose reference collections are searched </param>
        /// <returns> A collection of references on all diagrams. </returns>
        public static ICollection FindReferencesOnAllDiagrams(IModelEx model, Entity origin)
        {
            // Throws if origin is null; the lookup uses the origin's unique-name ID.
            return FindReferencesOnAllDiagrams(model, origin.getUniqueName().getID());
        }
        
        /// <summary>
        /// Finds the references to several origins in all cached reference collections of the model.
        /// </summary>
        /// <param name="model"> Model whose reference collections are searched </param>
        /// <returns> A collection of references on all diagrams. </returns>
        public static ICollection FindReferencesOnAllDiagrams(IModelEx model, EntityEnumeration originEnum)
        {
            // The origins are buffered first because the enumeration is read once but needed for
            // every collection.
            ArrayList result = new ArrayList();
            ArrayList origins = new ArrayList();
            if (originEnum != null) {
                while (originEnum.hasMoreElements()) {
                    origins.Add(originEnum.next());
                }
            }
			// An origin shared by many collections adds one result per match. Duplicates are not
			// removed.
			foreach (ReferenceCollectionImpl refCollection in model.GetCachedReferenceCollections() ) {
                foreach (Entity origin in origins) {
                    ReferenceEnumeration refEnum = refCollection.FindReferencesForOrigin(origin, null);
                    while (refEnum.hasMoreElements()) {
                        result.Add(refEnum.next());
                    }
                }
            }
            return result;
        }

        public static ElementContainer FindDeletedRefCollections(ModelTransaction transaction) {
            ElementContainer result = new ElementContainer();
			IElementEnumerator iter = transaction.GetDeletedElements();
			while (iter.MoveNext() ) {
				Element elem = iter.CurrentElement;
				if (elem is ReferenceCollection) {
					result.Add(elem);
                } else if (elem is Entity) {
                    Entity entity = (Entity)elem;
                    if (!LinkHelper.IsLink(entity)) {
                        FindDeletedChildRefCollections(entity, result);
                    }
				}
			}
			return result;
        }

        private static void FindDeletedChildRefCollections(Entity parent, ElementContainer result) {
            // Only cached collections and entities are visited, and parent must be an EntityImpl
            // or the cast throws.
            ReferenceCollectionEnumeration refColls = ((EntityImpl)parent).cachedChildReferenceCollections();
            while (refColls.hasMoreElements()) {
                result.Add(refColls.next());
            }

            EntityEnumeration children = ((EntityImpl)parent).cachedChildEntities();
            while (children.hasMoreElements()) {
                Entity child = children.next();
                if (child != null) {
                    FindDeletedChildRefCollections(child, result);
                }
            }
        }
    }
}
