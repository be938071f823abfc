/*
 * Gives read-only property values for an implementation link, reading client, supplier and name
 * through SciUtils.InheritanceLink. Read-only state and language come from the link and its
 * parent. Any other property name goes to the InheritanceBasePropertyPerformer base.
 */
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;

namespace Elrevia.Together.ModelPerformers.Properties
{
    public class ImplementationLinkPropertyPerformer : InheritanceBasePropertyPerformer
    {
        /// <summary>
        /// Filled once by the static constructor. It is returned as is by PropertyNames for every
        /// element.
        /// </summary>
        private static IList ourPropertyNames;

        static ImplementationLinkPropertyPerformer()
        {
            ourPropertyNames = new ArrayList();

            ourPropertyNames.Add("$name");
            ourPropertyNames.Add("$Client");
            ourPropertyNames.Add("$Supplier");
            ourPropertyNames.Add("$ReadOnly");
            ourPropertyNames.Add("$language");
            ourPropertyNames.Add("$generic_parameters");
            ourPropertyNames.Add("$generic_parameters_text");
        }

        protected override string GetValue(Element element, string propName)
        {
            string res = null;
            // The cast is not checked. If the element is not an Entity, a null is passed on to
            // getSupplierQualifiedName.
            Entity linkEntity = element as Entity;
            switch (propName)
            {
                case ("$name"):
                    res = SciUtils.InheritanceLink.getSupplierQualifiedName(linkEntity);
                    break;
                case ("$Client"):
                    Elrevia.SCI.SciElement sciClient = SciUtils.InheritanceLink.getLinkSource(element);
                    // res stays null when no source code element is found.
                    if (sciClient != null)
                        res = sciClient.Name;
                    break;
                case ("$Supplier"):
                    Elrevia.SCI.SciElement sciSupplier = SciUtils.InheritanceLink.getLinkDestination(element);
                    if (sciSupplier != null)
                        res = sciSupplier.Name;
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
            return res;
        }

        /// <summary>
        /// Returns the shared static list itself, not a copy, and adds no tag properties.
        /// </summary>
        protected override ICollection PropertyNames(Element element)
        {
            return ourPropertyNames;
        }
    }
}
