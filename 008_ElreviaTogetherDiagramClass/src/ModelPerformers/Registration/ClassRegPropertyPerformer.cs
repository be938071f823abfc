/*
 * Picks the registration class for classifiers, without consulting the project profile. In design
 * projects, the "mod__interface" flag chooses between "rc:design:Interface" and "rc:design:Class".
 * That flag is read from the design-model element for existing classes and from the template for
 * new ones. Elsewhere, existing classifiers are sorted by the kind of their code element, while
 * new ones are sorted by the template's stereotypes, defaulting to "rc:Class".
 */
using Elrevia.SCI;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    internal class ClassRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        public ClassRegPropertyPerformer() : base()
        {

        }

        protected override string GetRegistrationClassForElement(Element element)
        {
            string regClass = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            if (ProjectUtils.IsDesignProject(entity))
            {
                IDSElement dsElement = DMPerformerUtil.FindDSElement(entity);
                // A design entity without a design-model element gets null.
                if (dsElement != null)
                {
                    regClass = DMPerformerUtil.IsTrueValue(dsElement.getProperty("mod__interface")) ? "rc:design:Interface" : "rc:design:Class";
                }
            }
            else
            {
                // When no code element is found, the result stays null.
                SciElement sciElement = SciUtils.FindCodeElement(entity);
                if (sciElement != null)
                {
                    switch (sciElement.Kind)
                    {
                        // The eInterface, eDispInterface and eCoClass kinds get null, as does any
                        // kind not listed.
                        case SciElementKind.eInterface:
                        case SciElementKind.eDispInterface:
                        case SciElementKind.eCoClass:
                            break;
                        case SciElementKind.eClass:
                            // ClassHelper is checked before ClassOf, so an element with both flags
                            // becomes "rc:ClassHelper".
                            if (sciElement.SciProperties[SciProperty.ClassHelper])
                            {
                                regClass = "rc:ClassHelper";
                            }
                            else if (sciElement.SciProperties[SciProperty.ClassOf])
                            {
                                regClass = "rc:ClassOf";
                            }
                            else
                            {
                                regClass = "rc:Class";
                            }
                            break;
                        case SciElementKind.eStruct:
                            regClass = "rc:Struct";
                            break;
                        case SciElementKind.eEnum:
                            regClass = "rc:Enum";
                            break;
                        case SciElementKind.eUnion:
                            regClass = "rc:Union";
                            break;
                        case SciElementKind.eAlias:
                            regClass = "rc:Typedef";
                            break;
                        case SciElementKind.eDelegate:
                            regClass = "rc:Delegate";
                            break;
                        // Both eModule and eUnit map to "rc:Module".
                        case SciElementKind.eModule:
                        case SciElementKind.eUnit:
                            regClass = "rc:Module";
                            break;
                        default:
                            break;
                    }
                }
            }
            return regClass;
        }

        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            string regClass = null;
            if (ProjectUtils.IsDesignProject(parent))
            {
                // Here the template's text must equal bool.TrueString exactly, whereas the
                // existing-class path uses DMPerformerUtil.IsTrueValue.
                if (GetTemplateProperty(template, "mod__interface") == bool.TrueString)
                {
                    regClass = "rc:design:Interface";
                }
                else
                {
                    regClass = "rc:design:Class";
                }
            }
            else
            {
                // Stays the result for a null template, a template without stereotypes, or
                // stereotypes that match none of the checks below.
                regClass = "rc:Class";
                if (template != null) {
                    var stereotypes = GetStereotypes(template);
                    // The first match wins, in the order struct, enumeration, delegate, module,
                    // union; for example, "struct" plus "union" gives "rc:Struct". The names match
                    // those that ExtStereotypePropertyPerformer reports, such as "enumeration" for
                    // enums.
                    if (stereotypes != null)
                        if (stereotypes.Contains("struct"))
                        {
                            regClass = "rc:Struct";
                        }
                        else if (stereotypes.Contains("enumeration"))
                        {
                            regClass = "rc:Enum";
                        }
                        else if (stereotypes.Contains("delegate"))
                        {
                            regClass = "rc:Delegate";
                        }
                        else if (stereotypes.Contains("module"))
                        {
                            regClass = "rc:Module";
                        }
                        else if (stereotypes.Contains("union"))
                        {
                            regClass = "rc:Union";
                        }
                }
            }
            return regClass;
        }
    }
}
