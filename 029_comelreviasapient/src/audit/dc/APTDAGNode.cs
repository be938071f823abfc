using System;
using com.elrevia.sapient.apt;
using Elrevia.Together.InternalAPI.Util;


namespace com.elrevia.sapient.audit.dc
{
	/// <summary>
	/// Node of a DAG. Represents a statement, its variables use and defined, and side effects.
	/// </summary>
	public class APTDAGNode
	{
		/// <summary>
		/// Tells if a node has side effects.
		/// </summary>
		private bool sideEffects = false;
		/// <summary>
		/// The statement this node represents.
		/// </summary>
		private AptStatement stmt;

		/// <summary>
		///  Return the statement that correspond with this node.
		/// </summary>
		public AptStatement Statement 
		{
			get { return(stmt); }
		}
		
		/// <summary>
		/// Elements of the class node
		/// </summary>
		private Hashset used = new Hashset();
		private Hashset defined = new Hashset();

		/// <summary>
		/// Constructor to create an empty node.
		/// </summary>
		internal APTDAGNode()
		{}

		/// <summary>
		/// Constructor to create a node from an statement tree.
		/// </summary>
		/// <param name="stmt"></param>
		internal APTDAGNode(AptStatement stmt)
		{
			this.stmt = stmt;
			processTree(stmt, true, false);
		}


		/// <summary>
		/// Returns true if the node has side effects.
		/// </summary>
		/// <returns></returns>
		public bool hasSideEffects()
		{
			return(sideEffects);
		}

		/// <summary>
		/// Returns all the variables used by this node as an array.
		/// </summary>
		/// <returns></returns>
		public AptVariable[] getUsed()
		{
			return (AptVariable[])used.ToArray(typeof(AptVariable));
		}

		/// <summary>
		/// Returns all the variables defined by this node as an array.
		/// </summary>
		/// <returns></returns>
		public AptVariable[] getDefined()
		{
			return (AptVariable[])defined.ToArray(typeof(AptVariable));
		}

		/// <summary>
		/// Returns true if the given variable is used by this node.
		/// </summary>
		/// <param name="var"></param>
		/// <returns></returns>
		public bool isUsed(AptVariable var)
		{
			return(used.Contains(var));
		}

		/// <summary>
		/// Returns true if the given variable is defined by this node.
		/// </summary>
		/// <param name="var"></param>
		/// <returns></returns>
		public bool isDefined(AptVariable var)
		{
			return(defined.Contains(var));
		}

		/// <summary>
		/// Returns true if the current node does not have data dependences with the given node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public bool isParallel(APTDAGNode node)
		{
			// A side effect on either node makes them dependent, whatever their variables are.
			if ( sideEffects || node.sideEffects )
				return false;

			// A write here that the other node reads, or a read here that the other node writes,
			// is a dependence; write-write overlap alone is not checked.
			foreach (AptVariable var in defined)    
			{
				if ( node.isUsed(var) )
					return(false);
			}
			foreach (AptVariable var in used)    
			{
				if ( node.isDefined(var) )
					return(false);
			}
			return(true);
		}

		/// <summary>
		/// Union of the definitions and side effects of a node.
		/// </summary>
		/// <param name="node"></param>
		public void union(APTDAGNode node)
		{
			// Only definitions and side effects are merged; the used set of the other node is left
			// out.
			sideEffects |= node.sideEffects;
			defined.AddRange(node.defined);
			return;
		}

