using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;

namespace Elrevia.Together.OpenAPI3.Model.Utils
{
	public class ModelSearchHelper
	{
		#region References

		/// <summary>
		/// Returns all references (from all diagrams) drawn from origin. This function
		/// searches recursively through all diagrams in whole model tree. If objOrigin
		/// is null, all references not connected to any diagram are returned (dangled references).
		/// </summary>
		/// <param name="objOrigin">Origin element which draws references</param>
		public static ReferenceEnumeration GetReferencesByOrigin(Entity objOrigin)
		{
			// Providers are tried newest first, so a later registration overrides an earlier one
			// for any origin both accept; the first applicable provider's result is returned
			// without the built-in search.
			for (int i = ourReferenceSearchProviders.Count - 1; i >= 0; --i)
			{
				ReferenceSearchProvider provider = (ReferenceSearchProvider) ourReferenceSearchProviders[i];
				if (provider.isApplicable(objOrigin))
				{
					return provider.findReferences(objOrigin);
				}
			}

			ArrayList arrReferences = new ArrayList();
			// With no provider and a null origin the built-in search is skipped and an empty
			// enumeration is returned.
			if (objOrigin != null)
			{
				EntityEnumeration eRoot = ModelAccess.getInstance().childEntities();
				while (eRoot.hasMoreElements())
				{
					Entity entRoot = eRoot.next();
					// Top-level roots that carry the library-import property are skipped so
					// imported projects are not searched.
					if (entRoot.getPropertyValue("$libraryImport") == null)
					{
						ProcessGetReferencesByOrigin(objOrigin, entRoot, arrReferences);
					}
				}
			}

			return EnumerationConverter.CreateReferenceEnumeration(arrReferences);
		}

		/// <summary>
		/// Recursive walk that appends to arrOut every reference whose entity has the same
		/// unique-name ID as objOrigin; objOrigin must be non-null when a Reference is reached.
		/// </summary>
		private static void ProcessGetReferencesByOrigin(Entity objOrigin, Element objToProcess, ArrayList arrOut)
		{
			// process me
			if (objToProcess == null)
			{
				return;
			}

			// node definition (entity or reference collection)
			EntityEnumeration eEntityEnum = null;
			ReferenceCollectionEnumeration eRefColEnum = null;
			ReferenceEnumeration eRefEnum = null;
			// ReferenceCollection is tested before Entity and Reference, because a diagram also
			// matches those types and must take this branch to have both its entities and its
			// references visited.
			if (objToProcess is ReferenceCollection)
			{
				// visit child nodes
				eEntityEnum = (objToProcess as ReferenceCollection).childEntities();
				while (eEntityEnum.hasMoreElements())
				{
					ProcessGetReferencesByOrigin(objOrigin, eEntityEnum.next(), arrOut);
				}

				// visit reference children
				eRefEnum = ((Reference) (objToProcess as ReferenceCollection)).references();
				while (eRefEnum.hasMoreElements())
				{
					ProcessGetReferencesByOrigin(objOrigin, eRefEnum.next(), arrOut);
				}
			}
			else if (objToProcess is Entity)
			{
				// only packages and projects are visited
				string metaclass = objToProcess.getPropertyValue("$metaclass");
				// Only packages and projects are descended into, so references under entities of
				// any other metaclass are never reached.
				if (!"Package".Equals(metaclass) && !"Project".Equals(metaclass))
				{
					return;
				}

				// ignore all (sub)projects thats are not actually stored with project but were imported by it.
				if (objToProcess.getProperty("$libraryImport") != null)
				{
					return;
				}

				// visit child nodes
				eEntityEnum = (objToProcess as Entity).childEntities();
				while (eEntityEnum.hasMoreElements())
				{
					ProcessGetReferencesByOrigin(objOrigin, eEntityEnum.next(), arrOut);
				}

				// visit child reference collections
				eRefColEnum = (objToProcess as Entity).childReferenceCollections();
				while (eRefColEnum.hasMoreElements())
				{
					ProcessGetReferencesByOrigin(objOrigin, eRefColEnum.next(), arrOut);
				}
			}
			else if (objToProcess is Reference)
			{
				// header processing
				Reference objRef = objToProcess as Reference;
				Entity entRef = objRef.getEntity();
				// Matching uses the unique-name ID rather than object identity, so different
				// wrapper objects for the same element still match.
				if (entRef != null && entRef.getUniqueName().getID() == objOrigin.getUniqueName().getID())
				{
					arrOut.Add(objRef);
				}

				// visit child references
				eRefEnum = objRef.references();
				while (eRefEnum.hasMoreElements())
				{
					ProcessGetReferencesByOrigin(objOrigin, eRefEnum.next(), arrOut);
				}
			}
		}



