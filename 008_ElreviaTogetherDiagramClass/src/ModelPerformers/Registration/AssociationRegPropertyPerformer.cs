/*
 * Chooses the registration class for association links. This only applies in projects whose
 * "$profile" is "uml15"; any other profile yields null. The same two class names are handed to the
 * base, which applies the identical test when a link is created from a metaclass.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    internal class AssociationRegPropertyPerformer : BaseRegPropertyPerformer
    {
        public AssociationRegPropertyPerformer() : base("rc:sc:AssociationLink", "rc:design:AssociationLink")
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
                // Only the presence of "$isSourceCode" on the parent is tested, not its value. A
                // link with it gets "rc:sc:AssociationLink", any other link
                // "rc:design:AssociationLink".
                if (element.getParent().hasProperty("$isSourceCode"))
                {
                    regClass = "rc:sc:AssociationLink";
                }
                else
                {
                    regClass = "rc:design:AssociationLink";
                }
            }
            return regClass;
        }
    }
}
