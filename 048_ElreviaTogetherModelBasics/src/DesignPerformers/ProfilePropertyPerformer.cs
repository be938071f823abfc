/*
 * Reports an element's $profile value as a UML profile string. The default is "uml15", and the
 * result is "uml20" only for elements whose $language is "design" and whose IDE project is set to
 * UML 2.0.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore;

namespace Elrevia.Together.ModelBasics.DesignPerformers {
    internal class ProfilePropertyPerformer : PropertyPerformer {
        public ProfilePropertyPerformer()
            : base("$profile") {
        }
        
        protected override string GetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName) {
            // For example, an element with $language "java" returns "uml15" without looking up any
            // IDE project.
            string result = "uml15";
            Entity entity = ModelSearchHelper.GetEntity(element);
            Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            string language = element.getPropertyValue("$language");
            if ("design" == language) {
                result = "uml15";
                // The IDE project is found by the $name of the model's Project entity, so the two
                // names must match for the lookup to succeed.
                IIdeProject temProject = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project.getPropertyValue("$name"));
                if (temProject.TGProject.UMLVersion == UMLVersion.UML20){
					result = "uml20";
                }
            }                        
			return result;
        }
    }
}
