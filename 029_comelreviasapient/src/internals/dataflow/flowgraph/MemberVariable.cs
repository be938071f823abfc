using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	///<summary>Member variable description.
	///
	///<p>
	///Use the functions of Var class for getting main data about the member variable.
	///
	///<p>
	///@see com.elrevia.sapient.internals.dataflow.flowgraph.Var 
	///
	///</summary>
	public class MemberVariable : UserVariable
	{
		///<summary>A constant to identify the aspect type. The special help page
		///lists all possible aspect types. This constant corresponds to the aspect
		///type "Member variabile access"
		///</summary>
		public override int VariableKind
		{
			get {return 7;}
		}

		/// <summary>
		/// Kind 7 is passed to the base as well, so it agrees with VariableKind.
		/// </summary>
		public MemberVariable(int type, String nameValue, AptVariable var, int idx) : base (type, nameValue, 7, var, idx)
		{
		}

		///<summary>Printable content of the object
		///
		///<p>
		///From Object class
		///
		///</summary>
		///
		///<returns> Printable content of the object
		///</returns>
		public override String printBrief()
		{
			return "User Class member variable reference " + name;
		}
	}
}
