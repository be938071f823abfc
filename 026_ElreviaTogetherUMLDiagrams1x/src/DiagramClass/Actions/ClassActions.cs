/*
 * Holds string identifiers for class-diagram actions. Each begins with "$", and some name design
 * additions or constraint edits.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
	public class ClassActions
	{
		/// <summary>
		/// The values are constants, so they are copied into any assembly that uses them.
		/// </summary>
		public const string LOLLYPOP = "$lollypop";
		public const string ADD_ATTRIBUTE = "$add_design_attribute";
		public const string ADD_CONSTRUCTOR = "$add_design_constructor";
		public const string ADD_OPERATION = "$add_design_operation";
		public const string ADD_CLASS = "$add_design_class";
		public const string ADD_INTERFACE = "$add_design_interface";
		public const string UPDATE_CONSTRAINT = "$update_constraint";
		public const string RENAME_CONSTRAINT = "$rename_constraint";
	}
}
