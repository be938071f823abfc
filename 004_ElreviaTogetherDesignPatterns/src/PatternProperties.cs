/*
 * Constant property-name strings for a pattern's UPID, parameters and participants.
 */
namespace Elrevia.Together.DesignPatterns
{
	internal static class PatternProperties
	{
		public const string UPID = "PatternUPID";
		public const string PARAMETERS = "PatternParameters";
		public const string PARTICIPANTS = "PatternParticipants";
	}
}
