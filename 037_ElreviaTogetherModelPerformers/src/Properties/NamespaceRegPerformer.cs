/*
 * Chooses a namespace's registration class from the "$language" and "$profile" of its enclosing
 * Project entity. Design with "uml15" gives "rc:design:Namespace", and design with any other
 * profile gives "rc:design:Namespace20". Non-design with "uml15" gives "rc:Namespace", and
 * anything else gives null.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelPerformers.Properties{
	/// <summary>
	/// Performer class to compute the registration class of a namespace.
	/// </summary>
	public class NamespaceRegPerformer: RegistrationClassPropertyPerformer
	{
		protected override string GetRegistrationClassForElement(Element element) {
			string result = null;
			Entity e = ModelSearchHelper.GetEntity(element);
			Entity project = ModelSearchHelper.FindParentByMetaclass(e, "Project", true);
			string language=project.getPropertyValue("$language");
			string profile=project.getPropertyValue("$profile");
			if (language=="design") {
				result = ("uml15"==profile)?"rc:design:Namespace": "rc:design:Namespace20";
			}
			else {
				// Only "rc:Namespace" is handled by the post-unique-name-change folder performer.
				result = ("uml15"==profile)?"rc:Namespace": null;
			}
			return result;
		}

		protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent) {
			string result = null;
			// Same mapping as for an element, but the Project is found from the given parent.
			Entity e = ModelSearchHelper.GetEntity(parent);
			Entity project = ModelSearchHelper.FindParentByMetaclass(e, "Project", true);
			string language=project.getPropertyValue("$language");
			string profile=project.getPropertyValue("$profile");
			if (language=="design") {
				result = ("uml15"==profile)?"rc:design:Namespace": "rc:design:Namespace20";
			}
			else {
				result = ("uml15"==profile)?"rc:Namespace": null;
			}
			return result;
		}
	}
}
