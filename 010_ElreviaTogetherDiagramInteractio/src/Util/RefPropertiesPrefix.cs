/*
 * Prefixes seq_ and col_, which differ in case and length from OldRefPropertiesPrefix.
 */
namespace Elrevia.Together.DiagramInteraction.Util
{
	public struct RefPropertiesPrefix
	{
		public const string SEQ_PROP_PREFIX = "seq_";
		public const string COLLAB_PROP_PREFIX = "col_";
	}
}
