using System;
using System.Text;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	///<summary>Loop representation
	///</summary>
	public class JavaLoop : IJavaLoop
	{
		// loop conditions value
		private const int VAL_TRUE  = 1;
		/// <summary>
		/// Condition classification returned by conditionKind: VAL_TRUE means the condition never
		/// leaves the loop, VAL_FALSE means it always leaves, VAL_BOTH means either may happen.
		/// </summary>
		private const int VAL_FALSE = 2;
		private const int VAL_BOTH  = 3;

		private bool foreverLoop;
		private bool zeroIterationsLoop;
		private bool executeOnceLoop;

		private ITuple bodyStart;
		private ITuple bodyEnd;
		private ITuple conditionStart;
		private ITuple conditionEnd;
		private AptStatement loopStmt;

		private IJavaLoop[] nested;
		private JavaLoop top;

		///<summary>Is this in fact a control structure forever - without any exit from it?
		///</summary>
		public bool ForeverLoop
		{
			get {return foreverLoop;}
		}

		///<summary>Is the loop body executed always zero times?
		///</summary>
		public bool ZeroIterationsLoop
		{
			get {return zeroIterationsLoop;}
		}// ZeroIterationsLoop

		///<summary>Is the loop body in fact executed once only?
		///</summary>
		public bool ExecuteOnceLoop
		{
			get {return executeOnceLoop;}
		}//ExecuteOnceLoop

		private bool BodyReachable
		{
			get
			{
				IBasicBlock bbody = bodyStart.basicBlock();
				return bbody == null || bbody.Reachable;
			}
		}

		internal JavaLoop Top
		{
			get {return top;}
		}

		internal ITuple BodyEnd
		{
			set {bodyEnd = value;}
		}

		/// <summary>
		/// Do and until loops enter through the body first, so the body block decides reachability;
		/// other loops are entered through the condition. A tuple with no basic block counts as
		/// reachable.
		/// </summary>
		public bool entryIsReachable()
		{
			if (loopStmt.Kind == AptObject_Fields.DO_STATEMENT || loopStmt.Kind == AptObject_Fields.UNTIL_STATEMENT)
			{
				IBasicBlock bbody = bodyStart.basicBlock();
				return bbody == null || bbody.Reachable;
			}//if
			
			IBasicBlock sbe = conditionStart.basicBlock();
			return sbe == null || sbe.Reachable;
		}

		///<summary>Return all loops nested into current one.
		///
		///<p>
		///
		///<b>Note.</b> Nested loops can not intersect the loop
		///<p>
		///</summary>
		///
		///<returns> Array of JavaLoop corresponding to nested loops.
		///If no nested loops are presented, null is returned 
		///</returns>
		public IJavaLoop[] subLoops()
		{
			return nested;
		}//subLoops

		public AptStatement stmt()
		{
			return loopStmt;
		}

		/// <summary>
		/// Nested loops are classified first. Any reachable branch out of the body, or a return tuple,
		/// leaves all three flags as they were and sets no bits.
		/// </summary>
		public void check()
		{
			if (nested != null)
			{
				for (int k = 0; k < nested.Length; k++)
				{
					nested[k].check();
				}//for
			}//if

			if (!hasBranchesOutsideOfBody())
			{
				executeOnceLoop = false;
				zeroIterationsLoop = false;
				foreverLoop = false;
				int val;

				

				// For do and until loops, a condition that always stays in the loop makes it endless, and one
				// that always leaves runs the body once.
				if (loopStmt.Kind == AptObject_Fields.DO_STATEMENT || loopStmt.Kind == AptObject_Fields.UNTIL_STATEMENT)
				{
					if (BodyReachable)
					{
						val = this.conditionKind();
						foreverLoop = val == JavaLoop.VAL_TRUE;
						executeOnceLoop = val == JavaLoop.VAL_FALSE;
						zeroIterationsLoop = false;
					}//if both
					else
					{
						executeOnceLoop = false;
						zeroIterationsLoop = true;
						foreverLoop = false;
					}//else
				}
				else
				if (loopStmt.Kind == AptObject_Fields.FOREACH_STATEMENT)
				{
				}
				else
				{
					if (BodyReachable)
					{
						val = conditionKind();
						foreverLoop = val == JavaLoop.VAL_TRUE;
						zeroIterationsLoop = val == JavaLoop.VAL_FALSE;
					}//if both
					else
					{
						zeroIterationsLoop = true;
						foreverLoop = false;
					}//else
					executeOnceLoop = false;
				}//else

				// Each assignment replaces Bits outright, so when several flags are set the last
				// one wins: zero iterations over forever over once.
				AptLoopStatementImpl loopApt = (AptLoopStatementImpl)loopStmt;
				if (executeOnceLoop)
				{
					loopApt.Bits =  512;
				}
				if (foreverLoop)
				{
					loopApt.Bits =  256;
				}
				if (zeroIterationsLoop)
				{
					loopApt.Bits =  1024;
				}
			}//if it is likely that the branch can leave the loop through conditions only
		}//check

		/// <summary>
		/// Scans the condition tuples from conditionStart to conditionEnd. A code 41 branch on a
		/// boolean constant counts only the target it is known to take, index 0 when true and 1
		/// when false. A target outside both the body range and the condition range counts as
		/// leaving the loop.
		/// </summary>
		private int conditionKind()
		{
			bool outsideBranchInTheComputations = false;
			bool insideBranchInTheComputations = false;
			int s = bodyStart.getTupleId();
			int e = bodyEnd.getTupleId();
			int s1 = conditionStart.getTupleId();
			int e1 = conditionEnd.getTupleId();

			for (ITuple ft = conditionStart;  ; ft = ft.Next)
			{
				ITuple[] targets = ft.targets();
				if (targets != null)
				{
					int opCode = ft.Code;
					int redirection;

					if (opCode == 41 && ft.operandValues() != null && ft.operandValue(0) is com.elrevia.sapient.internals.dataflow.values.BooleanConstant)
					{
						if (((com.elrevia.sapient.dataflow.values.AptBooleanConstant)ft.operandValue(0)).Value)
						{
							redirection = 0;
						}
						else
						{
							redirection = 1;
						}
						
						int tt = targets[redirection].getTupleId();
						if (tt < s1)
						{
							insideBranchInTheComputations = true;
						}
						if ((tt < s || tt > e) && (tt < s1 || tt > e1))
						{
							outsideBranchInTheComputations = true;
						}
					}//if known conditional branch
					else
					{
						for (int j = 0; j < targets.Length; j++)
						{
							int tt = targets[j].getTupleId();
							// Here a target equal to conditionStart also counts as a backward
							// branch, while the constant-branch case above uses a strict compare.
							if (tt <= s1)
							{
								insideBranchInTheComputations = true;
							}
							if ((tt < s || tt > e) && (tt < s1 || tt > e1))
							{
								outsideBranchInTheComputations = true;
							}
						}//for           
					}//else
				}//if
				
				if (ft == conditionEnd)
				{
					break;
				}
			}//for

			if (outsideBranchInTheComputations)
			{
				// do-while(..) - false if goes outside of loop
				// for(;;;;) -- false if goes outside
				
				if (!insideBranchInTheComputations && 
					(loopStmt.Kind == AptObject_Fields.DO_STATEMENT 
					|| loopStmt.Kind == AptObject_Fields.UNTIL_STATEMENT))
				{
					return JavaLoop.VAL_FALSE;
				}

				return VAL_BOTH;
			}
			return VAL_TRUE;
		}//conditionKind

		/// <summary>
		/// Walks the body through Next until bodyEnd, so bodyStart must reach bodyEnd along that
		/// chain. Unreachable tuples are skipped.
		/// </summary>
		private bool hasBranchesOutsideOfBody()
		{
			ITuple ft = bodyStart;
			int s = bodyStart.getTupleId();
			int e = bodyEnd.getTupleId();
			int s1 = conditionStart.getTupleId();
			int e1 = conditionEnd.getTupleId();
			while (true)
			{
				if (ft.basicBlock() != null && ft.basicBlock().Reachable)
				{
					if (ft.Code == ITuple_Fields.RETURN)
					{
						return true;
					}
					ITuple[] targets = ft.targets();
					if (targets != null)
					{
						for (int j = 0; j < targets.Length; j++)
						{
							int tt = targets[j].getTupleId();
							if ((tt < s || tt > e) && (tt < s1 || tt > e1))
							{
								return true;
							}
						}//for           
					}//if
				}//if

				if (ft == bodyEnd)
				{
					break;
				}
				
				ft = ft.Next;
			}//while

			return false;
		}//hasBranchesOutsideOfBody

		internal JavaLoop(JavaLoop top, ITuple bodyStart, ITuple bodyEnd, ITuple conditionStart, ITuple conditionEnd, AptStatement loopStmt)
		{
			foreverLoop = false;
			zeroIterationsLoop =false;
			this.bodyStart = bodyStart;
			this.bodyEnd = bodyEnd;
			this.conditionStart = conditionStart;
			this.conditionEnd = conditionEnd;
			this.loopStmt = loopStmt;
			nested = null;
			this.top = top;
			if (top != null)
			{
				top.pushNestedLoop(this);
			}//if
		}

		/// <summary>
		/// A label with a redirection is replaced by its target. A label without one, or any other
		/// tuple, is kept.
		/// </summary>
		private static ITuple labelBack(ITuple t)
		{
			if (t is com.elrevia.sapient.internals.dataflow.tuples.LabelTuple)
			{
				com.elrevia.sapient.internals.dataflow.tuples.LabelTuple l = (com.elrevia.sapient.internals.dataflow.tuples.LabelTuple)t;
				ITuple t1 = l.getRedirection();
				if (t1 == null)
				{
					return t;
				}
				return t1;
			}
			return t;
		}

		/// <summary>
		/// Must run before check(), so that tuple ids compared there belong to the resolved targets
		/// and not to labels.
		/// </summary>
		internal void refine()
		{
			conditionStart = labelBack(conditionStart);
			conditionEnd = labelBack(conditionEnd);
			bodyStart = labelBack(bodyStart);
			bodyEnd = labelBack(bodyEnd);
			if (nested != null)
			{
				for (int i = 0; i < nested.Length; i++)
				{
					((JavaLoop)nested[i]).refine();
				}//for
			}//if
		}

		public string printBrief()
		{
			StringBuilder s = new StringBuilder();
			s.Append("JavaLoop: bodyStart = ");
			s.Append(bodyStart.getTupleId());
			s.Append(" bodyEnd = ");
			s.Append(bodyEnd.getTupleId());
			s.Append(" conditionStart = ");
			s.Append(conditionStart.getTupleId());
			s.Append(" conditionEnd = ");
			s.Append(conditionEnd.getTupleId());
			s.Append("\n");
			s.Append("\tforeverLoop = ");s.Append(foreverLoop);
			s.Append(" executeOnceLoop ");s.Append(executeOnceLoop);
			s.Append(" zeroIterationsLoop ");s.Append(zeroIterationsLoop);
			s.Append("\n");
			if (nested != null)
			{
				s.Append("nested loops:\n");
				for (int i = 0; i < nested.Length; i++)
				{
					s.Append(nested[i].printBrief());
				}//for
				s.Append("end nested loops\n");
			}//if
			return s.ToString();
		}//printBrief()

		/// <summary>
		/// The array grows by one on every push, so nested loops keep the order in which they were
		/// built.
		/// </summary>
		private void pushNestedLoop(JavaLoop loop)
		{
			if (nested == null)
			{
				nested = new IJavaLoop[1];
			}
			else
			{
				IJavaLoop[] grown = new IJavaLoop[nested.Length + 1];
				for (int i = 0; i < nested.Length; i++)
				{
					grown[i] = nested[i];
				}//for
				nested = grown;
			}//else
			nested[nested.Length - 1] = loop;
		}//pushNestedLoop
	}//class JavaLoop
}
