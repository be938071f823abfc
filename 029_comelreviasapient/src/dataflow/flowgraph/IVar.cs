using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.dataflow.flowgraph
{
	/**
	 *   Meta-Programming compiler interface
	 */
	public interface IVar : IVal 
	{
		/// <summary>
		/// The variable name.
		/// </summary>
		string Name
		{
			get;
		}
    	
		/// <summary>
		/// One of the IVar_Fields kinds.
		/// </summary>
		int VariableKind
		{
			get;
		}
    	
		/// <summary>
		/// True for a temporary made for a tuple result.
		/// </summary>
		bool Temp
		{
			get;
		}
	}

	/// <summary>
	/// Variable kinds; TEMPORARY is the one that matches Temp being true.
	/// </summary>
	public struct IVar_Fields
	{
		public const int TEMPORARY = 1;
		public const int LOCAL = 2;
		public const int PARAMETER = 3;
		public const int THIS = 4;
		public const int SUPER = 5;
		public const int EXTERNAL = 6;
		public const int MEMBER = 7;
		/// <summary>
		/// The shared placeholder variables standing for unknown outside values; they are never
		/// constrained or matched as symbolic values.
		/// </summary>
		public const int VOID = EXTERNAL;
		/// <summary>
		/// A name that stands for a class or a library rather than a value.
		/// </summary>
		public const int CLASS = 8;
		public const int LIBRARY = 9;
	}
}
