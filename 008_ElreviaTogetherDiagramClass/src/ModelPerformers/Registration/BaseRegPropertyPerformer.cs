/*
 * Holds two registration class names, one for source-code elements and one for design elements. It
 * picks between them only in projects whose "$profile" is "uml15"; other profiles get null.
 * Subclasses supply the two names through the constructor, as the association link performer does.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    internal class BaseRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Used when the deciding entity carries an "$isSourceCode" property; myDesignRegClass is
        /// used otherwise.
        /// </summary>
        private string myScRegClass;
        private string myDesignRegClass;

        public BaseRegPropertyPerformer(string scRegclass, string designRegclass)
        {
            myScRegClass = scRegclass;
            myDesignRegClass = designRegclass;
        }

        protected override string GetRegistrationClassForElement(Element element)
        {
            string regClass = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            string profile = project.getPropertyValue("$profile");
            if ("uml15" == profile)
            {
                // For an existing element, the test is made on its parent and checks only that the
                // property is present, not its value.
                if (element.getParent().hasProperty("$isSourceCode"))
                {
                    regClass = myScRegClass;
                }
                else
                {
                    regClass = myDesignRegClass;
                }
            }
            return regClass;
        }

        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            string regClass = null;
            Entity project = ModelSearchHelper.FindParentByMetaclass(parent, "Project", true);
            string profile = project.getPropertyValue("$profile");
            if ("uml15" == profile)
            {
                // For a new element, the parent it will be created under is tested in the same
                // way.
                if (parent.hasProperty("$isSourceCode"))
                {
                    regClass = myScRegClass;
                }
                else
                {
                    regClass = myDesignRegClass;
                }
            }
            return regClass;
        }
    }
}
