using System.Collections.Specialized;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Actions {
	/// <summary>
	/// Defines all the current conditions and objects passed to an action used both for
	/// building UI and for applying the action. 
	/// 
	/// In many cases the registration class
	/// for a subject supplied to the action may not describe the full type of the subject.
	/// The original Java code that defined OpenAPI had another property that could be used to more
	/// fully define the type of the subejt. This property can be requested from the REd IDE
	/// but is not yet available. To discover the type of the subject - existence of particular
	/// properties that are expected on the element will be required. Check the original element
	/// ICI documentation for what properties may be expected for each of the available types
	/// of elements discoverable from the REd IDE.
	/// </summary>
	public interface IActionContext {
		/// <summary>
		/// Gets a parameter by key.
		/// </summary>
		/// <param name="key">A key for the parameter.</param>
		/// <returns>The context parameter or <code>null</code> if not exists.</returns>
		object GetParameter(string key);
		/// <summary>
		/// Gets a value that specifies whether this action context has a particular parameter.
		/// </summary>
		/// <param name="key">The name of the parameter whose availability to determine.</param>
		/// <returns>A value that denotes whether this action context contains the parameter
		/// specified.</returns>
		bool HasParameter(string key);
		/// <summary>
		/// Gets a flag which denotes the current context in which client requests
		/// actions.
		/// </summary>
		ActionUseArea UseArea { get; }
		/// <summary>
		/// Gets a diagram registration class for a selected diagram.
		/// </summary>
		string DiagramRegistrationClass { get; }
		/// <summary>
		/// Gets the subject registration class.
		/// </summary>
		string SubjectRegistrationClass { get; }
		/// <summary>
		/// Gets the reference to a diagram collection. May be <code>null</code>
		/// if a subject belongs to a model, but not to a diagram.
		/// </summary>
		ReferenceCollection Diagram { get; }
		/// <summary>
		/// Gets the single subject element of the action; the selected set is read through
		/// GetSubjects.
		/// </summary>
		Element Subject { get; }
		/// <summary>
		/// Get the template.
		/// The template is used in 2 cases:
		/// 1. CategorizationAction 
		///		for example if action is applied to the model - the template is persistence unit with specified name. 
		///		If the name is empty template is the same as the Subject 
		/// 2. RelationRolePluginAction: The template is the reference to the association-end 
		/// that should be added to.
		/// </summary>
		Entity Template { get; }
		/// <summary>
		/// Gets a set of string constants that denotes registered classes
		/// of selected subjects.
		/// </summary>
		/// <returns>
		/// A set of registration classes.
		/// </returns>
		StringEnumerator GetSubjectsRegistationClasses();
		/// <summary>
		/// Gets selected elements.
		/// </summary>
		/// <returns>
		/// An enumerator for the selected elements.
		/// </returns>
		IElementEnumerator GetSubjects();
		/// <summary>
		/// Gets the number of selected subjects that GetSubjects enumerates.
		/// </summary>
		int SubjectCount { get; }
	}
}
