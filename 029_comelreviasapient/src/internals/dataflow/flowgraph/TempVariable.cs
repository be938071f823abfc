using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	///<summary>A temporary variable is an internal data, which usually does not
	///exist at the  source level (depends on the context) and
	///is produced by the translator for easier manipulation.
	///There is a one to one mapping between temporary variables and
	///tuples.
	///<p>
	///Use the functions of Var class for getting main data about the variable.
	///
	///<p>
	///@see com.elrevia.sapient.internals.dataflow.flowgraph.Var 
	///
	///</summary>
	///
	public class TempVariable : Var, ITempVariable
	{
		private com.elrevia.sapient.internals.dataflow.tuples.Tuple tuple;
		private bool usedAsOperand;

		///<summary>A constant to identify the aspect type. The special help page
		///lists all possible aspect types. This constant corresponds to the aspect
		///type  "TemporaryVariable":
		///<p>
		///   A temporary variable is a variable introduced for correct three-address representation
		///   of the code. It was not present in the original code.
		///
		///</summary>
		public override int VariableKind
		{
			get {return 1;}
		}

		public override bool Temp
		{
			get {return true;}
		}

		/// <summary>
		/// The variable is constant only when its tuple carries an AptExpression that is itself
		/// constant. A null tuple or any other object gives false.
		/// </summary>
		public override bool Constant
		{
			get
			{
				if (tuple == null) {
					return false;
				}
				AptObject obj = tuple.AptObject;
				if (obj == null || !(obj is AptExpression)) {
					return false;
				}
				return ((AptExpression) obj).Constant;
			}//Constant
		}

		///<summary>Constructs a temporary variable associated with the tuple.
		///
		///<p>
		///
		///@param type The value kind of the variable
		///
		///@param source The tuple, associated with the temporary variable
		///
		///@param idx Constructed index of the variable
		///
		///</summary>
		///
		public TempVariable(int type, com.elrevia.sapient.internals.dataflow.tuples.Tuple source, int idx) : base (type, idx) 
		{
			tuple = source;
			usedAsOperand = false;
		}//TempVariable

		///<summary>Returns the source tuple which has generated the temporary
		///variable
		///
		///<p>
		///
		///@return Related tuple
		///</summary>
		public ITuple sourceTuple()
		{
			return tuple;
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
		public override System.String printBrief() {
			// tuple must not be null here, unlike in Constant.
			return "Temporary for tuple " + tuple.getTupleId() + " used = " + usedAsOperand;
		}

		///<summary>Checks if the variable is used already.
		///
		///<p>
		///This flag is used during tuple expression analysis, especially in graphviewer
		///
		///</summary>
		///
		///<returns> true if the variable is used as an operand.
		///
		///
		///</returns>
		public bool used() {
			return usedAsOperand;
		}//used

		/// <summary>
		/// Marks both this variable and its source tuple as used, so tuple must not be null.
		/// </summary>
		public void markAsUsed() {
			usedAsOperand = true;
			tuple.setAsUsed();
		}
	}
}
