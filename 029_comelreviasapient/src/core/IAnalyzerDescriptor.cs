namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents an analyzer.
	 */
	public interface IAnalyzerDescriptor
	{
		/**
		 *  Return the parent category
		 */
		IAnalyzerCategory getCategory();
		/**
		 * Return the inpsector name
		 */
		ICodeInspectorDescriptor Inspector { get; }
		/**
		 *  Return the id of the analyzer
		 */
		string Id { get; }
		/**
		 * Return the name of the analyzer
		 */
		string Name { get; }
		/**
		 * Return the executable class name
		 */
		string Implementation { get; }
		/**
		 * Return the library name
		 */
		string Library { get; }
		/**
		 * Return the parameter registry
		 */
		IParameterRegistry ParameterRegistry { get; }
		/// <summary>
		/// Reflects the last value passed to enable.
		/// </summary>
		bool Enabled { get; }
		/// <summary>
		/// Sets the flag that Enabled returns.
		/// </summary>
		void enable(bool enabled);

		/// <summary>
		/// Returns a copy, so a caller can change the parameters of the copy without altering the
		/// registered descriptor.
		/// </summary>
		object Clone();
	}

	/// <summary>
	/// Well-known parameter ids looked up in a descriptor's parameter registry.
	/// </summary>
	public struct IAnalyzerDescriptor_Fields{
		public const string PARAM_SEVERITY_ID = "severity";

		public const string PARAM_ENABLED_ID = "enabled";

		public const string PARAM_LANGUAGE_ID = "language";

		public const string FILTER_OUT = "filter-out";

		public const string MESSAGE_OUT = "message-out";
	}
}
