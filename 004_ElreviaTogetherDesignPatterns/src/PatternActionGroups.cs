/*
 * Constant '$'-prefixed identifiers for pattern action groups and the add-participant submenu.
 */
namespace Elrevia.Together.DesignPatterns
{
	internal static class PatternActionGroups
	{
		public const string SUBMENU_ID = "$add_participant.submenu";
		public const string DYNSECTION_ID = "$add_participant.dsect";
		public const string PATTERNS = "$patterns";
	}
}
