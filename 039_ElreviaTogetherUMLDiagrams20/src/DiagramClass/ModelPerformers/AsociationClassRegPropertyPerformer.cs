/*
 * Chooses the registration class of an association class from the project kind and profile. Both
 * overrides share one rule: a "uml20" design project gives the 2.0 design class, any other design
 * project gives the older design class, and a non-design project gives the plain class. The two
 * copies of this rule must change together.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Sets the registration class of the AssociationClass.
    /// </summary>
    internal class AsociationClassRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public AsociationClassRegPropertyPerformer ()
        {
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForElement (Element element)
        {
            string regClass = null;
			
            // The existing element itself decides whether this is a design project.
            if (ProjectUtils.IsDesignProject (element))
            {
                regClass = ProjectUtils.GetProfile (element) == "uml20" ?
                    "rc:design:AssociationClass20" :
                    "rc:design:AssociationClass";
            }
            else 
            {
                // Non-design projects ignore the profile entirely.
                regClass = "rc:AssociationClass";
            }

            return regClass;
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForMetaclass (string metaClass, Element template, Entity parent)
        {
            string regClass = null;

            // A new element has no project of its own yet, so the parent decides. Only the parent
            // is used, not metaClass or template.
            if (ProjectUtils.IsDesignProject (parent))
            {
                regClass = ProjectUtils.GetProfile (parent) == "uml20" ?
                    "rc:design:AssociationClass20" :
                    "rc:design:AssociationClass";
            }
            else 
            {
                regClass = "rc:AssociationClass";
            }

            // The return value is always one of three non-null strings.
            return regClass;
        }
    }
}
