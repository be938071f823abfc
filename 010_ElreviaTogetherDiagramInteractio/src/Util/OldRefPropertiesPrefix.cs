/*
 * These Old prefixes, capitalized Seq_ and Collab_, differ from RefPropertiesPrefix's seq_ and
 * col_.
 */
namespace Elrevia.Together.DiagramInteraction.Util
{
	public struct OldRefPropertiesPrefix
	{
		public const string SEQ_PROP_PREFIX = "Seq_";
		public const string COLLAB_PROP_PREFIX = "Collab_";
	}
}
