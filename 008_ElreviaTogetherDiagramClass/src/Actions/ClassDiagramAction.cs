/*
 * Declares the string ids of the class diagram's actions: one selects a class in the model view,
 * and the rest add members or types. Every id starts with "$diagram.class.", and so does the
 * element group id in ClassDiagramActionGroup.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
	/// <summary>
	/// Holds only constants, so it is used through its type name and carries no state.
	/// </summary>
	internal struct ClassDiagramAction
	{
		// the 'Select class in Model View' actions ids
		public const string SELECT_CLASS_IN_MODEL_VIEW = "$diagram.class.select_class_in_model_view";
		// additional actions ids
		public const string ADD_OPERATION = "$diagram.class.add_operation";
		public const string ADD_PROCEDURE = "$diagram.class.add_procedure";
		public const string ADD_ATTRIBUTE = "$diagram.class.add_attribute";
		public const string ADD_PROPERTY = "$diagram.class.add_property";
		public const string ADD_CONSTRUCTOR = "$diagram.class.add_constructor";
		public const string ADD_EVENT = "$diagram.class.add_event";
		public const string ADD_INDEXER = "$diagram.class.add_indexer";
		public const string ADD_ENUM_VALUE = "$diagram.class.add_enum_value";
		public const string ADD_CLASS = "$diagram.class.add_class";
		public const string ADD_INTERFACE = "$diagram.class.add_interface";
	}
}
