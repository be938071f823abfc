/*
 * Gives read-only property values for a generalization link in the model, with a fixed list of
 * property names. Links whose parent's metaclass is "Actor" or "Use Case" are read from the link's
 * own Source and Destination elements. All other links are read through SciUtils.InheritanceLink
 * from the code they stand for. Names handled by neither path fall back to the
 * InheritanceBasePropertyPerformer base.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using System.Collections;

namespace Elrevia.Together.ModelPerformers.Properties
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
    public class GeneralizationLinkPropertyPerformer : InheritanceBasePropertyPerformer
    {
        /// <summary>
        /// Filled once by the static constructor. PropertyNames returns this list itself rather
        /// than a copy.
        /// </summary>
        private static System.Collections.ArrayList ourPropertyNames;

        static GeneralizationLinkPropertyPerformer ()
        {
            ourPropertyNames = new System.Collections.ArrayList ();
            ourPropertyNames.Add ("$name");
            ourPropertyNames.Add ("$Client");
            ourPropertyNames.Add ("$Supplier");
            ourPropertyNames.Add ("$ReadOnly");
            ourPropertyNames.Add ("$language");
            ourPropertyNames.Add ("$generic_parameters");
            ourPropertyNames.Add ("$generic_parameters_text");
            ourPropertyNames.Add ("@visibility");
        }

        protected override string GetValue(Element element, string propName)
        {
            string res = null;
            // An element that is not an Entity gets null for every property name, base names
            // included.
            Entity entity = element as Entity;
            if (entity == null)
            {
                return res;
            }
            // The branch depends on the metaclass of the parent's unique name. Example: a link
            // under an actor has "Actor" here and takes the design-element path.
            string pk = element.getParent().getUniqueName().getMetaclass();
            if (pk.Equals("Actor") || pk.Equals("Use Case"))
            {
                res = GetValueForDesignElement(element, propName);
            }
            else
            {
                switch (propName)
                {
                    case ("$name"):
                        res = SciUtils.InheritanceLink.getSupplierQualifiedName(entity);
                        break;
                    case ("$Client"):
                        SciElement sciClient = SciUtils.InheritanceLink.getLinkSource(element);
                        // A link with no resolvable source yields null instead of a name.
                        res = sciClient == null ? res : sciClient.Name;
                        break;
                    case ("$Supplier"):
                        SciElement sciSupplier = SciUtils.InheritanceLink.getLinkDestination(element);
                        res = sciSupplier == null ? res : sciSupplier.Name;
                        break;
                    case ("$ReadOnly"):
                        res = IsReadOnly(element).ToString();
                        break;
                    case ("$language"):
                        res = element.getParent().getPropertyValue("$language");
                        break;
                    default:
                        res = base.GetValue(element, propName);
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// Reads names from the model link itself instead of from code. Here a missing source or
        /// destination yields an empty string rather than null. Example: a link with no Destination
        /// returns "" for $Supplier.
        /// </summary>
        private string GetValueForDesignElement(Element element, string propName)
        {
            Entity entity = element as Entity;
            string res = "";
            switch (propName)
            {
                case ("$name"):
                    res = element.getUniqueName().getName();
                    break;
                case ("$Client"):
                    Element source = ((Link)entity).Source;
                    res = source == null ? res : source.getUniqueName().getName();
                    break;
                case ("$Supplier"):
                    Element destination = ((Link)entity).Destination;
                    res = destination == null ? res : destination.getUniqueName().getName();
                    break;
                default:
                    res = base.GetValue(element, propName);
                    break;
            }
            return res;
        }

        /// <summary>
        /// Every element gets the same list, and tag property names are not added.
        /// </summary>
        protected override ICollection PropertyNames(Element element)
        {
            return ourPropertyNames;
        }
    }
}
