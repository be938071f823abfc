/*
 * Decides the kind of inheritance link between two entities and inspects existing inheritance. An
 * entity counts as an interface when its metaclass is Interface20, or when it is Class20 or Class
 * with mod__interface equal to "True". A non-interface pointing at an interface gets an
 * implementation link; every other pairing gets a generalization link. The regclass and metaclass
 * variants apply this same rule. IsLinkExists looks for a duplicate among the parent's children,
 * and IsInheritanceExists walks inheritance links depth-first.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	internal class GeneralizationLinkHelper
		: IGeneralizationLinkHelper
	{
        /// <summary>
        /// Exposed by InheritanceLinkMetaClasses; the same two names are matched literally in
        /// IsLinkExists and IsInheritanceExists.
        /// </summary>
        private static String[] ourInhMetaclasses = new String[] { "Generalization Link", "Implementation Link"};

        public string AdjustLinkRegistrationClass(Entity source, Entity destination, string childRegclass)
        {
            string res = null;

            // When either end is missing, the caller's value comes back unchanged. Example: class
            // to interface gives ImplementationLink; class to class, or interface to interface,
            // gives GeneralizationLink.
            if (source == null || destination == null)
                return childRegclass;
            bool isSourceIntf = IsInterface(source);
            bool isDestinationIntf = IsInterface(destination);

            if (!isSourceIntf && isDestinationIntf)
            {
                res = "rc:design:ImplementationLink";
            }
            else
                res = "rc:design:GeneralizationLink";

            return res;
        }
        public String AdjustLinkMetaclass(Entity source, Entity destination, String childMetaclass)
        {
            String res = null;
            if (source == null || destination == null)
                return childMetaclass;
            bool isSourceIntf = IsInterface(source);
            bool isDestinationIntf = IsInterface(destination);

            if (!isSourceIntf && isDestinationIntf)
            {
                res = "Implementation Link";
            }
            else
                res = "Generalization Link";
            return res;
        }

        public bool IsLinkExists(Entity parent, Entity source, Entity destination)
        {
            if (destination == null)
                return false;
            bool res = false;
            // Endpoints are compared by reference, and only the parent's direct children are
            // searched.
            for (EntityEnumeration entities = parent.children(); entities.hasMoreElements(); )
            {
                Entity entity = entities.next();
                String mc = entity.getUniqueName().getMetaclass();
                if ("Generalization Link" == mc || "Implementation Link" == mc)
                    if ((object)(entity as Elrevia.Together.OpenAPI3.Model.Elements.Link).Source == (object)source && (object)(entity as Elrevia.Together.OpenAPI3.Model.Elements.Link).Destination ==
                        (object)destination)
                    {
                        res = true;
                        break;
                    }
            }
            return res;
        }

        public bool IsInterface(Entity entity)
        {
            String metaclass = entity.getUniqueName().getMetaclass();
            return (metaclass == "Interface20" ||
                ((metaclass == "Class20" || metaclass == "Class") &&
                    Boolean.TrueString == entity.getPropertyValue("mod__interface")));
        }

        public String GetDSPropertyName(String linkMetaclass)
        {
            return (linkMetaclass == "Generalization Link") ? "@mod__extends" : "@mod__implements";
        }

        public bool IsInheritanceExists(Entity clazz, Entity superClass)
        {
            // Each query starts with a fresh visited set, so separate calls share no state.
            return IsInheritanceExists(clazz, superClass, new Hashset());
        }

        private bool IsInheritanceExists(Entity clazz, Entity superClass, Hashset classes)
        {
            bool res = false;
            if (clazz == null)
                return false;
            // A class seen before returns false, which ends loops through an existing cycle and
            // skips re-walking shared ancestors.
            if (classes.Contains(clazz))
                return false;
            classes.Add(clazz);
            // The loop stops as soon as res is true. Example: with C extends B and B extends A, a
            // call of IsInheritanceExists(C, A) finds that C's link points to B rather than A. It
            // then recurses into B, matches B's link to A and returns true.
            for (EntityEnumeration entities = clazz.children(); entities.hasMoreElements() && !res; )
            {
                Entity entity = entities.next();
                String mc = entity.getUniqueName().getMetaclass();
                if ("Generalization Link" == mc || "Implementation Link" == mc)
                {
                    if (superClass.Equals((entity as Elrevia.Together.OpenAPI3.Model.Elements.Link).Destination))
                        res = true;
                    else
                        res = IsInheritanceExists((entity as Elrevia.Together.OpenAPI3.Model.Elements.Link).Destination as Entity, superClass, classes);
                }
            }
            return res;
        }

        public String[] InheritanceLinkMetaClasses
        {
            get {
                return ourInhMetaclasses;
            }
        }
	}
}
