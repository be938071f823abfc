/*
 * Exposes an element's stereotype as a property named "@stereotype" and reports an element's
 * metaclass as its registration class. StereotypePropertyPerformer reads from an internal
 * stereotype supplied by GetInternalStereotype when there is one, and otherwise falls back to the
 * value stored on the element. When an internal stereotype exists, it is also listed first in the
 * property enumeration. Set and add are refused when the new value equals that internal
 * stereotype. RegistrationClassPropertyPerformer also reads "$ExtStereotype" and other entries
 * from a template's "ElementProperties" Hashtable.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelBasics.BasicPerformers {

    public class StereotypePropertyPerformer :
        BasicPropertyPerformer {

        /// <summary>
        /// Static and returned as-is from PropertyNames, so every instance shares this one-entry
        /// list.
        /// </summary>
        private static ArrayList myPropNameList = new ArrayList(new string[]
        {
            "@stereotype"
        });

        const string STEREOTYPE_PROPERTY = "@stereotype";

        public StereotypePropertyPerformer() {
        }

        //---------IPropertyPerformer Implementation-------//

        protected override String GetValue(
            Element element, String propName) {
            // The internal stereotype wins; the element's stored "@stereotype" value is read only
            // when the hook returns null.
            String stereotype =
                GetInternalStereotype(element);
            if (stereotype == null) {
                stereotype = element.getPropertyValue(STEREOTYPE_PROPERTY);
            }
            return stereotype;
        }

        protected override PropertyEnumeration Properties(
            Element element, String propName) {
            PropertyEnumeration result =
                element.properties(STEREOTYPE_PROPERTY);
            String internalStereo =
                GetInternalStereotype(element);
            // With an internal stereotype, the adapter is put first, named "stereotype" because
            // Substring(1) drops the leading '@'. The stored properties follow it in their
            // original order.
            if (internalStereo != null) {
                ArrayList allProps = new ArrayList();
                allProps.Add(
                    new OpenAPI3.Model.Utils.Properties.PropertyAdapter(
                        STEREOTYPE_PROPERTY.Substring(1), internalStereo, element
                            ));
                // This loop drains the original enumeration, so it is replaced by a fresh one
                // built from the combined list.
                while (result.hasMoreElements()) {
                    allProps.Add(result.next());
                }
                result =
                    OpenAPI3.Model.Utils.Enums.EnumerationConverter.CreatePropertyEnumeration(allProps);
            }
            return result;
        }

        protected override bool CanSetValue(
            Element element, String propName,
            String propValue, Element template) {
            
            String internalStereo =
                GetInternalStereotype(element);
            if (internalStereo != null) {
                // String == compares values, so for example an internal "entity" and a propValue
                // of "entity" returns false without consulting the element.
                if (internalStereo == propValue) {
                    return false;
                }
            }
            return
                element.canSetPropertyValue(
                    STEREOTYPE_PROPERTY, propValue, template);
        }

        /// <summary>
        /// The internal-stereotype check is made only in CanSetValue; this method writes straight
        /// to the element.
        /// </summary>
        protected override Property SetValue(
            Element element, String propName,
            String propValue, Element template) {
            return
                element.setPropertyValue(
                    STEREOTYPE_PROPERTY, propValue, template);
        }

        protected override bool CanAddProperty(
            Element element, String propName,
            String propValue) {
                // Same rule as CanSetValue: adding a value equal to the internal stereotype is
                // refused before the element is asked.
                String internalStereo = GetInternalStereotype(element);
                if (internalStereo != null) {
                    if (internalStereo == propValue) {
                        return false;
                    }
                }
                return element.canAddProperty(STEREOTYPE_PROPERTY, propValue);
        }

        protected override Property AddProperty(
            Element element, String propName,
            String propValue) {
            return
                element.addProperty(STEREOTYPE_PROPERTY, propValue);
        }

        protected virtual String GetInternalStereotype(Element element) {
            return null;
        }

        protected override ICollection PropertyNames(Element element) {
            return myPropNameList;
        }
    }

    public class RegistrationClassPropertyPerformer :
        BasicRegistrationClassPerformer {

        public RegistrationClassPropertyPerformer() {
        }

        /// <summary>
        /// A null element yields null; otherwise the result is the metaclass part of the element's
        /// unique name.
        /// </summary>
        protected override String GetRegistrationClassForElement(Element element) {
            String res = null;
            if (element != null) {
                res = element.getUniqueName().getMetaclass();
            }
            return res;
        }

        protected override String GetRegistrationClassForMetaclass(
                            string metaClass, Element template, Entity parent) {
            // No registration class is derived from a metaclass here, whatever the arguments.
            return null;
        }

        /// <summary>
        /// Returns null when there is no template, no "ElementProperties" Hashtable, or no usable
        /// "$ExtStereotype" entry. The entry may be a string[] or a single string.
        /// </summary>
        protected InternalAPI.Util.Hashset GetStereotypes(Element template) {
            if (template == null) {
                return null;
            }
            Hashtable elemProps = template.getObjectPropertyValue("ElementProperties") as Hashtable;
            if (elemProps == null) {
                return null;
            }
            string[] stereotypes = elemProps["$ExtStereotype"] as string[];
            if (stereotypes == null) {
                // A lone string is wrapped into a one-element array so both shapes reach the same
                // set.
                string oneStereo = elemProps["$ExtStereotype"] as string;
                if (oneStereo != null) {
                    stereotypes = new string[] { oneStereo };
                }
            }
            // An empty array counts as no stereotypes and also gives null rather than an empty
            // set.
            if (stereotypes == null || stereotypes.Length < 1) {
                return null;   
            }
            return
                new InternalAPI.Util.Hashset(stereotypes);
        }

        protected string GetTemplateProperty(Element template, string propName) {
            string retValue = null;
            if (template != null) {
                Hashtable elemProps = template.getObjectPropertyValue("ElementProperties") as Hashtable;
                if (elemProps != null) {
                    // An entry that is missing or is not a string yields null through the as cast.
                    retValue = elemProps[propName] as string;
                }
            }
            return retValue;
        }
    }
}
