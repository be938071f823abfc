/*
 * Ranks the class toolbar actions in steps of 5, from package at 10 through generalization at 35
 * to association at 40; the association end link takes 42 and dependency 45.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
	internal struct ClassDiagramToolbarPriorities
	{
		public const int CREATE_PACKAGE = 10;
		public const int CREATE_CLASS = CREATE_PACKAGE+5;
		public const int CREATE_INTERFACE = CREATE_CLASS+5;
		public const int CREATE_ASSOCIATION_CLASS = CREATE_INTERFACE+5;
		public const int CREATE_OBJECT = CREATE_ASSOCIATION_CLASS+5;
		public const int CREATE_GENERALIZATION_LINK = CREATE_OBJECT+5;
		public const int CREATE_ASSOCIATION_LINK = CREATE_GENERALIZATION_LINK+5;
		public const int CREATE_ASSOCIATION_END_LINK = CREATE_ASSOCIATION_LINK+2;
		public const int CREATE_DEPENDENCY_LINK = CREATE_ASSOCIATION_END_LINK+3;
	}
}
