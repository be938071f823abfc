using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	///<summary>This is an abstract class modeling an important aspect of 
	///of internal form of a program. The data at the internal from constitute
	///a set of values. They are divided into two types - variables and
	///tuples. This is an interface corresponding to variables. Usually you
	///do not need to deal with this interface.
	///</summary>
	public abstract class Var : IVar
	{
		private int valueType;
		private int varIndex;
		
		///<summary>The aspect id
		///
		///<p>
		///From IAspect interface
		///</summary>
		///
		///<returns> aspect id </returns>
		public abstract int VariableKind
		{
			get;
		}

		public abstract bool Temp
		{
			get;
		}

		public abstract bool Constant
		{
			get;
		}

		public virtual String Name
		{
			get
			{
				return null;
			}
		}

		public int ValueType
		{
			get {return valueType;}
		}

		public int ValueKind
		{
			get {return 1;}
		}

		

		public int VarIndex
		{
			get {return varIndex;}
		}

		/// <summary>
		/// Only kinds 2 and 3 and fixed-size kind 7 members are tracked with their declared type.
		/// Kind 7 must implement IUserVariable or the cast throws.
		/// </summary>
		private bool Trackable
		{
			get
			{
				switch (VariableKind)
				{
					case 2:
					case 3:
						return true;
					case 7:
						AptVariable aptvar = (AptVariable)((IUserVariable)this).Key;
						if(aptvar == null)
							return false;
						AptType vtype = aptvar.getType();

						if (vtype != null && vtype.FixedSize)
						{
							return true;
						}
						return false;
				}
				return false;
			}
		}

		public bool isVariable()
		{
			return true;
		}

		public virtual AptVariable getVariable()
		{
			return null;
		}

		internal Var(int type, int varIndexValue)
		{
			valueType = type;
			varIndex = varIndexValue;
		}//Var

		///<summary>Printable content of the object
		///
		///<p>
		///From Object class
		///
		///</summary>
		///
		///<returns> Printable content of the object
		///</returns>
		public virtual String printBrief()
		{
			return "var";
		}

		/// <summary>
		/// Kinds 4 and 5 always get an object domain built with 8. Other variables pass their
		/// declared type only when trackable, otherwise null.
		/// </summary>
		public com.elrevia.sapient.internals.dataflow.values.ValueDomain defaultDomain()
		{
			if (VariableKind == 4 || VariableKind == 5)
			{
				return com.elrevia.sapient.internals.dataflow.values.ObjectDomain.build(8, null, (AptType) null);
			}

			AptType vtype = null;
			if (Trackable)
			{
				AptVariable aptvar = (AptVariable)((IUserVariable)this).Key;
				if (aptvar != null)
				{
					vtype = aptvar.getType();
				}
			}

			return com.elrevia.sapient.internals.dataflow.values.ValueDomain.getDefault(ValueType, vtype);
		}//defaultDomain

		///<summary>This function returns an "empty" value domain, suitable for the
		///this value. A value domain may contain none, one or multiple values.
		///
		///</summary>
		///
		///<returns> The value domain, suitable for the current value. 
		///</returns>
		///<seealso cref="defaultDomain()">
		///
		///
		///</seealso>
		public com.elrevia.sapient.internals.dataflow.values.ValueDomain emptyDomain()
		{
			if (VariableKind == 4 || VariableKind == 5)
			{
				return com.elrevia.sapient.internals.dataflow.values.ObjectDomain.build(8, null, (AptType) null);
			}

			AptType vtype = null;
			if (Trackable)
			{
				AptVariable aptvar = (AptVariable)((IUserVariable)this).Key;
				if (aptvar != null)
				{
					vtype = aptvar.getType();
				}
			}

			return com.elrevia.sapient.internals.dataflow.values.ValueDomain.getEmpty(ValueType, vtype);
		}//emptyDomain
	}//abstract class Var
}
