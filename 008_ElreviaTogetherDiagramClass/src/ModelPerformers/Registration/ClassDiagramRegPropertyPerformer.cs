/*
 * Picks registration class names for class diagrams from the owning project's "$language". A
 * "design" language gets the "rc:Design …" names, and any other language gets the plain ones. An
 * existing diagram whose "$defaultDiagram" flag is true counts as a package diagram, while a newly
 * created one is always a class diagram.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Registration
{
    internal class ClassDiagramRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        public ClassDiagramRegPropertyPerformer() : base()
        {
        }

        protected override string GetRegistrationClassForElement(Element element)
        {
            string regClass = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            string language = project.getPropertyValue("$language");
            // Without a design-model element for the entity, the result is null whatever the
            // language.
            IDSElement diagram = DMPerformerUtil.FindDSElement(entity);
            if (diagram != null)
            {
                if (language == "design")
                {
                    // Example: in a design project, a diagram with a true "$defaultDiagram" gets
                    // "rc:Design Package Diagram". Truth is judged by DMPerformerUtil.IsTrueValue
                    // rather than by string comparison.
                    regClass = DMPerformerUtil.IsTrueValue(diagram.getProperty("$defaultDiagram")) ? "rc:Design Package Diagram" : "rc:Design Class Diagram";
                }
                else
                {
                    regClass = DMPerformerUtil.IsTrueValue(diagram.getProperty("$defaultDiagram")) ? "Package Diagram" : "Class Diagram";
                }
            }
            return regClass;
        }

        /// <summary>
        /// New diagrams always get a class-diagram name; the metaclass and template do not affect
        /// the choice.
        /// </summary>
        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            string regClass = null;
            Entity project = ModelSearchHelper.FindParentByMetaclass(parent, "Project", true);
            string language = project.getPropertyValue("$language");
            if (language == "design")
            {
                regClass = "rc:Design Class Diagram";
            }
            else
            {
                regClass = "Class Diagram";
            }
            return regClass;
        }
    }
}