		#endregion References

		/// <summary>
		/// Find parent package of Entity
		/// </summary>
		/// <param name="entity"></param>
		/// <returns>Entity package</returns>
		public static Entity FindParentPackage(Entity entity)
		{
			return FindParentPackage(entity, true);
		}

		/// <summary>
		/// Find parent package of Entity
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="returnSelf"></param>
		/// <returns>Entity package</returns>
		public static Entity FindParentPackage(Entity entity, bool returnSelf)
		{
			Entity pack = entity;
			// Throws if entity is null, because the unique name is read before any check.
			string sParentMetaclass = pack.getUniqueName().getMetaclass();

			// With returnSelf false, a package or project passed in is stepped over so that an
			// enclosing one is returned; a parent that is null then throws on the next line.
			if (!returnSelf && (sParentMetaclass == "Package" || sParentMetaclass == "Project"))
			{
				pack = entity.getParent();
				sParentMetaclass = pack.getUniqueName().getMetaclass();
			}

			// The walk stops at the first package or project, or when getParent returns null; in
			// that case null is returned.
			while (sParentMetaclass != "Package" && sParentMetaclass != "Project" && null != (pack = pack.getParent()))
			{
				sParentMetaclass = pack.getUniqueName().getMetaclass();
			}

			return pack;
		}

		/// <summary>
		/// Finds nearest parent diagram.
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		public static ReferenceCollection FindParentDiagram(Entity entity)
		{
			// Recursive climb up the entity parents; returns null if no ancestor is a
			// ReferenceCollection.
			Entity parentEntity = entity.getParent();
			if (parentEntity != null && !(parentEntity is ReferenceCollection))
			{
				parentEntity = FindParentDiagram(parentEntity);
			}

			return parentEntity as ReferenceCollection;
		}

		/// <summary>
		/// Finds nearest parent diagram.
		/// </summary>
		/// <param name="reference"></param>
		/// <returns></returns>
		public static ReferenceCollection FindParentDiagram(Reference reference)
		{
			Reference parentReference = reference.getParentReference();
			if (parentReference != null && !(parentReference is ReferenceCollection))
			{
				parentReference = FindParentDiagram(parentReference);
			}

			return parentReference as ReferenceCollection;
		}

		/// <summary>
		/// Find parent entity by metaclass.
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="parentMetaclassi"></param>
		/// <returns></returns>
		public static Entity FindParentByMetaclass(Entity entity, params string[] parentMetaclassi)
		{
			Entity parent = entity.getParent();
			// Returns the nearest ancestor whose metaclass is one of parentMetaclassi, or null at
			// the root; an empty list always yields null.
			if (parent != null && Array.IndexOf(parentMetaclassi, parent.getUniqueName().getMetaclass()) == -1)
			{
				parent = FindParentByMetaclass(parent, parentMetaclassi);
			}

			return parent;
		}

		/// <summary>
		/// Find parent reference by metaclass.
		/// </summary>
		/// <param name="reference"></param>
		/// <param name="parentMetaclass"></param>
		/// <param name="checkSelf"></param>
		/// <returns></returns>
		public static Reference FindParentReferenceByMetaclass(Reference reference, string parentMetaclass, bool checkSelf)
		{
			// Throws if reference is null; with checkSelf false the reference itself is never
			// returned, even when it matches.
			if (checkSelf && reference.getUniqueName().getMetaclass().Equals(parentMetaclass))
			{
				return reference;
			}

			return FindParentReferenceByMetaclass(reference, parentMetaclass);
		}

		/// <summary>
		/// Find parent reference by metaclass.
		/// </summary>
		/// <param name="reference"></param>
		/// <param name="parentMetaclass"></param>
		/// <returns></returns>
		public static Reference FindParentReferenceByMetaclass(Reference reference, string parentMetaclass)
		{
			Reference parent = reference.getParentReference();
			if (parent != null && parent.getUniqueName().getMetaclass() != parentMetaclass)
			{
				parent = FindParentReferenceByMetaclass(parent, parentMetaclass);
			}

			return parent;
		}

		/// <summary>
		/// Find parent entity by metaclass.
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="sParentMetaclass"></param>
		/// <param name="checkSelf"></param>
		/// <returns></returns>
		public static Entity FindParentByMetaclass(Entity entity, string sParentMetaclass, bool checkSelf)
		{
			// Null-tolerant overload; the entity itself is returned only when checkSelf is true.
			if (entity == null)
			{
				return null;
			}

			if (checkSelf && entity.getUniqueName().getMetaclass() == sParentMetaclass)
			{
				return entity;
			}

			return FindParentByMetaclass(entity, sParentMetaclass);
		}

