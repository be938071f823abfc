namespace Elrevia.Together.DiagramInteraction.Util
{
	/// <summary>
	/// The "DeleteCategory" a message's delete is started with (bits of <see cref="InteractionDeleteCategory"/>,
	/// read with InteractionModelUtil.CheckDeleteCategory): a bit set tells the message's delete
	/// performer that the named part of the clean-up belongs to whoever started the delete.
	/// </summary>
	public struct DeleteBehaviors
	{
		/// <summary>Deleted while its branches are rebuilt: the branched messages stay branched.</summary>
		public const int MASTER = InteractionDeleteCategory.NO_BREAK_BRANCH;
		/// <summary>Set on a source activation a message deletes, and by an activation on the message that led
		/// to it: the activation's own messages stay, and that message leaves the activation alone.</summary>
		public const int SRC_ACT = InteractionDeleteCategory.NO_FOLLOWERS;
		/// <summary>Set on a destination activation a message deletes, and by an activation on its own
		/// messages: the message it came from is not deleted again, nor the activation by them.</summary>
		public const int ACTIVATION = InteractionDeleteCategory.NO_PREDECESSOR;
		/// <summary>Set on the collaboration link of two objects a message deletes with the last message between
		/// them: the link deletes no message, that one included.</summary>
		public const int DEST_OBJ = InteractionDeleteCategory.NO_MESSAGES;
		public const int DEST_ACT = DEST_OBJ;
	}

	/// <summary>
	/// The "DeleteCategory" of a statement block and of what it holds.
	/// </summary>
	public struct DeleteCategory
	{
		/// <summary>Set on what a deleted block holds: it is deleted with the block.</summary>
		public const int INHERITED_DELETE = 64;
		/// <summary>The block is only rebuilt: what it holds stays.</summary>
		public const int REMODELLING_DELETE = 128;
	}
}
