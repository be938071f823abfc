using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	///<summary>Method parameter variable description.
	///
	///<p>
	///Use the functions of Var class for getting main data about the variable.
	///
	///<p>
	///@see com.elrevia.sapient.internals.dataflow.flowgraph.Var 
	///
	///</summary>
	public class ParameterVariable : UserVariable
	{
		/// <summary>
		/// pNo is kept apart from the variable index idx.
		/// </summary>
		private int pNo;
		public int Number
		{
			get {return pNo;}
		}

		/// <summary>
		/// Kind 3 marks parameters, which Var.Trackable always tracks.
		/// </summary>
		public ParameterVariable(int type, String nameValue, AptVariable var, int idx, int pNoVal) : base (type, nameValue, 3, var, idx)
		{
			pNo = pNoVal;
		}//ParameterVariable
	}
}
