/*
 * Translates the visibility of class-diagram elements between the stored form ($public, $private,
 * $packageLocal, $protected) and the plain words public, private, package and protected. The
 * constructor fills two lookup tables. GetValue turns what the base performer reads into a plain
 * word, and SetValue turns a plain word back into the stored form before handing it to the base
 * performer. When nothing usable is stored, GetValue picks a default from the element's meta type
 * and its parent's meta type, and members of an interface always read as public. CanSetValue
 * vetoes any value other than public for an interface member, and Properties exposes the single
 * visibility property through GetValue.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
    /// <summary>
    /// <see cref="Elrevia.Together.ModelBasics.DesignPerformers.AdvancedPropertyPerformer"/>
    /// performer for Visibility property of the class diagram.
    /// </summary>
    /// <remarks>
    /// This performer resolves additional visibility values, depends on the context.
    /// </remarks>
    public class ClassVisibilityPropertyPerformer : AdvancedPropertyPerformer {

        /// <summary>
        /// The base performer is given both the visibility property and the modifier property name.
        /// The two tables filled here must stay exact inverses, because GetValue and SetValue
        /// translate through opposite tables, and a word missing from one side reads or writes as
        /// null.
        /// </summary>
        public ClassVisibilityPropertyPerformer()
            : base("@visibility", MOD_VISIBILITY) {
            //fill hashtables
            myModelToDs["public"] = "$public";
            myModelToDs["private"] = "$private";
            myModelToDs["package"] = "$packageLocal";
            myModelToDs["protected"] = "$protected";

            // Reverse of the table above. A stored value not listed here translates to null in
            // GetValue and falls through to the meta-type defaults.
            myDsToModel["$public"] = "public";
            myDsToModel["$private"] = "private";
            myDsToModel["$packageLocal"] = "package";
            myDsToModel["$protected"] = "protected";
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.GetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.GetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <returns></returns>
        protected override String GetValue(Element element, String propName) {
            // Only entities carry visibility here; any other element reads as an empty string.
            Entity entity = element as Entity;
            if (entity == null) {
                return "";
            }
            String result = "";

            // The parent's meta type decides both the interface rule below and the default for
            // nested classifiers.
            String parentMetaType = entity.getParent().getMetaInfo().TheMetaType;

            //Interface members are always public
            if (parentMetaType == "mt:design:Interface") {
                result = "public";
            } else {
                // Hashtable lookups return null for unknown keys, so a missing stored value and an
                // unrecognised one both reach the default switch.
                result = base.GetValue(element, propName);
                if (result != null) {
                    result = myDsToModel[result] as String;
                }
                if (result == null) {
                    // Defaults by element kind: an attribute with nothing stored reads private, an
                    // operation reads public, and any unlisted kind reads public.
                    switch (element.getMetaInfo().TheMetaType) {
                        case "mt:design:Attribute": {
                            result = "private";
                            break;
                        }
                        case "mt:design:Operation": {
                            result = "public";
                            break;
                        }
                        // For nested classifiers, one under a project or namespace reads package,
                        // one inside a class or association class reads private, and anything else
                        // reads public. For example, a class declared inside another class with no
                        // stored visibility shows as private.
                        case "mt:design:Class":
                        case "mt:design:Interface":
                        case "mt:design:AssociationClass": {
                            //has no mod_visibility
                            if (parentMetaType == "mt:design:Interface" ||
                                parentMetaType == "mt:Project" ||
                                parentMetaType == "mt:design:Namespace") {
                                result = "package";
                            } else if (parentMetaType == "mt:design:Class" ||
                                parentMetaType == "mt:design:AssociationClass") {
                                result = "private";
                            } else {
                                result = "public";
                            }
                            break;
                        }
                        default: {
                            result = "public";
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// <see cref="IPropertyPerformer.CanSetValue">Elrevia.Together.OpenAPI3.Model.Performer.IPropertyPerformer.CanSetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected override bool CanSetValue(Element element, String propName,
            String propValue, Element template) {
            Entity entity = element as Entity;
            if (entity == null) {
                return false;
            }

            bool result;
            // Members of an interface accept only public. Any other value is refused by throwing a
            // veto that carries the resource message, instead of returning false.
            if (MetaInfoUtils.GetMetaType(entity.getParent()) == "mt:design:Interface") {
                result = propValue == "public";
                if (propValue == "public") {
                    result = true;
                } else {
                    result = false;
                    throw new VetoException(MSG_CANNOT_SET_NOT_PUBLIC_VISIBILITY_FOR_INTERFACE_MEMBER);
                }
            } else {
                // Outside interfaces, the base performer decides.
                result = base.CanSetValue(element, propName, propValue, template);
            }
            return result;
        }

        /// <summary>
        /// Sets "visibility" property for given topology element.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="template"></param>
        /// <returns>models property that was set</returns>
        protected override Property SetValue(Element element, String propName,
                                             String propValue, Element template) {
            Property property = null;
            if (propValue != null) {
                // Translates the plain word to its stored form; a word not in the table becomes
                // null and is passed on as null. The null guard matters because a Hashtable lookup
                // with a null key throws.
                propValue = myModelToDs[propValue] as String;
            }
            // Writes through the performer's own PropertyName, not the propName argument.
            property = base.SetValue(element, PropertyName, propValue, template);
            return property;
        }

        /// <summary>
        /// Creates <see cref="PropertyEnumeration"/> object that consist of
        /// all available properties for given element.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <returns>properties of selected element</returns>
        protected override PropertyEnumeration Properties(Element element, String propName) {
            ArrayList properties = new ArrayList();
            // A null propName asks for all properties. This performer owns one, so both cases
            // yield a single adapter holding the current translated value, and any other name
            // yields an empty enumeration.
            if (propName == PropertyName || propName == null) {
                properties.Add(
                    new PropertyAdapter(PropertyName, GetValue(element, PropertyName), element));
            }

            return EnumerationConverter.CreatePropertyEnumeration(properties);
        }

        /// <summary>
        /// Maps plain words to stored forms for SetValue. It is filled in the constructor and only
        /// read afterwards.
        /// </summary>
        private Hashtable myModelToDs = new Hashtable();
        /// <summary>
        /// Maps stored forms to plain words for GetValue.
        /// </summary>
        private Hashtable myDsToModel = new Hashtable();

        private const string MOD_VISIBILITY = "@mod_Visibility";
        /// <summary>
        /// Loaded once from the caller's resource provider when the type is initialised, and used
        /// as the veto message for non-public interface members.
        /// </summary>
        private static readonly string MSG_CANNOT_SET_NOT_PUBLIC_VISIBILITY_FOR_INTERFACE_MEMBER = ResourcesAccess.ResManager.CallerResourceProvider().GetString("cannot_set_not_public_visibility_for_interface_member");
    }
}
