using System;

namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents a parameter.
	 *  Parameter has a set of values which is peculiar to the define it.
	 *  It is typically used when defining analyzers to configure parameters
	 *  of an analyzer.
	 */
	public interface IParameter
	{
		/// <summary>
		/// One of the IParameter_Fields type codes.
		/// </summary>
		int Type { get; }
		string Id { get; }
		string Name { get; }
		int supportedLanguages();
		string supportedPlatform();
		/// <summary>
		/// Parses the text into the typed value and returns a bool to report success.
		/// </summary>
		bool setValue(string val);

		string getStringValue(); 
		object Clone();

		/**
		 * Assign the val to the parameter
		 */
		void assign(IParameter parameter );

	}

	/// <summary>
	/// Type codes returned by IParameter.Type and used as the type argument of
	/// IParameterRegistry.getParameter.
	/// </summary>
	public struct IParameter_Fields
	{
		public const int INTEGER = 0;
		public const int BOOLEAN = 1;
		public const int STRING = 2;
		public const int REAL = 3;
		public const int ENUM = 4;
		public const int LIST = 5;
		public const int INT_TYPE = INTEGER;
		public const int STRING_PARAMETER = STRING;
		public const int LIST_PARAMETER = LIST;
		public const int LIST_TYPE = LIST;
	}
}
