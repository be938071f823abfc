/*
 * Decides which registration class an operation gets: plain operation, constructor, destructor,
 * accessor or operator, with design and source-code variants. Only the uml15 profile yields
 * anything; other profiles give null. For existing elements, design projects read stereotypes from
 * the design model, while source projects read the kind of the matching code element. New elements
 * are judged by the template's stereotypes. CollectDSStereotypes gathers the design-model
 * stereotypes into a set, or returns null when there are none.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    class OperationRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Example: in a uml15 design project, an operation stereotyped constructor inside a class
        /// gives rc:design:Constructor. Inside a parent whose meta type is mt:design:Interface it
        /// stays rc:design:Operation.
        /// </summary>
        override protected string GetRegistrationClassForElement(Element element)
        {
            string registrationClass = null;
            Elrevia.Together.OpenAPI3.Model.Elements.Entity theEntity = ModelSearchHelper.GetEntity(element);
            Elrevia.Together.OpenAPI3.Model.Elements.Entity projEntity = ModelSearchHelper.FindParentByMetaclass(theEntity, /* NOI18N */"Project", true);
            string profile = projEntity.getPropertyValue(/* NOI18N */"$profile");
            if (/* NOI18N */"uml15" == profile)
            {
                if (ProjectUtils.IsDesignProject(element))
                {
                    registrationClass = /* NOI18N */"rc:design:Operation";
                    // CollectDSStereotypes returns null rather than an empty set when no
                    // stereotype exists, hence the null check before Contains.
                    Hashset stereotypes = CollectDSStereotypes(theEntity);
                    if (stereotypes != null && stereotypes.Contains(/* NOI18N */"constructor") && MetaInfoUtils.GetMetaType(theEntity.getParent()) != /* NOI18N */"mt:design:Interface")
                    {
                        registrationClass = /* NOI18N */"rc:design:Constructor";
                    }
                }
                else
                {
                    // When no code element is found the switch is skipped and the result stays
                    // null, even though the profile matched.
                    SciElement scElem = SciUtils.FindCodeElement(element);
                    if (scElem != null)
                    {
                        switch (scElem.Kind)
                        {
                            // METHOD shares its label with default, so any kind not listed in this
                            // switch maps to rc:Operation.
                            case SciElementKind.METHOD : 
                            default :
                            registrationClass = /* NOI18N */"rc:Operation";
                            break;
                            case SciElementKind.CONSTRUCTOR : 
                            registrationClass = /* NOI18N */"rc:Constructor";
                            break;
                            case SciElementKind.DESTRUCTOR : 
                            registrationClass = /* NOI18N */"rc:Destructor";
                            break;
                            case SciElementKind.SIMPLE_PROPERTY:
                            case SciElementKind.GET_ACCESSOR : 
                            case SciElementKind.SET_ACCESSOR : 
                            case SciElementKind.GET_REQ_ACCESSOR : 
                            case SciElementKind.SET_REQ_ACCESSOR : 
                            case SciElementKind.COM_PROP_ACCESSOR : 
                            // These property and accessor kinds are told apart by runtime type.
                            // SciAccessor objects become rc:Accessor; other ones use the OPERATOR
                            // flag to pick rc:Operator or rc:Operation.
                            if (scElem is SciAccessor)
                            {
                                registrationClass = /* NOI18N */"rc:Accessor";
                            }
                            else
                            {
                                if (scElem.SciProperties[SciProperty.OPERATOR])
                                {
                                    registrationClass = /* NOI18N */"rc:Operator";
                                }
                                else
                                {
                                    registrationClass = /* NOI18N */"rc:Operation";
                                }
                            }
                            break;
                            // These four kinds each assign rc:Operation explicitly, the same
                            // result the default label would give.
                            case SciElementKind.METHOD_TEMPLATE : 
                            registrationClass = /* NOI18N */"rc:Operation";
                            break;
                            case SciElementKind.FUNCTION : 
                            registrationClass = /* NOI18N */"rc:Operation";
                            break;
                            case SciElementKind.FUNCTION_TEMPLATE : 
                            registrationClass = /* NOI18N */"rc:Operation";
                            break;
                            case SciElementKind.ACTIONSCRIPT_FUNCTION : 
                            registrationClass = /* NOI18N */"rc:Operation";
                            break;
                        }
                    }
                }
            }
            return registrationClass;
        }
        
        /// <summary>
        /// Stereotypes come from template rather than from a model element. A null set returns the
        /// plain operation class at once. Otherwise constructor is checked before destructor, so a
        /// template carrying both gets rc:Constructor. Design projects ignore destructor, and
        /// unlike the element path no interface check is made.
        /// </summary>
        override protected string GetRegistrationClassForMetaclass(string metaClass, Element template, Elrevia.Together.OpenAPI3.Model.Elements.Entity parent)
        {
            string registrationClass = null;
            // Resolves parent's entity to find the enclosing Project and its $profile.
            Elrevia.Together.OpenAPI3.Model.Elements.Entity theEntity = ModelSearchHelper.GetEntity(parent);
            Elrevia.Together.OpenAPI3.Model.Elements.Entity projEntity = ModelSearchHelper.FindParentByMetaclass(theEntity, /* NOI18N */"Project", true);
            string profile = projEntity.getPropertyValue(/* NOI18N */"$profile");
            if (/* NOI18N */"uml15" == profile)
            {
                if (ProjectUtils.IsDesignProject(parent))
                {
                    registrationClass = /* NOI18N */"rc:design:Operation";
                    Hashset stereotypes = GetStereotypes(template);
                    if (stereotypes == null)
                        return registrationClass;
                    if (stereotypes.Contains(/* NOI18N */"constructor"))
                    {
                        registrationClass = /* NOI18N */"rc:design:Constructor";
                    }
                } 
                else
                {
                    registrationClass = /* NOI18N */"rc:Operation";
                    Hashset stereotypes = GetStereotypes(template);
                    if (stereotypes == null)
                        return registrationClass;
                    if (stereotypes.Contains(/* NOI18N */"constructor"))
                    {
                        registrationClass = /* NOI18N */"rc:Constructor";
                    }
                    else if (stereotypes.Contains(/* NOI18N */"destructor"))
                    {
                        registrationClass = /* NOI18N */"rc:Destructor";
                    }                    
                }
            }
            return registrationClass;
        }

        protected Hashset CollectDSStereotypes(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
        {
            Hashset stereotypes = null;
            IDSElement dsElem = DMPerformerUtil.FindDSElement(entity);
            PropertyEnumeration propertyEnumeration = DSUtils.GenerateDSProperties(/* NOI18N */"@stereotype", entity, dsElem);
            while (propertyEnumeration.hasMoreElements())
            {
                if (stereotypes == null)
                {
                    stereotypes = new Hashset();
                }
                stereotypes.Add(propertyEnumeration.next().getValue());
            }
            return stereotypes;
        }
    }
}
