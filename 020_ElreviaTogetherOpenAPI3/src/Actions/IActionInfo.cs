using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Actions {
	/// <summary>
	/// ActionInfo defines actions in separated XML files.
	/// </summary>
	public interface IActionInfo {
		/// <summary>
		/// Defines the id of an action.
		/// </summary>
		string ActionId {get;}
		
		/// <summary>
		/// Defines the subjects for which the action should be recognized.
		/// </summary>
		string [] Subjects {get;}
		
		/// <summary>
		/// Defines the diagram for which the action should be recognized.
		/// </summary>
		string [] Diagrams {get;}
		
		/// <summary>
		/// Defines the language for which the action should be recognized.
		/// </summary>
		string Language {get;}
		
		/// <summary>
		/// Defines the UIDescriptorInfo of the action.
		/// </summary>
		IUIDescriptorInfo UIDescriptorInfo {get;}
	}
}
