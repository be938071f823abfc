/*
 * Holds dialog label keys, each prefixed "label_", for seven create dialogs: package, class,
 * interface, operation, attribute, property and class diagram.
 */
namespace Elrevia.Together.DiagramClass.Actions
{
	internal struct ClassDiagramDialogLabels
	{
		public const string CREATE_PACKAGE = "label_create_package";
		public const string CREATE_CLASS = "label_create_class";
		public const string CREATE_INTERFACE = "label_create_interface";
		public const string CREATE_OPERATION = "label_create_operation";
		public const string CREATE_ATTRIBUTE = "label_create_attribute";
		public const string CREATE_PROPERTY = "label_create_property";
		public const string CREATE_CLASS_DIAGRAM = "label_create_class_diagram";
	}
}
