/*
 * Names the class constraint action group with a single '$class.action.group.' key.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
	public struct ClassActionGroup
	{
		public const string CONSTRAINT = "$class.action.group.constraint";
	}
}
