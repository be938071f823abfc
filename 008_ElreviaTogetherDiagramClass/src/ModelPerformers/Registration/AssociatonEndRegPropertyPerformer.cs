/*
 * Chooses the registration class for association ends, both for existing elements and for ends
 * about to be created under a parent. The choice depends on the project's "$profile" and on
 * whether the project is a design project. Under "uml20", only design projects get
 * "rc:design:association_end_20" and others get null. Under any other profile, including a missing
 * one, design projects get "rc:design:association_end" and the rest get "rc:association_end".
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    internal class AssociatonEndRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        public AssociatonEndRegPropertyPerformer() : base()
        {
        }

        protected override string GetRegistrationClassForElement(Element element)
        {
            string regClass = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            string profile = project.getPropertyValue("$profile");
            if ("uml20" == profile)
            {
                if (ProjectUtils.IsDesignProject(element) == true)
                {
                    regClass = "rc:design:association_end_20";
                }
            }
            else
            {
                // Example: a project with "$profile" "uml15" that is not a design project yields
                // "rc:association_end".
                if (ProjectUtils.IsDesignProject(entity) == true)
                {
                    regClass = "rc:design:association_end";
                }
                else
                {
                    regClass = "rc:association_end";
                }
            }
            return regClass;
        }

        /// <summary>
        /// Works from the parent alone; the metaClass and template arguments do not affect the
        /// result.
        /// </summary>
        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            string regClass = null;
            Entity project = ModelSearchHelper.FindParentByMetaclass(parent, "Project", true);
            string profile = project.getPropertyValue("$profile");
            if ("uml20" == profile)
            {
                if (ProjectUtils.IsDesignProject(parent) == true)
                {
                    regClass = "rc:design:association_end_20";
                }
            }
            else
            {
                if (ProjectUtils.IsDesignProject(parent) == true)
                {
                    regClass = "rc:design:association_end";
                }
                else
                {
                    regClass = "rc:association_end";
                }
            }
            return regClass;
        }
    }
}