		public static Entity FindDiagramForEntity(Entity entity)
		{
			Entity diagram = null;

			// source code diagram
			if (entity.hasProperty("$isSourceCode"))
			{
				diagram = FindDefaultClassDiagram(entity);
			}
			else
			{
				diagram = FindParentDiagram(entity);
			}

			return diagram;
		}

		public static Entity FindDiagramForEntity(Entity entity, bool checkSelf)
		{
			if (checkSelf && entity is ReferenceCollection)
			{
				return entity;
			}

			return FindDiagramForEntity(entity);
		}

		/// <summary>
		/// Returns Entity object for Element object. Returns null if Element object is not
		/// Entity or Reference object.
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static Entity GetEntity(Element element)
		{
			if (element == null)
			{
				return null;
			}

			// A ReferenceCollection is treated as an Entity itself and is not resolved through
			// getEntity.
			if (element is Reference && !(element is ReferenceCollection))
			{
				return ((Reference) element).getEntity();
			}
			else
			{
				return element as Entity;
			}
		}

		/// <summary>
		/// Find default class diagram by passing package, class or operation entities.
		/// </summary>
		/// <param name="entity"></param>
		/// <returns>ReferenceCollection instance or null.</returns>
		public static ReferenceCollection FindDefaultClassDiagram(Entity entity)
		{
			ReferenceCollection diagram = null;

			if (entity is ReferenceCollection)
			{
				// A diagram passed in counts only if its default flag is the exact text "True";
				// otherwise null is returned.
				if (bool.TrueString.Equals(entity.getPropertyValue("$defaultDiagram")))
				{
					diagram = entity as ReferenceCollection;
				}
			}
			else
			{
				// find parent package or project
				Entity parPackage = null;
				if ("Package".Equals(entity.getUniqueName().getMetaclass()) || "Project".Equals(entity.getUniqueName().getMetaclass()))
				{
					parPackage = entity;
				}
				else
				{
					// The nearest package is preferred; a project ancestor is used only when no
					// package ancestor exists.
					parPackage = FindParentByMetaclass(entity, "Package");
					if (parPackage == null)
					{
						parPackage = FindParentByMetaclass(entity, "Project");
					}
				}

				// if not found, ignore :)
				if (parPackage != null)
				{
					// IMPROVED SEARCH implementation used hidden properties
					string diagramUin = parPackage.getPropertyValue("$defaultdiagram_uin");
					// The stored UIN is tried first; if it is missing or no longer resolves to a
					// diagram, the child diagrams are scanned.
					if (diagramUin != null)
					{
						diagram = ModelAccess.getInstance().findElement(diagramUin) as ReferenceCollection;
					}

					// if found, no problem
					if (diagram == null)
					{
						// find default diagram in parent - SLOW SEARCH implementation in older version
						// move along class diagrams and find first, where flag is set
						ReferenceCollectionEnumeration diagramEnum = parPackage.childReferenceCollections();
						while (diagramEnum.hasMoreElements())
						{
							ReferenceCollection diagramCandidate = diagramEnum.next();
							// The scan checks only that the default-diagram property is present,
							// not its value, so the first diagram that has it wins.
							if (diagramCandidate.hasProperty("$defaultDiagram"))
							{
								diagram = diagramCandidate;
								break;
							}
						}
					}
				}
			}

			return diagram;
		}

		private static IList ourReferenceSearchProviders = new ArrayList();

		/// <summary>
		/// Registering a provider again moves it to the end, which gives it the highest priority in
		/// GetReferencesByOrigin.
		/// </summary>
		public static void registerReferenceSearchProvider(ReferenceSearchProvider provider)
		{
			if (ourReferenceSearchProviders.Contains(provider))
			{
				ourReferenceSearchProviders.Remove(provider);
			}

			ourReferenceSearchProviders.Add(provider);
		}

		/// <summary>Find recursively all child entities.</summary>
		/// <param name="root"></param>
		/// <param name="childMetaclass"></param>
		/// <returns></returns>
		public static IList FindChildEntitiesByMetaclass(Entity root, string childMetaclass)
		{
			return FindChildEntitiesByMetaclass(root, childMetaclass, true);
		}

