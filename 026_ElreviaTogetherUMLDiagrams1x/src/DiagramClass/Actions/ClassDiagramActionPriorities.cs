/*
 * Ranks class diagram create actions. Association class shares 25 with attribute and object shares
 * 30 with operation, so neither pair is ordered by rank.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
	internal struct ClassDiagramActionPriorities
	{
		public const int CREATE_CLASS = 15;
		public const int CREATE_INTERFACE = 20;
		public const int CREATE_ATTRIBUTE = 25;
		public const int CREATE_OPERATION = 30;
		public const int CREATE_ASSOCIATION_CLASS = 25;

		public const int CREATE_PACKAGE = 27;
		public const int CREATE_OBJECT = 30;

	}
}
