using com.elrevia.sapient.apt;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.dc
{
	/// <summary>
	/// This class represents a data-dependence graph (DAG). The encapsulation of the data-flow information in a graph to
	/// allow easier detection of dependences among statements.
	/// </summary>
	class APTDAG
	{
		APTDAGNode[] nodes;

		/// <summary>
		/// Constructor to create and intialize nodes from an array of statements.
		/// </summary>
		/// <param name="stmts"></param>
		internal APTDAG(AptStatement[] stmts)
		{
			nodes = new APTDAGNode[stmts.Length];
			for(int i=0; i < stmts.Length; i++)
			{
				nodes[i] = new APTDAGNode(stmts[i]);
			}
			return;
		}

		/// <summary>
		/// Returns statement number n as an AptStatement object.
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		internal AptStatement getStatement(int n)
		{
			return(nodes[n].Statement);
		}

		/// <summary>
		/// Returns the variables used by a statement by its number.
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		internal AptVariable[] getUsed(int n)
		{
			return(nodes[n].getUsed());
		}

		/// <summary>
		/// Returns the variables defined by a statement by its number.
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		internal AptVariable[] getDefined(int n)
		{
			return nodes[n].getDefined();
		}

		/// <summary>
		/// Find the next statement starting from statement n (exclusive) that define variable v.
		/// </summary>
		/// <param name="n">First statement to look for a definition.</param>
		/// <param name="v">Variable of interest</param>
		/// <returns></returns>
		internal int findDefinitionNext(int n, AptVariable v)
		{
			// These three values are computed once per search and passed unchanged to every node
			// tested.
			bool isLocalVar = isLocal(v);
			AptClass topType = getTopType(v);
			AptClass varType = getVarTopType(v);
			// The search starts after n, so statement n itself is never reported; returns -1 when
			// no later statement defines v.
			for(int i=n+1; i < nodes.Length; i++)
			{
				if ( nodes[i].mayBeDefined(v, isLocalVar, topType, varType) )
				{
					return(i);
				}
			}
			return(-1);
		}

		/// <summary>
		/// Find the previous statement starting from statement n (exclusive) that define variable v.
		/// </summary>
		/// <param name="n">First statement to look for a definition.</param>
		/// <param name="v">Variable of interest</param>
		/// <returns></returns>
		internal int findDefinitionPrev(int n, AptVariable v)
		{
			bool isLocalVar = isLocal(v);
			AptClass topType = getTopType(v);
			AptClass varType = getVarTopType(v);
			// Walks backward from n-1 down to 0; returns -1 when no earlier statement defines v.
			for(int i=n-1; i >= 0; i--)
			{
				if ( nodes[i].mayBeDefined(v, isLocalVar, topType, varType) )
				{
					return(i);
				}
			}
			return(-1);
		}


		/// <summary>
		/// Follows DeclaringClass outward until it is null, returning the outermost enclosing
		/// class.
		/// </summary>
		private static AptClass getTopType(AptObject apt)
		{
			AptClass c;
			if ( apt is AptClass )
				c = (AptClass)apt;
			else
				c = apt.DeclaringClass;
			AptClass cc;

			for(cc=c; cc != null; cc=cc.DeclaringClass)
			{
				c = cc;
			}
			return(c);
		}


		/// <summary>
		/// True only when the variable is an object field whose type is a builtin type.
		/// </summary>
		private static bool isLocal(AptVariable v)
		{
			if ( ! v.ObjectField )
				return(false);

			return( v.getType().BuitlinType );
		}


		/// <summary>
		/// Null when the variable's type does not reference a class.
		/// </summary>
		private static AptClass getVarTopType(AptVariable v)
		{
			AptClass c = v.getType().ReferencedClass;
			if ( c != null )
				return( getTopType(c) );
			return(null);
		}
	}
}
