using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{

	///<summary>A special variable is a variable with a special semantics. 
	///For example - the result of a method invocation is a special variable.
	///
	///<p>
	///Use the functions of Var class for getting main data about the variable.
	///
	///<p>
	///
	///@see com.elrevia.sapient.internals.dataflow.flowgraph.Var 
	///
	///</summary>
	///
	public class SpecialVariable : Var {
		/// <summary>
		/// Unlike the other variable classes, the kind comes from the constructor argument, so one
		/// class covers every special kind.
		/// </summary>
		private int variableKind;

		///<summary>A constant to identify the aspect type. The special help page
		///explains all the aspect types.
		///</summary>
		///
		public override int VariableKind
		{
			get {return variableKind;}
		}

		/// <summary>
		/// Special variables are never reported as constant or temporary, whatever their kind.
		/// </summary>
		public override bool Constant
		{
			get {return false;}
		}

		public override bool Temp
		{
			get {return false;}
		}

		public SpecialVariable(int type, int varKind, int idx):base(type, idx) {
			variableKind = varKind;
		}//SpecialVariable

		///<summary>Printable content of the object
		///
		///<p>
		///From Object class
		///
		///</summary>
		///
		///<returns> Printable content of the object
		///</returns>
		public override String printBrief() {
			return "Special variable(kind=" + VariableKind + ")";
		}//printBrief
	}
}
