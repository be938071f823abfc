/*
 * Supplies the 2.0 inheritance rules used by the generalization create, post-create, link and
 * pre-delete performers. It decides which of the two link kinds to use between two elements,
 * checks whether such a link already exists, checks whether one element already inherits from
 * another, and names the store property that records each link kind. An element counts as an
 * interface only when its meta type is "mt:design:Interface". A link from a non-interface to an
 * interface becomes an implementation, and every other pairing becomes a generalization.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Creates Generalization20 or Implementation20 links.
    /// </summary>
    internal class GeneralizationLinkHelper : IGeneralizationLinkHelper
    {
        /// <summary>
        /// The two metaclasses treated as inheritance. The same two names are written out again in
        /// both search loops below, so a change here has to be repeated there.
        /// </summary>
        private static string[] ourInhMetaclasses = 
        {
            "Generalization20",
            "Implementation20"
        };

        /// <summary>
        /// Adjust the registration class of the link.
        /// </summary>
        public string AdjustLinkRegistrationClass(Entity source, Entity destination, string childMetaclass)
        {
            string regClass = null;

            // Until both ends are known, the caller's metaclass is returned unchanged.
            if (source == null || destination == null)
            {
                return childMetaclass;
            }
            
            bool sourceIsInterface = IsInterface(source);
            bool destIsInterface = IsInterface(destination);

            // Example: class to interface gives "Implementation20". Interface to interface, class
            // to class, and interface to class all give "Generalization20".
            if (!sourceIsInterface && destIsInterface)
            {
                regClass = "Implementation20";
            }
            else
            {
                regClass = "Generalization20";
            }

            return regClass;
        }

        /// <summary>
        /// Makes the same choice as AdjustLinkRegistrationClass, so both methods return the same
        /// name for any pair of elements.
        /// </summary>
        public string AdjustLinkMetaclass(Entity source, Entity destination, string childMetaclass)
        {
            string metaclass = null;

            if (source == null || destination == null)
            {
                return childMetaclass;
            }
            
            bool sourceIsInterface = IsInterface(source);
            bool destIsInterface = IsInterface(destination);

            if (!sourceIsInterface && destIsInterface)
            {
                metaclass = "Implementation20";
            }
            else
            {
                metaclass = "Generalization20";
            }

            return metaclass;
        }

        /// <summary>
        /// Checks if the Link  between the given two elements eists.
        /// </summary>
        public bool IsLinkExists (Entity parent, Entity source, Entity destination)
        {
            // With no destination there can be no duplicate yet, so the answer is false.
            if (destination == null)
            {
                return false;
            }

            bool found = false;
            // Only the parent's direct children are scanned. Either inheritance kind counts, so an
            // existing generalization also blocks an implementation between the same two elements.
            EntityEnumeration enumeration = parent.children();
            while (enumeration.hasMoreElements())
            {
                Entity child = enumeration.next();
                string metaclass = child.getUniqueName().getMetaclass();
                if ("Generalization20" == metaclass || "Implementation20" == metaclass)
                {
                    if (child.Source == source
                        && child.Destination == destination)
                    {
                        found = true;
                        break;
                    }
                }
            }
			
            return found;
        }

        /// <summary>
        /// Checks if the passed class is an interface.
        /// </summary>
        public bool IsInterface (Entity entity)
        {
            return MetaInfoUtils.GetMetaType (entity) == "mt:design:Interface";
        }

        /// <summary>
        /// Returns the DSProperty name that is used for the given link.
        /// </summary>
        /// <param name="linkMetaclass">
        /// metaclass of the link(element).
        /// </param>
        public string GetDSPropertyName (string linkMetaclass)
        {
            // Any metaclass other than "Generalization20", including "Implementation20", maps to
            // "@mod__implements".
            return linkMetaclass == "Generalization20" ? "@mod__extends" : "@mod__implements";
        }

        /// <summary>
        /// Checks if the inheritance link between the given two elements eists.
        /// </summary>
        /// <param name="clazz">Entity.</param>
        /// <param name="superClass">Entity.</param>
        public bool IsInheritanceExists (Entity clazz, Entity superClass)
        {
            // The search starts with an empty visited set, which every recursive call then shares.
            return IsInheritanceExists (clazz, superClass, new Hashset ());
        }

        private bool IsInheritanceExists (Entity clazz, Entity superClass, Hashset classes)
        {
            bool found = false;
            if (clazz == null)
            {
                return false;
            }

            // Each element is expanded at most once. This stops inheritance cycles from recursing
            // forever and skips elements reached by a second path.
            if (classes.Contains (clazz))
            {
                return false;
            }
            else
            {
                classes.Add (clazz);
            }

            EntityEnumeration enumeration = clazz.children();
            // Inheritance links are children of the subclass. The loop stops at the first branch
            // that finds superClass.
            while (enumeration.hasMoreElements() && !found)
            {
                Entity child = enumeration.next();
                string metaclass = child.getUniqueName().getMetaclass();
                if ("Generalization20" == metaclass || "Implementation20" == metaclass)
                {
                    // Example: A extends B and B extends C. Asking for A and C misses at A's link
                    // to B, recurses into B, and finds C there.
                    if (superClass.Equals(child.Destination))
                    {
                        found = true;
                    }
                    else 
                    {
                        // A destination that is not an Entity becomes null through as, and the
                        // null check above then ends that branch with false.
                        found = IsInheritanceExists (child.Destination as Entity, superClass, classes);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Provides all inheritance Link classes.
        /// </summary>
        public string[] InheritanceLinkMetaClasses
        {
            get
            {
                // The static array is returned directly, not as a copy.
                return ourInhMetaclasses;
            }
        }
    }
}
