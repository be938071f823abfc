/*
 * Toolbar ordering numbers, all multiples of 5 from 10 to 65 with no repeats. The statement block
 * at 50 falls between the delivered message link and the return link.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramToolbarPriorities
	{
		public const int CREATE_OBJECT = 10;
		public const int CREATE_OBJECT_ACTOR = 15;
		public const int CREATE_MESSAGE_LINK = 35;
		public const int CREATE_SELF_MESSAGE_LINK = 40;
		public const int CREATE_DELIVERED_MESSAGE_LINK = 45;
		public const int CREATE_STATEMENT_BLOCK = 50;
		public const int CREATE_RETURN_LINK = 55;
		public const int CREATE_ASSOCIATION_LINK = 60;
		public const int CREATE_AGGREGATES_LINK = 65;
	}
}
