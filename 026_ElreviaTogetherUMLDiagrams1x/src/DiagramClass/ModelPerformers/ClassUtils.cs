/*
 * Supports association classes, which are stored as three linked entities: the AssociationClass
 * node, a connector child of that node, and a link aspect. The connector is a Link from the class
 * to the link aspect, and the link aspect stores the class's UIN in @associationAsClass. From any
 * one of the three parts, CollectAssociationClass recovers the other two. AdjustSubjectElements
 * uses it to reorder a selection so each class and its link aspect end up together, class first.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
    public sealed class ClassUtils
	{
		/// <summary>
		/// The private constructor blocks instances; every member is static.
		/// </summary>
		private ClassUtils ()
		{
		}

		public static string GetClassName (Entity anchor, Entity entity)
		{
			return PerformerUtils.GetElementName (anchor, entity);
		}

		/// <summary>
		/// Returns the first child whose metaclass is AssociationClassConnectorAspect, or null when
		/// the class is null or has no such child.
		/// </summary>
		public static Entity GetConnectorForAssociationClass (Entity assClass)
		{
			if (assClass == null)
				return null;

			Entity res = null;
			EntityEnumeration enumrator = assClass.childEntities ();
			while (enumrator.hasMoreElements ())
			{
				Entity entity = enumrator.next ();
				if (entity.getUniqueName ().getMetaclass () == "AssociationClassConnectorAspect")
				{
					res = entity;
					break;
				}
			}
			return res;
		}

        /// <summary>
        /// Fills whatever the part's metaclass allows; missing parts stay null. A null input or any
        /// other metaclass yields a holder with all three fields null.
        /// </summary>
        public static AssociationClass CollectAssociationClass(Entity assClassPart)
        {
            Entity clazz = null;
            Entity linkAspect = null;
            Entity connector = null;

            if (assClassPart != null)
            {
                string mc = assClassPart.getUniqueName().getMetaclass();
                if (mc == "AssociationClass")
                {
                    clazz = assClassPart;
                    connector = GetConnectorForAssociationClass(clazz);
                    if (connector != null)
                        linkAspect = (connector as Elrevia.Together.OpenAPI3.Model.Elements.Link).Destination as Entity;
                }
                else if (mc == "AssociationClassLinkAspect")
                {
                    linkAspect = assClassPart;
                    string idString = assClassPart.getPropertyValue("@associationAsClass");
                    if (idString != null)
                    {
                        // The stored UIN resolves back to the class, and the connector is then
                        // found among the class's children.
                        clazz = ModelAccess.getInstance().findElement(idString) as Entity;
                        connector = GetConnectorForAssociationClass(clazz);
                    }
                }
                else if (mc == "AssociationClassConnectorAspect")
                {
                    connector = assClassPart;
                    // The connector's Link endpoints give both other parts directly: the
                    // destination is the link aspect and the source is the class.
                    linkAspect = (connector as Elrevia.Together.OpenAPI3.Model.Elements.Link).Destination as Entity;
                    clazz = (connector as Elrevia.Together.OpenAPI3.Model.Elements.Link).Source as Entity;
                }
            }
            return new AssociationClass(clazz, linkAspect, connector);
        }

        /// <summary>
        /// The list is copied only when an association part is met, so an array without such parts
        /// is left as the same reference. Example: for [A, X, L], where L is A's link aspect,
        /// visiting A gives [X, A, L]. Visiting L removes both and appends A then L, which keeps
        /// [X, A, L].
        /// </summary>
        public static void AdjustSubjectElements(ref Element[] elements)
        {
            ArrayList res = null;
            foreach (Element element in elements)
            {
                string mc = element.getUniqueName().getMetaclass();
                if (mc == "AssociationClass" || mc == "AssociationClassLinkAspect")
                {
                    if (res == null)
                    {
                        res = new ArrayList(elements);
                    }
                    // If the partner is not in the list, Remove does nothing but the Add calls
                    // still append it, so the result can grow.
                    AssociationClass assClass = CollectAssociationClass(ModelSearchHelper.GetEntity(element));
                    Entity other = (mc == "AssociationClass") ? assClass.LinkAspect : assClass.Class;
                    Element otherElement = GetElementForEntity(other, element);
                    res.Remove(element);
                    res.Remove(otherElement);
                    if (mc == "AssociationClass")
                    {
                        res.Add(element);
                        res.Add(otherElement);
                    }
                    else
                    {
                        res.Add(otherElement);
                        res.Add(element);
                    }

                }
            }
            if (res != null)
                elements = (Element[])res.ToArray(typeof(Element));
        }

        /// <summary>
        /// For a Reference part, looks for a reference to the partner entity that has the same
        /// parent reference, so both parts come from the same context. Otherwise, or when none
        /// matches, the bare entity is returned.
        /// </summary>
        static Element GetElementForEntity(Entity entity, Element assClassPart)
        {
            Element elem = entity;
            if (assClassPart is Reference)
            {
                ReferenceCollection refCol = ((Reference)assClassPart).getReferenceCollection();
                for (ReferenceEnumeration enumeration = refCol.FindReferencesForOrigin(entity, refCol.AcceptEntityReferences);
                    enumeration.hasMoreElements(); )
                {
                    Reference reference = enumeration.next();
                    // The object casts force a reference-identity comparison rather than any
                    // overloaded ==.
                    if ((object)reference.getParentReference() == (object)((Reference)assClassPart).getParentReference())
                    {
                        elem = reference;
                        break;
                    }
                }
            }
            return elem;
        }	
	}

    /// <summary>
    /// Holds the three parts returned by CollectAssociationClass; any of them may be null.
    /// </summary>
    public class AssociationClass
    {
        private Entity myClass;
        private Entity myLinkAspect;
        private Entity myConnector;

        public AssociationClass(Entity clazz, Entity linkAspect, Entity connector)
        {
            myClass = clazz;
            myLinkAspect = linkAspect;
            myConnector = connector;
        }

        public Entity Class
        {
            get {
                return myClass;
            }
        }

        public Entity Connector
        {
            get {
                return myConnector;
            }
        }

        public Entity LinkAspect
        {
            get {
                return myLinkAspect;
            }
        }
    }
}
