/*
 * Chooses the registration class for attribute-like members, but only in projects whose "$profile"
 * is "uml15"; every other profile yields null. In design projects, every member is
 * "rc:design:Attribute". For existing elements in other projects, the kind of the backing code
 * element decides between event, property, indexer, enum value and pure or plain attribute. For
 * members about to be created, the template's stereotypes make a similar choice, with
 * "rc:Attribute" as the fallback.
 */
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    internal class AttributeRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        public AttributeRegPropertyPerformer() : base()
        {
        }

        protected override string GetRegistrationClassForElement(Element element)
        {
            string regClass = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            string profile = project.getPropertyValue("$profile");
            if ("uml15" == profile)
            {
                if (ProjectUtils.IsDesignProject(element) == true)
                {
                    regClass = "rc:design:Attribute";
                }
                else
                {
                    // When no code element is found, the result stays null.
                    SciElement sciElement = SciUtils.FindCodeElement(element);
                    if (sciElement != null)
                    {
                        switch (sciElement.Kind)
                        {
                            // Getters and setters, like any kind not listed here, keep a null
                            // registration class.
                            case SciElementKind.eGetter:
                            case SciElementKind.eSetter:
                                break;
                            case SciElementKind.eEvent:
                                regClass = "rc:Event";
                                break;
                            case SciElementKind.eProperty:
                                regClass = "rc:Property";
                                break;
                            case SciElementKind.eField:
                            {
                                // A field whose parent entity's code element is an enum is an enum
                                // value. Otherwise, the PureAttribute flag chooses between
                                // "rc:pure:Attribute" and "rc:Attribute".
                                Entity parent = entity.getParent();
                                SciElement sciParent = SciHelperAccess.SciHelper.FindSciElement(parent);
                                if (sciParent.Kind == SciElementKind.eEnum)
                                {
                                    regClass = "rc:EnumValue";
                                }
                                else
                                {
                                    bool isPureAttribute = sciElement.SciProperties[SciProperty.PureAttribute];
                                    if (true == isPureAttribute)
                                    {
                                        regClass = "rc:pure:Attribute";
                                    }
                                    else
                                    {
                                        regClass = "rc:Attribute";
                                    }
                                }
                                break;
                            }
                            case SciElementKind.eIndexer:
                                regClass = "rc:Indexer";
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return regClass;
        }

        /// <summary>
        /// No code element is consulted on this path, so there is no pure-attribute or accessor
        /// case. A non-design uml15 member without a matching stereotype always gets
        /// "rc:Attribute".
        /// </summary>
        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            string regClass = null;
            Entity project = ModelSearchHelper.FindParentByMetaclass(parent, "Project", true);
            string profile = project.getPropertyValue("$profile");
            if ("uml15" == profile)
            {
                if (ProjectUtils.IsDesignProject(parent) == true)
                {
                    regClass = "rc:design:Attribute";
                }
                else
                {
                    // Set before the stereotypes are read, so a template without stereotypes or
                    // with none of the listed ones keeps this value.
                    regClass = "rc:Attribute";
                    var stereotypes = GetStereotypes(template);
                    if (stereotypes == null)
                        return regClass;
                    // The checks run in this order and the first match wins. For example, a
                    // template carrying both "event" and "property" becomes "rc:Event".
                    if (stereotypes.Contains("event"))
                    {
                        regClass = "rc:Event";
                    }
                    else if (stereotypes.Contains("property"))
                    {
                        regClass = "rc:Property";
                    }
                    else if (stereotypes.Contains("indexer"))
                    {
                        regClass = "rc:Indexer";
                    }
                    else if (stereotypes.Contains("enum_value"))
                    {
                        regClass = "rc:EnumValue";
                    }
                }
            }
            return regClass;
        }
    }
}