		/// <summary>
		/// Returns true if the given variable is defined by this node.
		/// </summary>
		/// <param name="v">that will be search in the current node.</param>
		/// <param name="isLocal">tells if the variable is local, otherwise is an instance field.</param>
		/// <param name="topType">land type associated with the variable.</param>
		/// <param name="varType">top type associated with this variable.</param>
		/// <returns>True if the variable is defined by this node.</returns>
		public bool mayBeDefined(AptVariable v, bool isLocal, AptClass topType, AptClass varType)
		{
			// Only an exact membership test in the defined set is done; isLocal, topType and
			// varType do not affect the result.
			if ( isDefined(v) )
				return(true);

			return(false);
		}
		/// <summary>
		/// Process an APT object. 
		/// </summary>
		/// <param name="apt">the apt object to be process</param>
		/// <param name="read">tells if this a right operands.</param>
		/// <param name="write">tells if the operand is write a read.</param>
		private void processTree(AptObject apt, bool read, bool write)
		{
			// Each object is classified before its children are visited, so a variable node itself
			// counts as a definition.
			collectInfo(apt, read, write);

			if ( apt is AptAssignmentExpression ) 
			{
				AptAssignmentExpression assignmentExpr = (AptAssignmentExpression)apt;
				// A left operand is also read unless the assignment kind is 103, so compound
				// assignments record the target as both used and defined.
				bool leftRead = !(assignmentExpr.Kind == AptObject_Fields.ASSIGNMENT_EXPRESSION);
				processTree(assignmentExpr.LeftOperand, leftRead, true);
				processTree(assignmentExpr.RightOperand, true, false);
			}
			else
			{
				switch (apt.Kind) 
				{
					case AptObject_Fields.ARRAY_ACCESS_EXPRESSION:
						AptArrayAccessExpression arrayAcc = (AptArrayAccessExpression)apt;
						// The array base inherits the caller's write flag, so writing an element
						// counts as defining the array variable; indices are only read.
						processTree(arrayAcc.Base, true, write);
						for(int i=0; i < arrayAcc.Index.Length; i++)
							processTree(arrayAcc.Index[i], true, false);
						break;
					case AptObject_Fields.PRE_INC_EXPRESSION:
					case AptObject_Fields.PRE_DEC_EXPRESSION:
					case AptObject_Fields.POST_INC_EXPRESSION:
					case AptObject_Fields.POST_DEC_EXPRESSION:
						// These unary kinds read and write their single operand.
						processTree(((AptUnaryExpression)apt).Children[0], true, true);
						break;
					default:
						// Any other child is treated as a plain read, even under a write context.
						foreach (AptObject child in apt.Children ) 
							processTree(child, true, false);
						break;
				}
			}
		}


		/// <summary>
		/// Collect the information of a node.
		/// </summary>
		/// <param name="apt">the node to calculate the defines and uses.</param>
		/// <param name="read">boolean flagg.</param>
		/// <param name="write">boolean flagg</param>
		internal void collectInfo(AptObject apt, bool read, bool write)
		{
			if ( apt is AptVariable ) 
			{
				// A variable appearing as a tree node, such as a declaration, is recorded as
				// defined, not used.
				addDefined((AptVariable)apt);
			}
			else
				if ( apt is AptVariableAccessExpression )
				{
					AptVariableAccessExpression varAccessExpr = (AptVariableAccessExpression)apt;
					// A null referenced variable is ignored in processRef.
					processRef(varAccessExpr.ReferencedVariable, read, write);
				}
				else
					if ( apt is AptMethodCallExpression || apt is AptObjectCreationExpression )
					{
						checkForSideEffects((AptExpression) apt);
					}
		}
		
		/// <summary>
		/// Take the variable and flag used or defined depending if is write or read.
		/// </summary>
		/// <param name="var">AptVariable to flag.</param>
		/// <param name="read">flagg read.</param>
		/// <param name="write">flagg write.</param>
		private void processRef(AptVariable var, bool read, bool write)
		{
			if ( var != null )
			{
				if ( read )
					addUsed(var);
				if ( write ) 
					addDefined(var);
			}
		}

		/// <summary>
		/// Checks a method call or object creation expression for side effects.
		/// </summary>
		/// <param name="expr">the expresion do desicion.</param>
		private void checkForSideEffects(AptExpression expr)
		{
			AptMethod meth;
			if ( expr is AptMethodCallExpression )
				meth = ((AptMethodCallExpression)expr).Method;
			else
				meth = (AptMethod)expr.ReferencedDeclaration;
			// An unresolved method counts as having a side effect; once set, the flag is never
			// cleared for this node.
			if ( meth != null )
				sideEffects |=  meth.hasSideEffect();
			else
				sideEffects = true;
		}

		/// <summary>
		/// Add a variable to the used hasset.
		/// </summary>
		/// <param name="var">adding to the used hasset.</param>
		private void addUsed(AptVariable var)
		{
			used.Add(var);
		}

		/// <summary>
		/// Add a variable to the defined hasset.
		/// </summary>
		/// <param name="var">add a variable to the defined hasset.</param>
		private void addDefined(AptVariable var)
		{
			defined.Add(var);
		}
	}
}
