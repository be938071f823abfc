/*
 * Picks the registration-class string for association-class connectors from the owning project's
 * $profile and from whether the project is a design project. Both overrides climb to the nearest
 * "Project" ancestor, read $profile and branch the same way. One starts from an existing element;
 * the other starts from the parent that a new element of a given metaclass would go under. With
 * uml20 only design projects get a class, uml15 chooses between the design and sc variants, and
 * any other profile, including a missing one, yields null.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    class ConnectorRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Resolves the element's entity first so the project lookup walks the entity tree, while
        /// the design-project test is made on the element itself. Example: a uml15 project that is
        /// not a design project gives rc:sc:AssociationClassConnectorAspect.
        /// </summary>
        override protected string GetRegistrationClassForElement(Element element)
        {
            string registrationClass = null;
            Elrevia.Together.OpenAPI3.Model.Elements.Entity theEntity = ModelSearchHelper.GetEntity(element);
            Elrevia.Together.OpenAPI3.Model.Elements.Entity projEntity = ModelSearchHelper.FindParentByMetaclass(theEntity, /* NOI18N */"Project", true);
            string profile = projEntity.getPropertyValue(/* NOI18N */"$profile");
            // No branch assigns under uml20 for a non-design project, so the result stays null
            // there.
            if (/* NOI18N */"uml20" == profile)
            {
                if (ProjectUtils.IsDesignProject(element))
                {
                    registrationClass = /* NOI18N */"rc:design:AssociationClassConnectorAspect20";
                }
            }
            else if (/* NOI18N */"uml15" == profile)
            {
                if (ProjectUtils.IsDesignProject(element))
                {
                    registrationClass = /* NOI18N */"rc:design:AssociationClassConnectorAspect";
                }
                else
                {
                    registrationClass = /* NOI18N */"rc:sc:AssociationClassConnectorAspect";
                }
            }
            return registrationClass;
        }

        /// <summary>
        /// Makes the same decision as GetRegistrationClassForElement, but the project and the
        /// design test come from parent; metaClass and template are not read.
        /// </summary>
        override protected string GetRegistrationClassForMetaclass(string metaClass, Element template, Elrevia.Together.OpenAPI3.Model.Elements.Entity parent)
        {
            string registrationClass = null;
            Elrevia.Together.OpenAPI3.Model.Elements.Entity projEntity = ModelSearchHelper.FindParentByMetaclass(parent, /* NOI18N */"Project", true);
            string profile = projEntity.getPropertyValue(/* NOI18N */"$profile");
            if (/* NOI18N */"uml20" == profile)
            {
                if (ProjectUtils.IsDesignProject(parent))
                {
                    registrationClass = /* NOI18N */"rc:design:AssociationClassConnectorAspect20";
                }
            }
            else if (/* NOI18N */"uml15" == profile)
            {
                if (ProjectUtils.IsDesignProject(parent))
                {
                    registrationClass = /* NOI18N */"rc:design:AssociationClassConnectorAspect";
                }
                else
                {
                    registrationClass = /* NOI18N */"rc:sc:AssociationClassConnectorAspect";
                }
            }
            return registrationClass;
        }
    }
}
