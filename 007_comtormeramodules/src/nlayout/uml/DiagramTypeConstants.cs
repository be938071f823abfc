namespace com.tormera.modules.nlayout.uml 
{
	///
	/// collects the string type literals, which designate the set of the valid
	/// UML diagram types
	///
	public struct DiagramTypeConstants 
	{
	 
		public const string ACTIVITY_NAME = "ACTIVITY";
		public const string CLASS_NAME = "CLASS";
		public const string COLLABORATION_NAME = "COLLABORATION";
		public const string COMPONENT_NAME = "COMPONENT";
		public const string SEQUENCE_NAME = "SEQUENCE";
		public const string STATE_NAME = "STATE";
		public const string USE_CASE_NAME = "USECASE";
		/// <summary>
		/// ANY matches every diagram kind; WRONG_TYPE marks a name that is not recognized.
		/// </summary>
		public const string ANY_TYPE_NAME = "ANY";
		public const string WRONG_TYPE_NAME = "WRONG_TYPE";
	}

	/// <summary>
	/// Diagram constraint values 1 and 2 are distinct bits, so both can be set at once.
	/// </summary>
	public struct DiagramTypeConstraintConstants 
	{
		/// <summary>
		/// Matches the inverseHierarchy flag of TopologyManager.getSpanningHierarchicalForest.
		/// </summary>
		public const int INVERSE_HIERARCHY = 1;
		public const int WHOLLY_LAYOUTED = 2;
	}
}
