/*
 * Ordering numbers for the unlink, import and go-to class entries, ascending in that order.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct ObjectGroupMenuPriorities
	{
		public const int UNLINK_CLASS = 10;
		public const int IMPORT_CLASS = 15;
		public const int GOTO_CLASS = 20;
	}
}
