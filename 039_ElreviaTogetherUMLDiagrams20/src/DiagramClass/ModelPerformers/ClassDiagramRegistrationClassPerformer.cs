/*
 * Chooses the registration class for class diagrams. It returns null unless the nearest Project
 * ancestor has "$language" set to "design". For an existing diagram it also needs the diagram's
 * design-store element, and it picks the package diagram variant when that element's
 * "$defaultDiagram" flag is true. A new diagram in a design project always gets the class diagram
 * variant.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Sets the registration class property of class diagrams in design projects.
    /// </summary>
    internal class ClassDiagramRegistrationClassPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public ClassDiagramRegistrationClassPerformer () { }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForElement (Element element)
        {
            string regClass = null;
            Entity entity = ModelSearchHelper.GetEntity (element);
            // The search goes up from the diagram's entity to its Project ancestor, because the
            // language is stored on the project and not on the diagram.
            Entity project = ModelSearchHelper.FindParentByMetaclass (entity, "Project", true);
			string language = project.getPropertyValue("$language");
            // The store element holds the default-diagram flag. If it is missing, the result stays
            // null even in a design project.
            IDSElement dsEntity = DMPerformerUtil.FindDSElement (entity);
			
            if (dsEntity != null && language == "design")
            {
                // Example: "$defaultDiagram" true gives "rc:Design Package Diagram 20", and false
                // gives "rc:Design Class Diagram 20".
                regClass = DMPerformerUtil.IsTrueValue (dsEntity.getProperty ("$defaultDiagram")) ?
                    "rc:Design Package Diagram 20" :
                    "rc:Design Class Diagram 20";
            }

            return regClass;
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForMetaclass (string metaClass, Element template, Entity parent)
        {
            string regClass = null;
            // For a new diagram the project is found from the parent, because the diagram has no
            // place in the model yet.
            Entity project = ModelSearchHelper.FindParentByMetaclass (parent, "Project", true);
			string language = project.getPropertyValue("$language");
			
            if (language == "design")
            {
                // This path does not read the default-diagram flag, so it never picks the package
                // variant.
                regClass = "rc:Design Class Diagram 20";
            }

            return regClass;
        }
    }
}
