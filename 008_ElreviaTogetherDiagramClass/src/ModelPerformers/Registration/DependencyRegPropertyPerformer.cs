/*
 * Chooses the registration class for dependency links. For existing elements only the uml15
 * profile gives a result. Design projects and automatic dependency links get
 * rc:design:DependencyLink; other links get rc:sc:DependencyLink when a matching code element
 * exists, and the design link otherwise. New elements from a metaclass always get the design link,
 * whatever the profile.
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
    class DependencyRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Any profile other than uml15 returns null. The checks run in order: design project, then
        /// auto dependency link, then code-element lookup. An auto link in a source project
        /// therefore never becomes rc:sc.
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
                    registrationClass = /* NOI18N */"rc:design:DependencyLink";
                }
                else if (SciUtils.IsAutoDependencyLink(theEntity))
                {
                    registrationClass = /* NOI18N */"rc:design:DependencyLink";
                }
                else
                {
                    // Only this branch can yield rc:sc:DependencyLink; a null lookup falls back to
                    // the design link rather than to null.
                    SciElement scElem = SciUtils.FindCodeElement(theEntity);
                    if (scElem != null)
                    {
                        registrationClass = /* NOI18N */"rc:sc:DependencyLink";
                    }
                    else
                    {
                        registrationClass = /* NOI18N */"rc:design:DependencyLink";
                    }
                }
            }
            return registrationClass;
        }

        override protected string GetRegistrationClassForMetaclass(string metaClass, Element template, Elrevia.Together.OpenAPI3.Model.Elements.Entity parent)
        {
            return /* NOI18N */"rc:design:DependencyLink";
        }
    }
}
