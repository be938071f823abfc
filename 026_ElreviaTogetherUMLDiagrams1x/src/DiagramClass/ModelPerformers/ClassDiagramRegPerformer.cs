/*
 * Picks the registration class for a class diagram from the $language property of the nearest
 * enclosing Project. Only the value "design" gives "rc:Design Class Diagram"; any other value
 * gives "Class Diagram". The first override starts from an existing element and the second from
 * the parent of an element being created; both apply the same rule.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	internal class ClassDiagramRegPerformer
		: RegistrationClassPropertyPerformer
	{
        protected override string GetRegistrationClassForElement(Element element)
        {
            string res = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            string language = project.getPropertyValue("$language");
            // A null or unset $language takes the else branch, as does any other string.
            if (language == "design")
            {
                res = "rc:Design Class Diagram";
            }
            else
                res = "Class Diagram";
            return res;
        }

        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template,
           Entity parent)
        {
            string res = null;
            Entity project = ModelSearchHelper.FindParentByMetaclass(parent, "Project", true);
            string language = project.getPropertyValue("$language");
            if (language == "design")
            {
                res = "rc:Design Class Diagram";
            }
            else
                res = "Class Diagram";
            return res;
        }
    }
}
