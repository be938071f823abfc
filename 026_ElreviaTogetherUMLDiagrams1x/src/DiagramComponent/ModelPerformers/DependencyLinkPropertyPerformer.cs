/*
 * Decides whether a property of a dependency link may take a new value. For a stereotype change,
 * it builds the template that the stereotype implies and fills it with the link's current ends. It
 * then asks the link's parent whether it would accept a child of the link's metaclass with that
 * template. Every other property goes to the base performer's check.
 */
using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
    public class DependencyLinkPropertyPerformer : DesignToSourceLinkPropertyPerformer
    {
        #region implemented methods from PropertyPerformer

        protected override bool CanSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
            bool retvalue = false;
            switch (propName)
            {
                case "@stereotype":

                    // An element that is not an Entity gives a null link here, which
                    // ValidateStereotype treats as settable.
                    retvalue = ValidateStereotype(propValue, element as Entity);
                    break;
                default:

                    retvalue = base.CanSetValue(element, propName, propValue, template);
                    break;
            }
            return retvalue;
        }

        #endregion

        #region private methods

        private bool ValidateStereotype(String stereotype, Entity link)
        {
            // Defaults to true, so a null link leaves the value settable.
            bool canSet = true;
            if (link != null)
            {
                Entity container = link.getParent();
                Entity newTemplate = DMPerformerUtil.GetTemplateForStereotype(stereotype);

                // Fills the template with the link's source and destination, so the container
                // judges the link as it would exist with the new stereotype.
                Elrevia.Together.OpenAPI3.Model.Utils.TemplateHelper.FillTemplateForLink(newTemplate, ((Link)link).Source as Entity, ((Link)link).Destination as Entity);

                try
                {
                    // A VetoException from the container makes the value unsettable.
                    canSet = container.canCreateChildEntity(link.getUniqueName().getMetaclass(), newTemplate);
                }
                catch (VetoException)
                {
                    canSet = false;
                }
            }
            return canSet;
        }

        #endregion
    }
}
