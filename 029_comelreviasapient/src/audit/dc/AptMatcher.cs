/*
 * Finds repeated and corresponding code fragments in a syntax tree. processTree walks a tree once,
 * giving each statement an AptTree with a structural hash, a depth and a weight, records it in
 * stmtInfos, and, when asked, files large enough statements into a hash table of congruent classes
 * that iterator and print read back. matchTree and equals compare two trees under one of three
 * strictness modes, caching statement matches per mode. factor and factorBlock then pair
 * statements of two blocks through the pairs matrix, so each call rebuilds pairs, dag1 and dag2
 * before its pairing loops run.
 */
namespace com.elrevia.sapient.audit.dc
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	
	using StreamWriter = System.IO.StreamWriter;
	
	using AptArrayAccessExpression = com.elrevia.sapient.apt.AptArrayAccessExpression;
	using AptAssignmentExpression = com.elrevia.sapient.apt.AptAssignmentExpression;
	using AptCompoundStatement = com.elrevia.sapient.apt.AptCompoundStatement;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptDeclarationStatement = com.elrevia.sapient.apt.AptDeclarationStatement;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptLiteralExpression = com.elrevia.sapient.apt.AptLiteralExpression;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptStatement = com.elrevia.sapient.apt.AptStatement;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptUnaryExpression = com.elrevia.sapient.apt.AptUnaryExpression;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AptVariableAccessExpression = com.elrevia.sapient.apt.AptVariableAccessExpression;
	using APTKind = com.elrevia.sapient.apt.APTKind;
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;

	public class AptMatcher
	{
		// comparison algorithms
		public const int IDENTICAL = 0; // tree structure and all constants mast be equal
		public const int STRICT = 1; // tree structure must be equal, constant types and operations must be equal
		public const int FUZZY = 2; // only tree structure must be equal
		/// <summary>
		/// Number of hash buckets; putTree maps each hash into an index from 0 to 8190.
		/// </summary>
		internal const int MAP_SIZE = 8191;
		
		/// <summary>
		/// Rows index statements of the first block and columns those of the second; a cell holds 1
		/// for a paired couple, 0 for not yet checked and -1 for ruled out.
		/// </summary>
		private int[][] pairs; // matrix to mark matched wrt strict consistency
		/// <summary>
		/// dag1 and dag2 are the same object when both statements lie in one block, which markPair
		/// tests to block a statement on both sides.
		/// </summary>
		private APTDAG dag1;
		private APTDAG dag2;
		/// <summary>
		/// Each bucket holds AptCongruentClass entries whose statements hashed to that index.
		/// </summary>
		private ArrayList[] map = new ArrayList[MAP_SIZE]; // hash table
		/// <summary>
		/// A statement enters the table, and a class is printed, when it reaches minDepth or
		/// minWeight; either one suffices.
		/// </summary>
		private int minDepth;
		private int minWeight;
		/// <summary>
		/// Each variable maps to a shared token object; two variables correspond only when both map
		/// to the same token, which keeps the renaming one to one in both directions.
		/// </summary>
		private Hashtable vars1 = new Hashtable(); // used for checking algorithm FUZZY
		private Hashtable vars2 = new Hashtable(); // used for checking algorithm FUZZY
		
		/// <summary>
		/// Holds the first AptTree built for each statement plus its cache of matched partners;
		/// emptied by clear.
		/// </summary>
		private Dictionary<AptStatement, StatementInfo> stmtInfos = new Dictionary<AptStatement, StatementInfo>();

		//
		// link
		//
		public class LinkInfo
		{
			/// <summary>
			/// Entries at the same index of both lists form one matched pair, so the lists always
			/// grow together.
			/// </summary>
			private List<AptStatement> firstFragment = new List<AptStatement>(); // list of fragment statements
			private List<AptStatement> secondFragment = new List <AptStatement> ();// list of fragment statements
			
			// add a pair of matched fragment statements
			internal void  addStatementPair(AptStatement st1, AptStatement st2)
			{
				firstFragment.Add(st1);
				secondFragment.Add(st2);
			}
			
			/// <summary>Returns the statements of the first fragment. </summary>
			internal IList<AptStatement> FirstFragment
			{
				get
				{
					return firstFragment;
				}
				
			}
			
			/// <summary>Returns the statements of the second (modified) fragment. </summary>
			internal IList<AptStatement> SecondFragment
			{
				get
				{
					return secondFragment;
				}
				
			}
			
			/// <summary>Returns the size of the both fragments </summary>
			internal int Count
			{
				get
				{
					// Both lists have the same length, since addStatementPair appends to each.
					return firstFragment.Count;
				}
			}
		};
	
		/// <summary>
		/// Every bucket gets its own list up front, so putTree, print and the iterator never meet a
		/// null bucket.
		/// </summary>
		public AptMatcher(int minDepth, int minWeight)
		{
			for (int i = 0; i < map.Length; i++)
				map[i] = new ArrayList();
			this.minDepth = minDepth;
			this.minWeight = minWeight;
		}

		// forget everything
		public void  clear()
		{
			// Empties buckets and statement records but leaves pairs, dag1 and dag2, which factor
			// and factorBlock rebuild on every call.
			for (int i = 0; i < map.Length; i++)
				map[i].Clear();
            stmtInfos.Clear();
		}
		
		/// <summary>Transform abstract syntax tree into a tree with similarity information, put it together in a table if fillTable is true </summary>
		public AptTree processTree(AptObject tree, bool fillTable)
		{
			// Starts at the root with no parent tree and no context, treating the root as read,
			// not written.
			return processTree(null, null, tree, fillTable, true, false);
		}
		
		// read, write: for context
		private AptTree processTree(AptTree parent, APTDAGNode context, AptObject t, bool fillTable, bool read, bool write)
		{
			AptTree info;
			if (t is AptStatement)
			{
				AptStatement st = (AptStatement) t;
                StatementInfo oldInfo = getStatementInfo(st, false);
                // A statement seen before under the same parent returns its cached tree unchanged,
                // so walking the same subtree twice adds no weight.
                if (oldInfo != null && oldInfo.Tree.parent == parent)
                    return oldInfo.Tree;
                else
                    if (t.Kind == APTKind.BLOCK)
						info = new AptTreeBlock(this, parent, st);
					else
						info = new AptTree(this, parent, st);
				// Seen under a different parent: the new tree copies the old measurements and adds
				// its weight to the new parent without walking the children again, so it is
				// neither re-registered nor put in the table.
				if (oldInfo != null)
				{
					// the statement with the same AST has already been processed
					info.hash = oldInfo.Tree.hash;
					info.depth = oldInfo.Tree.depth;
					info.weight = oldInfo.Tree.weight;
					if (parent != null)
						parent.weight += info.weight;
					return info;
				}
			}
			else
				info = parent;
			// The context is the APTDAGNode of the nearest enclosing block child, collecting what
			// this subtree reads and writes.
			if (context != null)
				context.collectInfo(t, read, write);
			long hash = t.Kind;
			if (t is AptExpression)
			{
				AptExpression exp = (AptExpression) t;
				// A constant contributes only its type kind, so any two constants of the same type
				// kind hash alike; its children are not walked.
				if (exp.Constant)
				{
					// constant folding is not checked in FUZZY-algorithm
					info.hash = exp.Type.Kind;
					return info;
				}
				else
					hash += exp.Type.Kind;
			}
			if (t is AptAssignmentExpression)
			{
				AptAssignmentExpression assn = (AptAssignmentExpression) t;
				// Plain x = y only writes x, while x += y both reads and writes it.
				bool ld = assn.Kind != APTKind.ASSIGN; // compound assignment also has LHS as a RHS
				hash = measureTree(info, hash, processTree(info, context, assn.LeftOperand, fillTable, ld, true));
				hash = measureTree(info, hash, processTree(info, context, assn.RightOperand, fillTable, true, false));
			}
			else
				switch (t.Kind)
				{
					
					case APTKind.ARRAYACCESS:  
						AptArrayAccessExpression arr = (AptArrayAccessExpression) t;
						// The base inherits the write flag, so in a[i] = v the array a is marked
						// written while the index i is only read.
						hash = measureTree(info, hash, processTree(info, context, arr.Base, fillTable, true, write));
						for (int i = 0; i < arr.Index.Length; i++)
							hash = measureTree(info, hash, processTree(info, context, arr.Index[i], fillTable, true, false));
						break;
					
					case APTKind.PREDECREMENT: 
					case APTKind.PREINCREMENT: 
					case APTKind.POSTDECREMENT: 
					case APTKind.POSTINCREMENT: 
						AptUnaryExpression aun = (AptUnaryExpression) t;
						// Increment and decrement both read and write their operand.
						hash = measureTree(info, hash, processTree(info, context, aun.Operand, fillTable, true, true));
						break;
					
					case APTKind.BLOCK:  
						// order holds groups of child trees and ctxs the merged context of each
						// group, at the same index.
						SafeArrayList order = new SafeArrayList();
						SafeArrayList ctxs = new SafeArrayList();
						AptObject[] sts = t.Children;
						for (int i = 0; i < sts.Length; i++)
						{
							// Each child gets a fresh context so its reads and writes can be
							// compared with earlier groups before being merged into the outer
							// context.
							APTDAGNode oneCtx = new APTDAGNode();
							AptTree oneInfo = processTree(info, oneCtx, sts[i], fillTable, true, false);
							if (context != null)
								context.union(oneCtx);
							hash = measureTree(info, hash, oneInfo);
							int index = - 1;
							// Walks back over the trailing groups while each is parallel to the
							// new child; index ends at the earliest such group. Example: with
							// groups A, B, C where B and C are parallel to the child but A is not,
							// the child joins B and B's context absorbs its reads and writes.
							for (int j = order.size() - 1;j >= 0; --j)
							{
								if (!((APTDAGNode) ctxs.getItem(j)).isParallel(oneCtx))
									break;
								index = j;
							}
							if (index >= 0)
							{
								((SafeArrayList) order.getItem(index)).add(oneInfo);
								((APTDAGNode) ctxs.getItem(index)).union(oneCtx);
							}
							else
							{
								// No trailing group is parallel, so the child starts a new group
								// at the end, keeping program order between groups.
								SafeArrayList newGroup = new SafeArrayList();
								newGroup.add(oneInfo);
								order.add(newGroup);
								ctxs.add(oneCtx);
							}
						}
						// The groups become the block tree's stmts, one inner array per group, in
						// order.
						AptTree[][] condBlock = new AptTree[order.size()][];
						for (int i = 0; i < order.size(); i++)
						{
							SafeArrayList group = (SafeArrayList) order.getItem(i);
							condBlock[i] = (AptTree[]) group.toArray(new AptTree[group.size()]);
						}
						((AptTreeBlock) info).stmts = condBlock;
						break;
					
					default: 
						// Other nodes pass their children on as read-only.
						AptObject[] children = t.Children;
						for (int i = 0; i < children.Length; i++)
							hash = measureTree(info, hash, processTree(info, context, children[i], fillTable, true, false));
						break;
					
				}
			// For an expression this writes into the shared statement tree, and the caller's
			// measureTree reads it back at once, so the field briefly carries the child's hash.
			info.hash = hash;
			if (t is AptStatement)
			{
                // Each statement adds its weight to its parent, so a statement's weight counts the
                // statements in its subtree including itself; a block holding two leaf statements
                // weighs 3.
                if (parent != null)
					parent.weight += info.weight;
                // Every statement is registered, while table entry is gated by fillTable and the
                // size thresholds.
                putNewStatementInfo(info);
				if (fillTable && (info.depth >= minDepth || info.weight >= minWeight))
					putTree(info);
			}
			return info;
		}

		/// <summary>
		/// Update parent's depth wrt child. Return new hash value.
		/// </summary>
		private static long measureTree(AptTree tree, long hash, AptTree info)
		{
			// Expression children return the parent's own tree, so the reference check keeps depth
			// from growing inside a statement; depth grows only across statement nesting, e.g. a
			// statement holding one leaf statement gets depth 2.
			if (!ReferenceEquals(info, tree) && info.depth >= tree.depth)
				tree.depth = info.depth + 1;
			// Shift-and-add may overflow; long arithmetic wraps by default, and putTree clears the
			// sign bit before using the value.
			return hash + (info.hash << 5);
		}

		// only statements are put into the table
		private void putTree(AptTree t)
		{
			// Example: hash 8200 gives bucket 9; a negative hash has its sign bit cleared first,
			// so the index stays between 0 and 8190.
			int index = (int) ((t.hash & long.MaxValue) % MAP_SIZE);
			ArrayList cclasses = map[index];
			foreach (AptCongruentClass cclass in cclasses)
			{
				// The tree joins the first class in the bucket that matches it and does not
				// already hold it; a shared bucket alone is not enough, since match also compares
				// the full hash and the structure.
				if (!cclass.containsTree(t) && cclass.match(t))
				{
					cclass.add(t);
					return ;
				}
			}
			// No class matched, so the tree founds a new one and points its cclass at it.
			AptCongruentClass newCClass = new AptCongruentClass(t);
			cclasses.Add(newCClass);
			t.cclass = newCClass;
		}

		/// <summary>
		/// Compares two trees node by node under mode, returning true at once for statement pairs
		/// already cached as matched at that mode or a stricter one. Non-IDENTICAL modes treat two
		/// constants with the same type object as equal. Literals must be equal only in IDENTICAL
		/// mode; declarations must be the same object; variable accesses need equal variable types;
		/// other expressions must refer to the same declaration.
		/// </summary>
		internal bool matchTree(AptObject t1, AptObject t2, int mode)
		{
            if (t1 is AptStatement && t2 is AptStatement && AreStatementsMatched((AptStatement)t1, (AptStatement)t2, mode))
                return true;

            if (mode != IDENTICAL && (t1 is AptExpression && t2 is AptExpression))
			{
				AptExpression e1 = (AptExpression) t1;
				AptExpression e2 = (AptExpression) t2;
				if (e1.Constant && e2.Constant && ReferenceEquals(e1.Type, e2.Type)) // == for primitive types
					return true;
			}
			// Different kinds never match, and class nodes are never matched at all.
			if (t1.Kind != t2.Kind || t1.Kind == APTKind.CLASS)
   				return false;
			if (t1 is AptLiteralExpression)
			{
				if (mode == IDENTICAL && !t1.Equals(t2))
					return false;
			}
			else if (t1 is AptDeclaration)
			{
				if (!ReferenceEquals(t1, t2))
					return false;
			}
			else if (t1 is AptVariableAccessExpression)
			{
				AptVariable v1 = ((AptVariableAccessExpression) t1).ReferencedVariable;
				AptVariable v2 = ((AptVariableAccessExpression) t2).ReferencedVariable;
				if (v1 == null || v2 == null || !v1.getType().Equals(v2.getType()))
					return false;
			}
			else if (t1 is AptExpression)
			{
				AptDeclaration d1 = ((AptExpression) t1).ReferencedDeclaration;
				AptDeclaration d2 = ((AptExpression) t2).ReferencedDeclaration;
				if (!ReferenceEquals(d1, d2))
					return false;
			}
			else if (t1 is AptDeclarationStatement)
			{
				// Declaration statements must declare the same number of items with pairwise equal
				// kinds, and variables among them need equal, non-null types.
				AptDeclaration[] ds1 = ((AptDeclarationStatement) t1).Declarations;
				AptDeclaration[] ds2 = ((AptDeclarationStatement) t2).Declarations;
				if (ds1.Length != ds2.Length)
					return false;
				for (int i = 0; i < ds1.Length; i++)
				{
					if (ds1[i].Kind != ds2[i].Kind)
						return false;
					if (ds1[i] is AptVariable)
					{
						AptType tp1 = ((AptVariable) ds1[i]).getType();
						AptType tp2 = ((AptVariable) ds2[i]).getType();
						if (tp1 == null || tp2 == null || !tp1.Equals(tp2))
							return false;
					}
				}
			}
			else if (t1 is AptCompoundStatement)
			{
				// Compound statements are compared through their processed trees, which must
				// exist, so processTree must have run on both; this result is not cached.
				AptTree info1 = getTree((AptStatement) t1), info2 = getTree((AptStatement) t2);
				if (info1 == null || info2 == null)
					return false;
				return info1.match(info2);
			}
			AptObject[] children1 = t1.Children;
			AptObject[] children2 = t2.Children;
			if (children1.Length != children2.Length)
				return false;
			for (int i = 0; i < children1.Length; i++)
			{
				if (!matchTree(children1[i], children2[i], mode))
					return false;
			}
            // Only statements whose checks and children all passed are cached, under both
            // statements.
            if (t1 is AptStatement && t2 is AptStatement)
			    registerMatchedStatements((AptStatement) t1, (AptStatement) t2, mode);
            return true;
		}
		
		/// <summary>Checks if two trees are equal notwithstanding some permutations of variables. </summary>
		public bool equals(AptObject t1, AptObject t2)
		{
			// The maps are emptied so the renaming starts fresh for this comparison.
			vars1.Clear();
			vars2.Clear();
			return equals(t1, t2, FUZZY);
		}
		
		/// <summary>Returns iterator for all equivalence classes </summary>
		public System.Collections.IEnumerator iterator()
		{
			return new MapIterator(this);
		}
		
		private class MapIterator : IEnumerator
		{
			/// <summary>
			/// Current is only meaningful after MoveNext has returned true.
			/// </summary>
			public object Current => iter.Current;
			
			internal MapIterator(AptMatcher enclosingInstance)
			{
				myMatcher = enclosingInstance;
				index = 0;
				iter = myMatcher.map[0].GetEnumerator();
			}

            private AptMatcher myMatcher;
			private int index;
			private IEnumerator iter;
			
			public bool MoveNext()
			{
				// When the current bucket is exhausted, findNext moves to the next non-empty
				// bucket; index becomes -1 once none is left, which ends the loop and makes
				// MoveNext return false.
				while (!iter.MoveNext() && index >= 0)
                    findNext();
				return index >= 0;
			}
			
			public void  remove()
			{
				throw new System.NotSupportedException();
			}
			
			private void  findNext()
			{
				if (index < 0)
					return ;
				index++;
				for (; index < MAP_SIZE; index++)
				{
					if (myMatcher.map[index].Count > 0)
					{
						iter = myMatcher.map[index].GetEnumerator();
						return ;
					}
				}
				index = - 1;
            }

            public void Reset()
            {
            }
        }
		
		/// <summary>
		/// Checks with compareVars that variables correspond consistently across both trees while
		/// walking children in order; compound statements are walked through their processed
		/// groups, pairing the j-th statement of the i-th group on both sides.
		/// </summary>
		private bool equals(AptObject t1, AptObject t2, int mode)
		{
			if (t1.Kind != t2.Kind)
				return true;
			if (t1 is AptVariable)
			{
				if (!compareVars((AptVariable) t1, (AptVariable) t2, mode))
					return false;
			}
			else if (t1 is AptVariableAccessExpression)
			{
				if (!compareVars(((AptVariableAccessExpression) t1).ReferencedVariable, ((AptVariableAccessExpression) t2).ReferencedVariable, mode))
					return false;
			}
			else if (t1 is AptCompoundStatement)
			{
				AptTreeBlock info1 = (AptTreeBlock) getTree((AptStatement) t1);
				AptTreeBlock info2 = (AptTreeBlock) getTree((AptStatement) t2);
				for (int i = 0; i < info1.stmts.Length; i++)
				{
					for (int j = 0; j < info1.stmts[i].Length; j++)
					{
                        if (!equals(info1.stmts[i][j].statement, info2.stmts[i][j].statement, mode))
							return false;
					}
				}
				return true;
			}
			AptObject[] children1 = t1.Children;
			AptObject[] children2 = t2.Children;
			if (children1.Length != children2.Length)
				return false;
			for (int i = 0; i < children1.Length; i++)
			{
				if (!equals(children1[i], children2[i], mode))
					return false;
			}
			return true;
		}
		
		private bool compareVars(AptVariable d1, AptVariable d2, int mode)
		{
			if (d1 == null || d2 == null)
				return false;
			// IDENTICAL requires the same variable object and leaves the maps untouched.
			if (mode == IDENTICAL)
				return ReferenceEquals(d1, d2);
			object n1 = vars1[d1];
			object n2 = vars2[d2];
			// Example: comparing a with x binds both to a new token; a later a against y fails
			// because a has a token and y has none, and b against x fails the other way round.
			if (n1 == null)
			{
				if (n2 != null)
					return false;
			}
			else
			{
				if (n2 == null)
					return false;
				return n1 == n2;
			}
			object mapping = new object();
			vars1[d1] = mapping;
			vars2[d2] = mapping;
			return true;
		}
		
		/// <summary>Prints the result of partition to the specified stream. </summary>
		public void print(System.IO.StreamWriter writer)
		{
			int maxSize = 0;
			for (int i = 0; i < map.Length; i++)
			{
				if (map[i].Count > maxSize)
					maxSize = map[i].Count;
				System.Collections.IEnumerator j = map[i].GetEnumerator();
                while (j.MoveNext())
				{
					AptCongruentClass ctx = (AptCongruentClass) j.Current;
					// Only classes with at least two members, that is repeated code, are written,
					// and only when they reach either threshold.
					if (ctx.size() > 1 && (ctx.depth() >= minDepth || ctx.weight() >= minWeight))
					{
						writer.Write("AptClass(" + ctx.depth() + "," + ctx.weight() + "): ");
						ctx.print(writer);
						writer.WriteLine();
					}
				}
			}
		}
		
		//========================================================================================
		//
		//	        P  A  I  R      L  O  G  I  C
		//
		//========================================================================================

		/// <summary>Recognizes the fragment between two statements as an isolated one. </summary>
		public LinkInfo factor(AptStatement stmt1, AptStatement stmt2)
		{
			vars1.Clear();
			vars2.Clear();
			
			LinkInfo info = new LinkInfo();
			info.addStatementPair(stmt1, stmt2);
			AptCompoundStatement block1 = getBlock(stmt1);
			AptCompoundStatement block2 = getBlock(stmt2);
			if (block1 == null || block2 == null)
				return info;
			AptStatement[] v1 = block1.Statements;
			AptStatement[] v2 = block2.Statements;
			pairs = new int[v1.Length][];
			for (int i = 0; i < v1.Length; i++)
				pairs[i] = new int[v2.Length];
			
			int n1 = findStmt(v1, stmt1);
			int n2 = findStmt(v2, stmt2);
			if (n1 == - 1 || n2 == - 1)
				return info;
			
			// In a single block one DAG serves both sides and the diagonal is blocked, so no
			// statement pairs with itself.
			if (!ReferenceEquals(block1, block2))
			{
				this.dag1 = new APTDAG(v1);
				this.dag2 = new APTDAG(v2);
			}
			else
			{
				this.dag1 = dag2 = new APTDAG(v1);
				for (int i = 0; i < this.pairs.Length; i++)
					this.pairs[i][i] = - 1;
			}
			markPair(n1, n2);
			
			bool stop = false;
			for (int i = n1 + 1; i < v1.Length && !stop; i++)
			{
				for (int j = n2 + 1; j < v2.Length; j++)
				{
					// Reaching the other seed means the two fragments would overlap, so all
					// further scanning stops, including the later passes.
					if (ReferenceEquals(v1[i], stmt2) || ReferenceEquals(v2[j], stmt1))
					{
						stop = true;
						break;
					}
					// In forward mode each used variable is followed back with findDefinitionPrev,
					// and the statements found on both sides must already be paired.
					if (matchPair(i, j, false, STRICT))
					{
						info.addStatementPair(v1[i], v2[j]);
						break;
					}
				}
			}
			for (int i = n1 - 1; i >= 0 && !stop; i--)
			{
				for (int j = n2 - 1; j >= 0; j--)
				{
					if (ReferenceEquals(v1[i], stmt2) || ReferenceEquals(v2[j], stmt1))
					{
						stop = true;
						break;
					}
					// In backward mode each defined variable is followed with findDefinitionNext,
					// and the statements found on both sides must already be paired.
					if (matchPair(i, j, true, STRICT))
					{
						info.addStatementPair(v1[i], v2[j]);
						break;
					}
				}
			}
			for (int i = 0; i < v1.Length && !stop; i++)
			{
				for (int j = 0; j < v2.Length; j++)
				{
					// Statements defining no variables on either side may be paired anywhere in
					// the block.
					if (dag1.getDefined(i).Length == 0 && dag2.getDefined(j).Length == 0 && matchPair(i, j, false, STRICT))
					{
						info.addStatementPair(v1[i], v2[j]);
						break;
					}
				}
			}
			return info;
		}

		/// <summary>Pairs the identical statements of two blocks. </summary>
		public LinkInfo factorBlock(AptCompoundStatement block1, AptCompoundStatement block2)
		{
			LinkInfo info = new LinkInfo();
			AptStatement[] v1 = new AptStatement[0];
			if (block1 != null)
				v1 = block1.Statements;
			AptStatement[] v2 = new AptStatement[0];
			if (block2 != null)
				v2 = block2.Statements;
			pairs = new int[v1.Length][];
			for (int i = 0; i < v1.Length; i++)
				pairs[i] = new int[v2.Length];

			this.dag1 = new APTDAG(v1);
			this.dag2 = new APTDAG(v2);

			for (int i = 0; i < v1.Length; i++)
				for (int j = 0; j < v2.Length; j++)
					if (matchPair(i, j, false, IDENTICAL))
					{
						info.addStatementPair(v1[i], v2[j]);
						break;
					}

			// Resetting frees the rows and columns blocked in the forward pass, so the backward
			// pass checks its own consistency.
			pairs = new int[v1.Length][];
			for (int i = 0; i < v1.Length; i++)
				pairs[i] = new int[v2.Length];

			for (int i = v1.Length - 1; i >= 0; --i)
				for (int j = v2.Length - 1; j >= 0; --j)
					if (matchPair(i, j, true, IDENTICAL))
					{
						// A pair the forward pass already found is not added twice; matchPair has
						// just marked its row, so this i takes no other partner.
						bool pairAlreadyConsidered = false;
						for (int k = 0; k < info.Count; k++)
							if (ReferenceEquals(v1[i], info.FirstFragment[k]) && ReferenceEquals(v2[j], info.SecondFragment[k]))
							{
								pairAlreadyConsidered = true;
								break;
							}
						if (pairAlreadyConsidered)
							continue;
						info.addStatementPair(v1[i], v2[j]);
						break;
					}
			return info;
		}

		/// <summary>Unifies two statements, i.e. defines mapping from the fragment to its modified forms. </summary>
		private void markPair(int n1, int n2)
		{
			for (int j = 0; j < pairs[n1].Length; j++)
				pairs[n1][j] = - 1;
			for (int i = 0; i < pairs.Length; i++)
				pairs[i][n2] = - 1;
			if (ReferenceEquals(dag1, dag2))
			{
				for (int i = 0; i < pairs.Length; i++)
					pairs[i][n1] = - 1;
				for (int j = 0; j < pairs.Length; j++)
					pairs[n2][j] = - 1;
			}
			pairs[n1][n2] = 1;
		}
		
		/// <summary>Checks consistency of a pair and sets pair flag to be 1=marked,  0=unverified,  -1=incompatible(inconsistent) </summary>
		private bool matchPair(int n1, int n2, bool forw, int mode)
		{
			if (pairs[n1][n2] != 0)
				return false;
			AptStatement st1 = dag1.getStatement(n1);
			AptStatement st2 = dag2.getStatement(n2);
			if (!matchTree(st1, st2, mode))
			{
				pairs[n1][n2] = - 1;
				return false;
			}
			// vars1 and vars2 are shared across all pairs checked since the last clear, so the
			// renaming stays consistent over the whole fragment.
			if (!equals(st1, st2, mode))
			{
				pairs[n1][n2] = - 1;
				return false;
			}
			AptVariable[] d1;
			AptVariable[] d2;
			if (forw)
			{
				d1 = dag1.getDefined(n1);
				d2 = dag2.getDefined(n2);
			}
			else
			{
				d1 = dag1.getUsed(n1);
				d2 = dag2.getUsed(n2);
			}
			if (d1.Length != d2.Length)
				return false;
			for (int i = 0; i < d1.Length; i++)
			{
				int ss1, ss2;
				if (forw)
				{
					ss1 = dag1.findDefinitionNext(n1, d1[i]);
					ss2 = dag2.findDefinitionNext(n2, d2[i]);
				}
				else
				{
					ss1 = dag1.findDefinitionPrev(n1, d1[i]);
					ss2 = dag2.findDefinitionPrev(n2, d2[i]);
				}
				// A negative index means no linked statement; both sides must agree on that.
				if (ss1 < 0 || ss2 < 0)
				{
					if (ss1 != ss2)
					{
						pairs[n1][n2] = - 1;
						return false;
					}
				}
				else if (pairs[ss1][ss2] != 1)
				{
					pairs[n1][n2] = - 1;
					return false;
				}
			}
			markPair(n1, n2);
			return true;
		}
		
		private static AptCompoundStatement getBlock(AptObject ast)
		{
			// Only a direct parent block counts; a statement nested in any other construct yields
			// null.
			AptObject parent = ast.getParent();
			return parent is AptCompoundStatement ? (AptCompoundStatement) parent : null;
		}
		
		/// <summary>
		/// Returns the position of s by reference, or -1.
		/// </summary>
		private static int findStmt(AptStatement[] v, AptStatement s)
		{
			for (int i = 0; i < v.Length; i++)
			{
				if (ReferenceEquals(v[i], s))
					return i;
			}
			return - 1;
		}

		/// <summary>
		/// Wraps a statement's first tree and caches which other statements it matched and at which
		/// mode.
		/// </summary>
		internal class StatementInfo
		{
			private AptTree myTree = null;

            public StatementInfo(AptTree tree)
            {
                myTree = tree;
            }

            public int Weight { get { return myTree.weight; } }
            public int Depth { get { return myTree.depth; } }
            public AptTree Tree { get { return myTree; } }

            private Dictionary<AptStatement, int> matchedStatements = null;

            internal bool IsMatchedStatement(AptStatement st, int mode)
            {
                if (matchedStatements != null && matchedStatements.Count > 0)
                {
                    if (matchedStatements.ContainsKey(st))
                    {
                        int m = matchedStatements[st];
                        // A cached match answers a request at its own mode or a looser one; e.g. a
                        // pair matched at IDENTICAL (0) also answers STRICT (1), but one matched
                        // at FUZZY (2) does not answer STRICT.
                        if (m > -1 && m <= mode)
                            return true;
                    }
                }
                return false;
            }

            internal void putMatchedStatement(AptStatement st, int mode)
            {
                if (matchedStatements == null)
                    matchedStatements = new Dictionary<AptStatement, int>();

                int m = -1;
                if (matchedStatements.ContainsKey(st))
                    m = matchedStatements[st];
                // Keeps the strictest mode seen for the partner, so a later looser match never
                // weakens the record.
                if (m == -1 || m >= mode)
                    matchedStatements[st] = mode;
            }
		}
		
		/// <summary>
		/// Records the match on both statements so lookups work in either order.
		/// </summary>
		private void registerMatchedStatements(AptStatement st1, AptStatement st2, int mode)
		{
			StatementInfo info;
			info = getStatementInfo(st1);
            if (info != null)
                info.putMatchedStatement(st2, mode);
			info = getStatementInfo(st2);
            if (info != null)
                info.putMatchedStatement(st1, mode);
		}

		/// <summary>
		/// Only st1's record is consulted, which suffices because registerMatchedStatements fills
		/// both.
		/// </summary>
		private bool AreStatementsMatched(AptStatement st1, AptStatement st2, int mode)
		{		
			StatementInfo info = null;
			stmtInfos.TryGetValue(st1, out info);
			if (info != null && info.IsMatchedStatement(st2, mode)) return true;
						
			return false;
		}
		
		
		internal StatementInfo getStatementInfo(AptStatement st)
		{
			return getStatementInfo(st, true);
		}

		internal StatementInfo getStatementInfo(AptStatement st, bool assert)
		{
			StatementInfo info = null;
			stmtInfos.TryGetValue(st, out info);
			return info;
		}

		/// <summary>
		/// Only the first tree for a statement is kept; later trees for the same statement under
		/// other parents are not recorded.
		/// </summary>
		private void putNewStatementInfo(AptTree tree)
		{
			StatementInfo info = null;
			stmtInfos.TryGetValue(tree.statement, out info);
			if (info == null)
			{
				stmtInfos[tree.statement] = new StatementInfo(tree);
			}
		}
		
		/// <summary>
		/// Returns null for statements processTree has not seen.
		/// </summary>
		private AptTree getTree(AptStatement	st)
		{
			StatementInfo info = getStatementInfo(st, true);
			if (info != null)
				return info.Tree;
			else
				return null;
		}
	}

	/// <summary>
	/// Similarity data for one statement; hash, depth and weight are filled in by
	/// AptMatcher.processTree.
	/// </summary>
	public class AptTree
	{
		internal AptMatcher matcher;
		internal AptTree parent;
		internal AptStatement statement;
		internal long hash;
		public AptCongruentClass cclass;
		/// <summary>
		/// A leaf statement has depth 1 and weight 1, and nesting builds up from there.
		/// </summary>
		internal int depth = 1;
		internal int weight = 1;

		internal AptTree(AptMatcher matcher, AptTree parent, AptStatement tree)
		{
			this.matcher = matcher;
			this.parent = parent;
			this.statement = tree;
		}
		
		/// <summary>
		/// The hash test is a cheap filter before the full STRICT comparison.
		/// </summary>
		internal virtual bool match(AptTree t)
		{
			if (hash != t.hash)
				return false;
			return matcher.matchTree(statement, t.statement, AptMatcher.STRICT);
		}
	}
}
