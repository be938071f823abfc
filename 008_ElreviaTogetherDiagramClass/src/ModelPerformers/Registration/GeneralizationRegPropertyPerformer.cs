/*
 * Maps generalization links to a source-code or design registration class. The constructor hands
 * both names to BaseRegPropertyPerformer, and for uml15 projects the element override decides
 * between them by looking at the link's parent.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    class GeneralizationRegPropertyPerformer : BaseRegPropertyPerformer
    {
        /// <summary>
        /// The source-code name comes first and the design name second.
        /// </summary>
        public GeneralizationRegPropertyPerformer() : base( /* NOI18N */"rc:sc:GeneralizationLink", /* NOI18N */"rc:design:GeneralizationLink")
        {
        }

        /// <summary>
        /// Returns null for any profile but uml15. The link counts as source code when its parent
        /// carries a $isSourceCode property; only the property's presence is tested, not its value.
        /// </summary>
        override protected string GetRegistrationClassForElement(Element element)
        {
            string registrationClass = null;
            Elrevia.Together.OpenAPI3.Model.Elements.Entity theEntity = ModelSearchHelper.GetEntity(element);
            Elrevia.Together.OpenAPI3.Model.Elements.Entity projEntity = ModelSearchHelper.FindParentByMetaclass(theEntity, /* NOI18N */"Project", true);
            string profile = projEntity.getPropertyValue(/* NOI18N */"$profile");
            if (/* NOI18N */"uml15" == profile)
            {
                if (element.getParent().hasProperty(/* NOI18N */"$isSourceCode"))
                {
                    registrationClass = /* NOI18N */"rc:sc:GeneralizationLink";
                }
                else
                {
                    registrationClass = /* NOI18N */"rc:design:GeneralizationLink";
                }
            }
            return registrationClass;
        }
    }
}