		/// <summary>Find recursively all child entities.</summary>
		/// <param name="root">The root</param>
		/// <param name="childMetaclass">Child metaclass</param>
		/// <param name="deep">Recursive search</param>
		/// <returns></returns>
		public static IList FindChildEntitiesByMetaclass(Entity root, string childMetaclass, bool deep)
		{
			return FindChildEntitiesByMetaclass(root, childMetaclass, deep, false);
		}

		/// <summary>Find recursively all child entities.</summary>
		/// <param name="root">The root.</param>
		/// <param name="childMetaclass">The child metaclass.</param>
		/// <param name="deep">if set to <c>true</c> search will be performed until first child found.</param>
		/// <param name="firstLayer">if set to <c>true</c> search will be performed only in first layer.</param>
		/// <returns></returns>
		public static IList FindChildEntitiesByMetaclass(Entity root, string childMetaclass, bool deep, bool firstLayer)
		{
			// Null is returned, not an empty list, when root or childMetaclass is null.
			if (root == null || childMetaclass == null)
			{
				return null;
			}

			ArrayList arrOut = new ArrayList();

			EntityEnumeration enumChildren = root.childEntities();
			while (enumChildren.hasMoreElements())
			{
				Entity child = enumChildren.next();
				string childInstanceOf = child.getUniqueName().getMetaclass();
				bool bInDeepFound = false;
				if (childMetaclass.Equals(childInstanceOf))
				{
					arrOut.Add(child);
					bInDeepFound = true;
				}

				if (deep)
				{
					// With firstLayer set, the search does not go below a match, so nested matches
					// under a matching child are left out.
					if (!firstLayer || (firstLayer && !bInDeepFound))
					{
						arrOut.AddRange(FindChildEntitiesByMetaclass(child, childMetaclass, true, firstLayer));
					}
				}
			}

			return arrOut;
		}

		/// <summary>
		/// Find first in deep child entity with specified metaclass
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="childMetaclass"></param>
		/// <returns></returns>
		public static Entity FindFirstChildEntityByMetaclass(Entity parent, string childMetaclass)
		{
			// Despite the summary, only direct children are checked; deeper descendants are not
			// searched.
			if (parent == null || childMetaclass == null)
			{
				return null;
			}

			EntityEnumeration enumChildren = parent.childEntities();
			while (enumChildren.hasMoreElements())
			{
				Entity child = enumChildren.next();
				if (childMetaclass.Equals(child.getUniqueName().getMetaclass()))
				{
					return child;
				}
			}

			return null;
		}

		/// <summary>
		/// Finds all children of specified parent with met.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="metas"></param>
		/// <returns></returns>
		public static EntityEnumeration Children(Entity parent, params string[] metas)
		{
			// Uses children() rather than childEntities(); with no metas given, the result is
			// always empty.
			ArrayList res = new ArrayList();
			EntityEnumeration eEnum = parent.children();
			while (eEnum.hasMoreElements())
			{
				Entity child = eEnum.next();
				string metaclass = child.getUniqueName().getMetaclass();
				for (int metaind = 0; metaind < metas.Length; ++metaind)
				{
					if (metas[metaind].Equals(metaclass))
					{
						res.Add(child);
						break;
					}
				}
			}

			return EnumerationConverter.CreateEntityEnumeration(res);
		}

		/// <summary>
		/// Finds the model node belonging to the element with the given id.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static Element FindAttributeForLink(int id)
		{
			Element element = ModelAccess.getInstance().findElement(id);
			if (element == null)
			{
				return null;
			}

			// Maps the element to its source element and back to the model node, which may differ
			// from the element found by id.
			return SciHelper.FindModelNode(SciHelper.FindSciElement(element));
		}

		/// <summary>
		/// Gives the implicit root type for each kind. Classes map to System.Object, structs and
		/// enums to System.ValueType, and delegates to System.MulticastDelegate. Other kinds get
		/// null.
		/// </summary>
		public static Entity FindBaseSuperClass(Entity clazz)
		{
			Entity result;

			result = null;
			MetaInfo info = ModelAccess.getInstance().getMetaInfo(clazz);
			if ("mt:Class" == info.TheMetaType)
			{
				result = SciHelper.FindClassByFQName("System.Object", clazz);
			}
			else if ("mt:Struct" == info.TheMetaType || "mt:Enum" == info.TheMetaType)
			{
				result = SciHelper.FindClassByFQName("System.ValueType", clazz);
			}
			else if ("mt:Delegate" == info.TheMetaType)
			{
				result = SciHelper.FindClassByFQName("System.MulticastDelegate", clazz);
			}
			return result;
		}
	}
}
