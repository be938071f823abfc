using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.dataflow.flowgraph
{

	/**
	 *   3-Adress code tuple. A CFG consists of many tuples that represent a method.
	 *   Every control flow has its own entry tuple. These "tuple-chains" are doubly
	 *   linked, in order to easily replace, insert or remove tuples.
	 */

	public interface ITuple 
	{
    	
		/** Kind of operation (addition, branch etc.). */
		int Code
		{
			// One of the ITuple_Fields codes.
			get ;
		}
    
		/** True if this tuple determines a (temporary) result value.
		 * Hint needed for Javacompiler */
		bool Used
		{
			// Shows whether the result value is read elsewhere.
			get ;
		}
    	
		bool Constant
		{
			// Shows whether the tuple yields a constant value.
			get ;
		}
    	
		/** True if the source is Java bytecode. */
		bool AssertGenerated
		{
			// Marks a tuple that was generated for an assert.
			get ;
		}
    	
		/** Pointer to the next tuple in the current control flow. May be null. */
		ITuple Next
		{
			// The chain is doubly linked; Next is null at the end and Prev is null at the start.
			get;
		}
    	
		/** Pointer to the previous tuple in the current control flow. May be null. */
		ITuple Prev
		{
			// Previous tuple in the chain.
			get ;
		}
    
		/** Pointer to the AST representation of this tuple. May be null. */
		AptObject AptObject
		{
			// The AST node this tuple was built from, if there is one.
			get;
		}
    	
		/** Pointer to the Type of the tuples operands. May be null. */
		AptType TypeReference
		{
			// The type of the operands, if known.
			get ;		
		}
    
		/** Provides information about the usage of a tuples result value and/or
		* operands. */
		IVal[] operands();
    
		/** The number of operands of this tuple. Makes it easier to check if
		 * they have been assigned early in this tuple. */
		int nOperands();
    	
		/** Access to every operand of this tuple. May be null. */
		IVal operand(int operandNumber);
    
		/** The corresponding Values of every operand. May be null. */
		AptValueDomain[] operandValues();
    	
		/** The corresponding Value of a specific operand. May be null. */
		AptValueDomain operandValue(int operandNumber);
    
		/** The symbolic Values (SCCP Values) of every operand. May be null. */
		IVar[][] operandsSymbolicValues();
    	
		/** The corresponding symbolic Values of a specific operand. May be null. */
		IVar[] operandSymbolicValues(int operandNumber);
    	
		/** The symbolic value of an operand with lattice height. May be null. */
		IVar operandSymbolicValue(int operandNumber, int valueNumber);
    
		/** All tuples whose operands refer to this tuples' result values. Desired
		 * for data-flow analysis. May be null. */
		ITuple[] targets();
    
		/** A specific target of the simplified def-use chain. */
		ITuple getTarget(int targetNumber);
    
		/** The result value. */
		IVar result();
    	
		/** The result Value. */
		AptValueDomain resultValue();
    	
		/** The basic block to which this tuple belongs. One tuple belongs to one basic block only. */
		IBasicBlock basicBlock();
    
		/** True if this tuple is in Targets of another Tuple and therefore influences
		 * control-flow. */
		bool isTarget();
    	
		/** True if this tuple simulates explicit control flow (branches,
		 * switches). */
		bool transfersControl();
    	
		/** True if this tuple simulates adressable memory modifications
		 * (assignments). */
		bool hasSideEffect();
    
		/** Inserts a Tuple after a given tuple */
		void insertAfter(ITuple prevTuple);
    	
		/** Removes this Tuple from the list of tuples in the current CFG */
		void removeFromList();
    	
		/** More detailed information on a Tuple (mnemonics and operands
		 * included). */
		string printBrief();
    	
		/** Textual representation of this tuples operation. */
		string mnemo();
    	
		/** Returns the unique number of this tuple. */
		int getTupleId();
    	
		/**
		* Searches for variables referring to the same Value (same address in memory).
		*/
		IVar getRealVariable(IVar @var);
	}
	/// <summary>
	/// Opcodes. Arithmetic and comparison run 1 to 33, control flow 40 to 47, SSA merges 50 and 51,
	/// and the others from 60 up. The gaps are unused, so a new code must not reuse a value already
	/// taken.
	/// </summary>
	public struct ITuple_Fields
	{
		public const int MUL = 1;
		public const int DIV = 2;
		public const int MOD = 3;
		public const int ADD = 4;
		public const int SUB = 5;
		public const int SL = 6;
		public const int SR = 7;
		public const int USR = 8;
		public const int IOF = 9;
		public const int LT = 10;
		public const int GT = 11;
		public const int BAND = 12;
		public const int BOR = 13;
		public const int BXOR = 14;
		public const int INC = 15;
		public const int DEC = 16;
		public const int LE = 17;
		public const int GE = 18;
		public const int EQ = 19;
		public const int NE = 20;
		public const int UPL = 21;
		public const int NEG = 22;
		public const int COM = 23;
		public const int NOT = 24;
		public const int IDX = 25;
		public const int MBR = 26;
		public const int CALL = 27;
		public const int CAST = 28;
		public const int NEW = 29;
		public const int NEWARR = 30;
		public const int ASG = 31;
		public const int LENGTH = 32;
		public const int INIT = 33;
		public const int LABEL = 40;
		public const int IF = 41;
		public const int SWITCH = 42;
		public const int RETURN = 43;
		public const int GOTO = 44;
		public const int THROW = 45;
		public const int SYNC = 46;
		public const int PGOTO = 47;
		public const int PHI = 50;
		public const int RHO = 51;
		public const int ASSUME = 60;
		public const int REQUIRE = 61;
		public const int VAR = 62;
		public const int AS = 63;
		public const int POW = 64;
		public const int IN = 65;
		public const int INDIRECT = 66;
		public const int NOP = 67;
		public const int DELETE = 68;
		public const int COMMA = 69;
		public const int ADDRESS_OF = 70;
		public const int TYPEID_EQ = 71;

	}

}
