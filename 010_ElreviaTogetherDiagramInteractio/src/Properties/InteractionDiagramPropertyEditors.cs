/*
 * Property editor keys, prefixed $editor. The operation chooser key has no element kind segment,
 * unlike the other four.
 */
namespace Elrevia.Together.DiagramInteraction.Properties
{
	internal struct InteractionDiagramPropertyEditors
	{
		/// <summary>
		/// The name reads PERSISTANCE, but the value reads persistence.
		/// </summary>
		public const string OBJECT_PERSISTANCE = "$editor.object.persistence";
		public const string OBJECT_STEREOTYPE = "$editor.object.stereotype";
		public const string MESSAGELINK_SYNCHRONIZATION = "$editor.messagelink.synchronization";
		public const string STATEMENT_BLOCK_TYPE = "$editor.statementblock.type";
		public const string OPERATION_CHOOSER = "$editor.operation_chooser";
	}
}
