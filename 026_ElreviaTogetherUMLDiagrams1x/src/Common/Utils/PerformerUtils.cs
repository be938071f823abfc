/*
 * Helpers used while editing diagram elements: they choose short or qualified names for referenced
 * types, clear cached property values after a change, and find, test or delete the child links of
 * a parent entity. RefreshDepedantElements first walks down through the changed entity and its
 * descendants. At each one it clears that entity's cache and the caches of the elements the
 * DependencyCache lists for it. It then walks up the parent chain, clearing the sources of
 * constraint and semantic links. The cache-clearing code casts entities to PropertyCache, so every
 * entity it reaches is expected to implement that type.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Utils
{
	/// <summary>
	/// PerformerUtils helps with modifying the element being drawed.
	/// </summary>
	public class PerformerUtils
	{
        // get the element name for the given property.
        public static string GetElementName( Entity entity, Entity referencedType )
        {
            // Returns null when either argument is null. The short $name is returned only when
            // both sides share a $Namespace and the referenced type sits directly in a Package or
            // Project; every other case returns $qualified_name.
            string name = null;

            if ( referencedType != null && entity != null )
            {
                Entity parent = entity.getParent();
                string parentMetaType = null;
                // If the entity sits directly in a Package or Project, its own namespace is
                // compared. For a nested entity, such as a member inside a class, the parent's
                // namespace is used instead.
                string mClass = parent.getUniqueName().getMetaclass();
                if ( mClass == "Package" || mClass == "Project" )
                {
                    parentMetaType = entity.getPropertyValue( "$Namespace" );
                }
                else
                {
                    parentMetaType = parent.getPropertyValue( "$Namespace" );
                }

                string referencedMetaType = referencedType.getPropertyValue( "$Namespace" );
                string qualifiedName = referencedType.getPropertyValue( "$qualified_name" );

                string refParent = referencedType.getParent().getUniqueName().getMetaclass();

                if ( parentMetaType == referencedMetaType )
                {
                    if ( refParent == "Package" || refParent == "Project" )
                    {
                        name = referencedType.getPropertyValue( "$name" );
                    }
                    else
                    {
                        name = qualifiedName;
                    }
                }
                else
                {
                    name = qualifiedName;
                }
            }

            return name;
        }

        // refresh related elements
        private static void RefreshConstraints(Entity root)
        {
            ((PropertyCache)root).ClearPropertyCache(null, true);
            String metaclass;

            // Sources of constraint and semantic links that point at this entity hold values
            // derived from it, so both the source and its parent are cleared.
            foreach (Entity link in ModelAccess.getInstance().GetIncomingLinks(root))
            {
                metaclass = link.getUniqueName().getMetaclass();
                if (metaclass == "ConstraintLink" || metaclass == "SemanticLink")
                {
                    if (((Link)link).Source != null)
                    {
                        // see how the properties are used in constraint pull-down menus
                        ((PropertyCache)((Link)link).Source).ClearPropertyCache(null, true);
                        ((PropertyCache)((Link)link).Source.getParent()).ClearPropertyCache(null, true);
                    }
                }
            }

            // Recurses up through the ancestors and stops before the Project, which is never
            // cleared here; a null parent also ends the walk.
            root = root.getParent();
            if (root != null && root.getUniqueName().getMetaclass() != "Project")
                RefreshConstraints(root);
        }

        /// <summary>
        /// The downward pass runs first and the upward constraint pass second, so the root's cache
        /// is cleared by both.
        /// </summary>
        public static void RefreshDepedantElements(Entity root)
        {
            RefreshDepedantElementsRecursively(root);
            RefreshConstraints(root);
        }

        private static void RefreshDepedantElementsRecursively(Entity root)
        {
            ((PropertyCache)root).ClearPropertyCache(null, true);

            //clear the dependencies if the names of the related elements change, for example rename class, the
            //dependency should refresh the name accordingly
            int id = root.getUniqueName().getID();
            IIdEnumerator dependantEntries = Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.DependencyCache.Instance.Get(id);

            // Listed ids that no longer resolve, or that resolve to deleted elements, are skipped.
            while (dependantEntries.MoveNext())
            {
                Element elem = ModelAccess.getInstance().findElement(dependantEntries.CurrentId);
                if (elem != null && !elem.isDeleted())
                {
                    //clear the dependency property cache
                    ((PropertyCache)elem).ClearPropertyCache(null, true);
                }
            }

            //update linked properties and appearance
            MetaInfoUtils.GetMetaType(root);

            // Depth-first: each child's whole subtree is refreshed before the next child.
            EntityEnumeration childrenEnumeration = root.children();
            while (childrenEnumeration.hasMoreElements())
            {
                Entity child = childrenEnumeration.next();
                RefreshDepedantElementsRecursively(child);
            }
        }

        /// <summary>
        /// Scans only the direct children of parent. A match needs the given metaclass and the same
        /// Source and Destination, compared with ==. A null destination returns false without
        /// scanning, and the Link cast happens only after the metaclass test passes.
        /// </summary>
        public static bool IsLinkExists(Entity parent, Entity source, Entity destination, string linkMetaclass)
        {
            if (destination == null) return false;
            bool ret = false;
            EntityEnumeration _enum = parent.children();
            while (_enum.hasMoreElements())
            {
                Entity child = _enum.next();
                String metaclass = child.getUniqueName().getMetaclass();
                if (linkMetaclass == metaclass && ((Link)child).Source == source && ((Link)child).Destination == destination)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

		/// <summary>
		/// Returns the first direct child whose registration class equals regClass, or null when
		/// none does.
		/// </summary>
		public static Entity FindChildLink(Entity parent, string regClass)
		{			
			Entity child = null;
			EntityEnumeration _enum = parent.children();
			while (_enum.hasMoreElements())
			{
				Entity current = _enum.next();
				if (current.getMetaInfo().TheRegistrationClass == regClass)
				{
					child = current;
					break;
				}
			}

			return child;
		}
		/// <summary>
		/// Uses the same test as FindChildLink but collects every match; with no match the result
		/// is an empty array.
		/// </summary>
		public static Entity[] FindChildLinks(Entity parent, string regClass)
		{
			ArrayList resultLinks = new ArrayList();
			EntityEnumeration _enum = parent.children();
			while (_enum.hasMoreElements())
			{
				Entity child = _enum.next();
				if (child.getMetaInfo().TheRegistrationClass == regClass)
					resultLinks.Add(child);
			}

			return (Entity[])resultLinks.ToArray(typeof(Entity));
		}
		
		/// <summary>
		/// Deletes each direct child of the given metaclass. A VetoException leaves that child in
		/// place and the loop goes on.
		/// </summary>
		public static void DeleteChildLinks(Entity parent, string metaclass)
		{
            EntityEnumeration _enum = parent.children();
            while (_enum.hasMoreElements())
            {
                Entity child = _enum.next();
                if (child.getUniqueName().getMetaclass() == metaclass)
                {
                    try
                    {
                        child.delete();
                    }
                    catch (VetoException)
                    {
                    }
                }
            }
		}
        /// <summary>Used for Class diagram. When we use a class explorer top give the association link between two classes and then undo the last action, 
		/// the model browser will be hang. We should skip those links that will be removed by UAFacade.deleteLink() </summary>
        public static void DeleteChildLinks(Entity parent, string metaclass, int skippedId)
        {
            EntityEnumeration _enum = parent.children();
            while (_enum.hasMoreElements())
            {
                Entity child = _enum.next();
                // Works like the other overload, except that the child whose ID equals skippedId
                // is left untouched.
                if (child.getUniqueName().getMetaclass() == metaclass && skippedId != child.getUniqueName().getID())
                {
                    try
                    {
                        child.delete();
                    }
                    catch (VetoException)
                    {
                    }
                }
            }
        }

		/// <summary>
		/// 	<para>
		/// This method returns the package namespace taking care of top level packages
		/// 	</para>
		/// </summary>
		/// <param name="entity"> </param>
		/// <param name="anchor"> </param>
		/// <returns> </returns>
		public static string GetEntityQName(Entity entity, Entity anchor)
		{
			string result = null;
			Entity diagram1 = ModelSearchHelper.FindDiagramForEntity(entity, true);
			Entity diagram2 = ModelSearchHelper.FindDiagramForEntity(anchor, true);
			// Both entities count as on one diagram only when both lookups succeed and the diagram
			// IDs match. Then the short $name is enough; otherwise $qualified_name is returned.
			if (diagram1 != null && diagram2 != null && diagram1.getUniqueName().getID() == diagram2.getUniqueName().getID())
			{
				result = entity.getPropertyValue("$name");
			}
			else
			{
				result = entity.getPropertyValue("$qualified_name");
			}
			return result;
		}

		/// <summary>
		/// Delegates to the overload with the out message and discards the message.
		/// </summary>
		public static bool IsValidClassName(string className)
		{
			string message;
			return IsValidClassName(className, out message);
		}

		public static bool IsValidClassName(string className, out string message)
		{
            message = null;
            return true;
		}
	}

}
