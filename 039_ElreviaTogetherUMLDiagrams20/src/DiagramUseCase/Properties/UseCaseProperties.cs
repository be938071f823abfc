/*
 * Declares string constant keys for use case properties: one editor key under
 * "$property.editor.usecase20." and the property keys under "$property.usecase20.".
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramUseCase.Properties {
	internal struct UseCaseEditors20 {
		public const string BEHAVIOR_EDITOR = "$property.editor.usecase20.behavior_editor";
	}

	public struct UseCaseProperties20 {
		public const string BEHAVIOR = "$property.usecase20.behavior";
		public const string PRECONDITION = "$property.usecase20.precondition";
		/// <summary>
		/// Each condition key has a sibling key made by appending ".language" to it.
		/// </summary>
		public const string PRECONDITION_LANGUAGE = "$property.usecase20.precondition.language";
		public const string POSTCONDITION = "$property.usecase20.postcondition";
		public const string POSTCONDITION_LANGUAGE = "$property.usecase20.postcondition.language";
	}
}
