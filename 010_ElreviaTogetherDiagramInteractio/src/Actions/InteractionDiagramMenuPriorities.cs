/*
 * Ordering numbers for menu entries. The values 10 and 20 each appear three times, across the
 * operation, add and branch entries, so a number ranks an entry only against the entries it is
 * compared with.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramMenuPriorities
	{
		public const int SHOW_AS_SEQUENCE = 1;
		public const int SHOW_AS_COLLABORATION = 2;
		public const int SELECT_OPERATION = 7;
		public const int CHOOSE_OPERATION = 10;
		public const int UNLINK_OPERATION = 20;
		public const int GO_TO_OPERATION = 25;
		public const int ADD_OPERATION = 10;
		public const int ADD_CONSTRUCTOR = 20;
		public const int ADD_DESTRUCTOR = 30;

		public const int BRANCH_WITH_PREV = 10;
		public const int BRANCH_WITH_NONE = 20;
		public const int EDIT_CONDITION = 50;
	}
}
