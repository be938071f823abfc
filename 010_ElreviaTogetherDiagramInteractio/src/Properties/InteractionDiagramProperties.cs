/*
 * Property keys for the three kinds of interaction diagram element, each prefixed by its kind:
 * $property.object., $property.messagelink. and $property.statementblock. The keys are matched as
 * exact strings.
 */
namespace Elrevia.Together.DiagramInteraction.Properties
{
	internal struct InteractionDiagramProperties
	{
		public const string ACTIVE = "$property.object.active";
		public const string CONCURRENT = "$property.object.concurrent";
		public const string INSTANTIATES = "$property.object.instantiates";
		/// <summary>
		/// The value spells multiple_instance with an underscore, while the name has none.
		/// </summary>
		public const string MULTIPLEINSTANCE = "$property.object.multiple_instance";
		public const string PERSISTENCE = "$property.object.persistence";
		public const string STATE = "$property.object.state";
		public const string STEREOTYPE = "$property.object.stereotype";

		public const string ARGUMENTS = "$property.messagelink.arguments";
		public const string CONDITION = "$property.messagelink.condition";
		public const string CREATION = "$property.messagelink.creation";
		public const string DESTRUCTION = "$property.messagelink.destruction";
		public const string EXECUTION_TIME = "$property.messagelink.execution_time";
		public const string ITERATION = "$property.messagelink.iteration";
		public const string NONATOMIC_DELIVERY = "$property.messagelink.nonatomic_delivery";
		public const string RETURN = "$property.messagelink.return";
		public const string RETURN_ARROW = "$property.messagelink.return_arrow";
		public const string SEQUENCE_NUMBER = "$property.messagelink.sequence_number";
		public const string SYNCHRONIZATION = "$property.messagelink.synchronization";
		public const string OPERATION = "$property.messagelink.operation";
		/// <summary>
		/// This key extends the OPERATION key with .in, so a prefix check on OPERATION also matches
		/// it.
		/// </summary>
		public const string OPERATION_IN = "$property.messagelink.operation.in";

		/// <summary>
		/// The statement block type and condition keys are separate from the message link CONDITION
		/// key.
		/// </summary>
		public const string STATEMENT_TYPE = "$property.statementblock.type";
		public const string STATEMENT_CONDITION = "$property.statementblock.condition";
	}
}
