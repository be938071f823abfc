using System;

namespace com.elrevia.sapient.dataflow.flowgraph
{
	public interface IVal
	{
		/// <summary>
		/// A domain type code; see AptDomainType_Fields.
		/// </summary>
		int ValueType
		{
			get ;
		}
    		
		/// <summary>
		/// VARIABLE or CONSTANT, from IVal_Fields.
		/// </summary>
		int ValueKind
		{
			get ;
		}
    	
		bool Constant
		{
			get ;
		}
    
		// Returns true if this Val represents a variable, i.e. IVar or a
		// refenrecence to a Temp
		bool isVariable();
	}

	/// <summary>
	/// Kind codes used in ValueKind.
	/// </summary>
	public struct IVal_Fields
	{
		public const int VARIABLE = 1;
		public const int CONSTANT = 2;
	}
}
