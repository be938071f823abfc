using System;
using System.Text;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;
using com.elrevia.sapient.internals.dataflow.tuples;
using com.elrevia.sapient.util;
using com.elrevia.sapient.internals.apt;
using Elrevia.Together.InternalAPI.Util;
using Tuple = com.elrevia.sapient.internals.dataflow.tuples.Tuple;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	
	/// <summary>
	/// Instances of this class represent data flow graphs.
	/// </summary>
	public class DataFlowGraph:ControlFlowGraph, IDataFlowGraph
	{
		private bool lastVPres;
		private AptValueDomain[] oldOut;
		private int lastBuiltin;
		/// <summary>
		/// the webs of each variable of the method.
		/// </summary>
		private TupleSet[][] webs;
		/// <summary>
		/// used during computation of value ranges for iterations
		/// </summary>
		private bool abortLoopIteration;
		
		/// <summary>
		/// Full pass in a fixed order: copy propagation and the later passes read the used/unused
		/// marks set by dead assignment detection, and cleanup runs last because it drops per-block
		/// state the other passes need.
		/// </summary>
		public void  doLocalDataflowAnalysis()
		{
			markUsedTemporaries();
			doDeadAssignmentDetection();
			doCopyPropagation();
			// Forever loops are only checked when value propagation finished; after an abort the
			// value domains are defaults and loop checks would read them.
			if (doValuePropagation())
			{
				detectForeverLoops();
			}
			computeReachingDefinitions();
			detectAlwaysExecutedCalls();
			checkForImmediateSideEffects();
			computeUninitializedDataAccess();
			findFallThroughSwitchGroups();
			setupResultValueEstimation();
			cleanup();
		}
		
		/// <summary>
		/// The three numbered stages split the full pass so callers can run work between them;
		/// stage 3 reads the value propagation result kept by stage 2 in lastVPres.
		/// </summary>
		public void  doLocalDataflowAnalysis1()
		{
			markUsedTemporaries();
			doDeadAssignmentDetection();
			doCopyPropagation();
		}
		
		public void  doLocalDataflowAnalysis2()
		{
			lastVPres = doValuePropagation();
			setupResultValueEstimation();
		}
		
		public void  doLocalDataflowAnalysis3()
		{
			if (lastVPres)
			{
				detectForeverLoops();
			}
			computeReachingDefinitions();
			checkForImmediateSideEffects();
			computeUninitializedDataAccess();
			cleanup();
		}
		
		public TupleSet[][] Webs
		{
			get
			{
				return webs;
			}
			
		}
		
		/// <summary>
		/// Sets FALL_THROUGH on a switch group whose first block is reached both from the switch
		/// tuple and by falling out of the block just before it.
		/// </summary>
		private void  findFallThroughSwitchGroups()
		{
			for (BasicBlock blk = basicBlocks; blk != null; blk = blk.NextBlock)
			{
				// Blocks holding only labels and code-44 tuples are skipped, so a fall-through
				// through such a block is never marked.
				if (isEmptyBlock(blk))
				{
					// we should do this only once per block, but don't known about it
					continue;
				}
				
				ITuple first = blk.FirstTuple;
				AptObject aptObj = first.AptObject;
				
				// walk up to find an AptSwitchGroup
				for (; aptObj != null && (!(aptObj is AptSwitchGroup)); aptObj = aptObj.getParent())
				{
				}
				
				// not found, NEXT!
				if (aptObj == null)
				{
					continue;
				}
				
				AptSwitchGroupImpl group = (AptSwitchGroupImpl) aptObj;
				
				IBasicBlock[] preds = blk.Predecessors;
				
				bool hasFallThrough = false;
				AptObject predExpr = null;
				
				if (preds != null)
				{
					for (int j = 0; j < preds.Length; j++)
					{
						// first look for one of our co-siblings (a switch stmt)
						ITuple predLastTuple = preds[j].LastTuple;
						ITuple predNext = predLastTuple.Next;
						AptObject predAptObj = predLastTuple.AptObject;
						
						// A predecessor ending in a switch counts as the switch edge unless its
						// first target is this block and it has no default.
						if (predLastTuple.Code == ITuple_Fields.SWITCH && (predLastTuple.getTarget(0) != first || ((SwitchTuple) predLastTuple).hasDefault()))
						{
							// pred is a switch statement
							// also need to check for the other exceptions that could impact a
							// label
							
							predExpr = predAptObj;
						}
						else
						{
							// second look for a fall-through where the prev block has the last
							// tuple
							if (predNext == first && predLastTuple.Code != 44)
							{
								hasFallThrough = true;
							}
						}
					}
					
					if (predExpr != null && hasFallThrough)
					{
						if (isInSwitch(predExpr, blk))
						{
							// another way of making sure things are correct
							
							group.Bits = AptObjectImpl.FALL_THROUGH;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// True only when the block starts with a label and the tuple after that label lies
		/// somewhere under switchStmt in the tree; any other block gives false.
		/// </summary>
		private static bool isInSwitch(AptObject switchStmt, IBasicBlock block)
		{
			if (block.FirstTuple.Code == ITuple_Fields.LABEL)
			{
				// check if the next block starts inside pred, if so return true
				ITuple lastT = block.FirstTuple.Next;
				if (lastT == null)
					return false;
				
				for (AptObject ancestor = lastT.AptObject; ancestor != null; ancestor = ancestor.getParent())
				{
					if (ancestor == switchStmt)
						return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// A block counts as empty when every tuple from first to last is a label or has code 44;
		/// the walk stops at LastTuple and does not read past it.
		/// </summary>
		private static bool isEmptyBlock(IBasicBlock block)
		{
			ITuple last = block.LastTuple;
			for (ITuple t = block.FirstTuple; t != null; t = t.Next)
			{
				int code = t.Code;
				if (code != ITuple_Fields.LABEL && code != 44)
				{
					return false;
				}
				
				if (t == last)
				{
					break;
				}
			}
			return true;
		}
		/// <summary>
		/// Initialize the code needed for belief about the result of method calls, fields and arrays
		/// </summary>
		private void  setupResultValueEstimation()
		{
			UserVariable v = valueTable.ResultVar;
			if (v == null)
				return ;
		}
		
		private void  cleanup()
		{
			// Released here because computeOut swaps this array with block Out arrays on each pass
			// and it is sized to the variable count.
			oldOut = null; //also a huge object
			
			// cleanup bloated fields of BasicBlock
			BasicBlock bb = basicBlocks;
			while (bb != null)
			{
				bb.cleanup();
				bb = bb.NextBlock;
			}
		}
		
		/// <summary>
		/// Backward fixpoint: a variable is live-uninitialized at a block entry when it is used
		/// there, or live at a successor and not generated in this block.
		/// </summary>
		private void  computeUninitializedDataAccess()
		{
			if (basicBlocks == null)
				return ;
			
			// vdefGen and vdefUse are already computed during dead assignment
			// elimination
			// but we need VRef tuples for MethodVariables too, so we actually
			// count on template filtering to kill VRef's to DeviceVariables.
			
			BasicBlock bb = basicBlocks;
			while (bb != null)
			{
				bb.initForUninitializedDetection();
				bb = bb.NextBlock;
			}
			
			// initialize stuff
			bool cont = true;
			while (cont)
			{
				cont = false;
				bb = basicBlocks;
				while (bb != null)
				{
					IBasicBlock[] succs = bb.Successors;
					// first, copy the current vdefIn to vdefOut.
					System.Object vOut = bb.vdefIn.Clone();
					// x XOR x clears the set in place, so vdefIn is rebuilt from scratch each
					// round while vOut keeps the old value for the change check.
					bb.vdefIn.Xor(bb.vdefIn);
					if (succs != null)
					{
						for (int i = 0; i < succs.Length; i++)
						{
							BasicBlock succ = (BasicBlock) succs[i];
							bb.vdefIn.Or(succ.vdefIn);
						}
					}
					// Or followed by Xor with the same set removes exactly those bits, which gives
					// in AND NOT gen.
					bb.vdefIn.Or(bb.vdefGen);
					bb.vdefIn.Xor(bb.vdefGen);
					bb.vdefIn.Or(bb.vdefUse);
					if (!bb.vdefIn.Equals(vOut))
					{
						cont = true;
					}
					bb = bb.NextBlock;
				}
			}
			
			Var[] vars = valueTable.Variables;
			// sets for gen, use
			BitSet allGen = new BitSet(vars.Length);
			
			// Note that our update has *not* been consolidated. the algorithm
			// doesn't
			// distinguish between initialized and used here
			bb = basicBlocks;
			while (bb != null)
			{
				allGen.Or(bb.vdefGen);
				bb = bb.NextBlock;
			}
			
			// The entry block's vdefIn is the set of variables that may be read before any write
			// on some path.
			BitSet allIn = basicBlocks.vdefIn;
			
			for (int i = 0; i < vars.Length; i++)
			{
				if (!(vars[i] is MemberVariable))
					continue;
				
				MemberVariable varr = (MemberVariable) vars[i];
				
				AptVariableImpl v = (AptVariableImpl) varr.var;
				int varno = vars[i].VarIndex;
				if (allIn.Get(varno))
				{
					v.Bits = AptVariableImpl.POSSIBLY_UNINITIALIZED;
				}
				// A later match overwrites Bits, so whether both flags can be set at once depends
				// on how the Bits setter combines values.
				if (allGen.Get(varno))
				{
					v.Bits = AptVariableImpl.NEED_VOLATILE_UPDATE;
				}
			}
		}
		
		/// <summary>
		/// Scans reachable blocks and sets NO_SIDE_EFFECTS on the method as soon as one expression
		/// result has variable kind 6, 7 or 1, then returns.
		/// </summary>
		private void  checkForImmediateSideEffects()
		{
			for (BasicBlock endBlock = basicBlocks; endBlock != null; endBlock = endBlock.NextBlock)
			{
				if (!endBlock.Reachable)
				{
					continue;
				}
				ITuple t;
				ITuple next = endBlock.FirstTuple;
				do 
				{
					// need this since 'next' may be clobbered
					t = next;
					next = t.Next;
					if (t is ExprTuple)
					{
						IVar v = t.result();
						switch (v.VariableKind)
						{
							case 6:
							case 7:
							case 1: 
								((AptObjectImpl) method).Bits = AptObjectImpl.NO_SIDE_EFFECTS;
								return;
							
							default: 
								break;
							
						}
					}
				}
				while (t != endBlock.LastTuple);
			}
		}
		
		/// <summary>
		/// methGen holds the methods a block calls directly; constructor tuples count too. methOut
		/// starts as the same set so the first intersection in detectAlwaysExecutedCalls has
		/// something to work on.
		/// </summary>
		private void  computeLocallyMadeCalls()
		{
			for (BasicBlock bb = basicBlocks; bb != null; bb = bb.NextBlock)
			{
				ITuple t;
				ITuple next = bb.FirstTuple;
				// create a hashset *before* doing anything because this guy should
				// have an
				// empty set otherwise - our generation will mess things up.
				bb.methGen = new Hashset();
				do 
				{
					// need this because methods may clobber 'next'
					t = next;
					next = t.Next;
					if (t is CallTuple || t is NewTuple)
					{
						// NewTuple is here for finalize()
						VarArgsTuple vat = (VarArgsTuple) t;
						AptDeclaration decl = vat.CalledDeclaration;
						if (decl is AptMethod)
						{
							bb.methGen.Add(decl);
						}
					}
				}
				while (t != bb.LastTuple);
				// the basic blocks at the end of the method
				// will otherwise have an empty methGen collection, messing us
				// up when
				// intersecting things
				bb.methOut = bb.methGen;
			}
		}
		
		/// <summary>
		/// Forward must-analysis: a method is always called at a block when it is called on every
		/// incoming path or inside the block itself.
		/// </summary>
		public void  detectAlwaysExecutedCalls()
		{
			computeLocallyMadeCalls();
			bool changed = true;
			BasicBlock bb;
			while (changed)
			{
				changed = false;
				bb = basicBlocks;
				while (bb != null)
				{
					// compute out from input.
					// first input is basicBlock.methGen, which we don't need to save
					IBasicBlock[] preds = bb.Predecessors;
					if (preds != null && preds.Length > 0)
					{
						// set up with an intersection, the rest of the iteration will
						// just
						// remove stuff out of the first methOut. (this is bound to
						// convert all
						// methOut to the smallest size possible).
						Hashset tmpOut = new Hashset(((BasicBlock) preds[0]).methOut);
						// now, iterate so that we remove elements from basicBlock.out
						// that
						// aren't in every other out
						for (int p = 1; p != preds.Length; p++)
						{
							BasicBlock pred = (BasicBlock) preds[p];
							// A predecessor with no calls makes the intersection empty, but the
							// loop keeps going so any later predecessors are still checked.
							if (pred.methOut.Count == 0)
							{
								tmpOut.Clear();
								continue;
							}
							// because we want to use add(), and we don't want to
							// bypass the semantics
							// of not allowing duplicates (!) we can't use an iterator
							// to remove elements from tmpOut, because it would have to
							// use remove() *and no other way.
							// Normally tmpOut of a predecessor block should already
							// have some methods,
							// so there's no need to allocate a vector object.
							
							System.Collections.ArrayList v = new System.Collections.ArrayList(tmpOut);
							
							for (System.Collections.IEnumerator e = v.GetEnumerator(); e.MoveNext(); )
							{
								System.Object calledMethod = e.Current;
								if (!pred.methOut.Contains(calledMethod))
								{
									tmpOut.Remove(calledMethod);
								}
							}
						}
						
						// Blocks with no predecessors keep methOut as methGen, which is why the
						// entry block stays fixed.
						if (tmpOut.Count == 0)
						{
							// there is no intersection. still, maintain the calls we
							// locally make (in methGen)
							tmpOut = new Hashset(bb.methGen);
						}
						
						else
						{
							// we already have something. since methGen calls are
							// *always* made we have to add them here
							for (System.Collections.IEnumerator e = bb.methGen.GetEnumerator(); e.MoveNext(); )
							{
								tmpOut.Add(e.Current);
							}
						}
						
						changed |= !SupportClass.EqualsSupport.Equals(tmpOut, bb.methOut);
						bb.methOut = tmpOut;
					}
					bb = bb.NextBlock;
				}
			}
			
			// fetch the always-called methods out of the at-exit blocks
			Hashset exitMeths = null;
			bb = basicBlocks;
			while (bb != null)
			{
				// this shouldn't bomb
				if (bb.LastTuple is ReturnTuple || bb.Next == null)
				{
					if (exitMeths == null)
					{
						exitMeths = new Hashset(bb.methOut);
					}
					else if (bb.methOut.Count == 0)
					{
						exitMeths.Clear();
					}
					else
					{
						// because we want to use add(), and we don't want to bypass
						// the semantics
						// of not allowing duplicates (!) we can't use an iterator
						// to remove elements
						// from exitMeths, because it would have to use remove() *and
						// no other way.
						System.Collections.ArrayList v = new System.Collections.ArrayList(exitMeths);
						for (System.Collections.IEnumerator e = v.GetEnumerator(); e.MoveNext(); )
						{
							System.Object calledMethod = e.Current;
							if (!bb.methOut.Contains(calledMethod))
							{
								exitMeths.Remove(calledMethod);
							}
						}
					}
				}
				bb = bb.NextBlock;
			}
			if (method is AptMethodImpl)
				((AptMethodImpl) method).setAlwaysCalledMethods(exitMeths == null?new AptMethod[0]:(AptMethod[]) exitMeths.ToArray(typeof(AptMethod)));
		}
		
		/// <summary>
		/// Webs are built only for DEVICE_VAR and VIRTUAL_VAR variables, in the same order as
		/// valueTable.Variables, so webs[j] lines up with the j-th such variable.
		/// </summary>
		public void  computeReachingDefinitions()
		{
			// we should only do this for variables that are used, at least.
			Var[] vars = valueTable.Variables;
			
			// find out if there are any variables at all
			
			int numWebs = 0;
			for (int i = 0; i < vars.Length; i++)
			{
				if (vars[i].VariableKind == IVar_Fields.LOCAL || vars[i].VariableKind == IVar_Fields.PARAMETER)
				{
					numWebs++;
				}
			}
			
			webs = new TupleSet[numWebs][];
			
			int j = 0;
			for (int i = 0; i < vars.Length; i++)
			{
				if (vars[i].VariableKind == IVar_Fields.LOCAL || vars[i].VariableKind == IVar_Fields.PARAMETER)
				{
					computeReachingDefinitionsForVar(vars[i]);
					webs[j] = buildWebs(vars[i]);
					// More than one web means separate definition groups of the variable, so
					// NEEDS_VALUE_TRANSFER is set on it.
					if (webs[j].Length > 1)
					{
						AptVariableImpl aptv = (AptVariableImpl) vars[i].getVariable();
						if (aptv != null)
						{
							aptv.Bits = AptVariableImpl.NEEDS_VALUE_TRANSFER;
						}
					}
					j++;
				}
			}
		}
		
		private void  computeReachingDefinitionsForVar(Var v)
		{
			BasicBlock bb = basicBlocks;
			while (bb != null)
			{
				bb.initForReachingDefinitionsAnalysis(v);
				bb = bb.NextBlock;
			}
			// 3.) Formula for reaching definitions at a block b:
			//
			// in(b) = U p in pred(B) defOut(p)
			//
			// defOut(b), if defOut(b) != 0, else "inherit" from in(b), but "delete"
			// the last
			// definitions for the same variable
			
			bool changed;
			do 
			{
				changed = false;
				bb = basicBlocks;
				while (bb != null)
				{
					IBasicBlock[] preds = bb.Predecessors;
					bb.defIn.clear();
					if (preds != null)
					{
						for (int i = 0; i != preds.Length; i++)
						{
							BasicBlock pred = (BasicBlock) preds[i];
							// A predecessor that makes its own definitions passes those on;
							// otherwise it passes on what it inherited in defOut.
							if (pred.defGen.Empty)
							{
								bb.defIn.insert(pred.defOut);
							}
							else
							{
								bb.defIn.insert(pred.defGen);
							}
						}
					}
					
					if (bb.defGen.Empty)
					{
						// defOut weren't computed by the block, inherit *and* renew input.
						// only add if the basic block ... uh ... added something

						changed |= bb.defOut.insert(bb.defIn);
					}
					// else the out has already been computed by its predecessors, and
					// our insert()/Or() operation would be redundant.
					// YES, except during initialization, where we set defIn to be
					// empty
					// (but not defGen)
					bb = bb.NextBlock;
				}
			}
			while (changed);
		}
		
		/// <summary>
		/// Collects the used SEE tuples that write v, in tuple-list order, and groups them into
		/// webs. The first pass counts them only to size the array.
		/// </summary>
		private TupleSet[] buildWebs(Var v)
		{
			// first figure out how many see tags we have:
			
			int n = 0;
			ITuple t = this.tuples;
			while (t != null)
			{
				if (t.result() == v && t.Code == ITuple_Fields.ASG && t.Used)
				{
					// only support variables's innefficient reaching definitions
					n++;
				}
				t = t.Next;
			}
			
			// now put all the current see tags in the array:
			ExprTuple[] sees = new ExprTuple[n];
			
			// fetch the see tags in order now:
			int j = 0;
			t = this.tuples;
			while (t != null)
			{
				if (t.result() == v && t.Code == ITuple_Fields.ASG && t.Used)
				{
					// include in the array
					sees[j++] = (ExprTuple) t;
				}
				t = t.Next;
			}
			
			TupleWebs webs = new TupleWebs(sees);
			
			// compute tuple sets per block:
			BasicBlock bb = basicBlocks;
			while (bb != null)
			{
				bb.gatherWebsInformation(webs, v);
				bb = bb.NextBlock;
			}
			
			return webs.extract();
		}
		
		// ---------------------------------------
		// Local analysis
		// ---------------------------------------
		
		public void  doDeadAssignmentDetection()
		{
			BasicBlock bb = basicBlocks;
			while (bb != null)
			{
				bb.doLocalDeadAssignmentDetection();
				bb = bb.NextBlock;
			}
			
			bool changed;
			// Backward liveness over blocks: out is the union of each successor's varIn plus its
			// live-out minus its own varGen.
			int numVars = valueTable.NumberOfVars;
			do 
			{
				changed = false;
				bb = basicBlocks;
				// The list of basic blocks is already in reverse post-order
				while (bb != null)
				{
					// process block
					
					BitSet varOut = new BitSet(numVars);
					IBasicBlock[] successors = bb.Successors;
					if (successors != null)
					{
						for (int i = 0; i < successors.Length; i++)
						{
							BasicBlock successor = (BasicBlock) successors[i];
							varOut.Or(successor.varIn);
							if (successor.varOut != null)
							{
								BitSet set = (BitSet) successor.varOut.Clone();
								set.Or(successor.varGen);
								set.Xor(successor.varGen);
								varOut.Or(set);
							}
						}
					}
					
					if (bb.varOut == null || !varOut.Equals(bb.varOut))
					{
						changed = true;
						bb.varOut = varOut;
					}
					bb = bb.NextBlock;
				}
			}
			while (changed);
			
			
			bb = basicBlocks;
			while (bb != null)
			{
				// now set 'unusedness' for all varGen's with a null varOut
				for (int i = 0; i < numVars; i++)
				{
					if (bb.varGen.Get(i))
					{
						// An assignment is dead when the variable is not live at block exit and
						// not used in the block; AssignmentTuple results are never marked unused
						// here.
						if ((bb.varOut == null || !bb.varOut.Get(i)) && !bb.usedHere.Get(i))
						{
							// the problem here is that previous assignment tuples during
							// the examination 
							// are made obsolete by subsequent assignments because the var index
							// are the same, but the variables are not ... it is a mess!
							// Not worth fixing right now since apparently this only applies
							// to sample models in a demo
							// Well we need to contrain this which is quite easy, a simple check for 
							// AssignmentTuple is enough
							if (!(bb.genTuple[i] is AssignmentTuple))
							{
								bb.genTuple[i].setAsUnused();
							}
						}
						else
						{
							bb.genTuple[i].setAsUsed();
						}
					}
				}
				bb = bb.NextBlock;
			}
		}
		
		public void  doCopyPropagation()
		{
			ExprTuple[] copyingTuples = findCopyingTuples();
			// initialize block stuff
			BasicBlock bb = basicBlocks;
			while (bb != null)
			{
				bb.initForCopyPropagation(copyingTuples);
				bb = bb.NextBlock;
			}
			
			// Formula for "available computations" in a basic block
			//
			// in(b) = out(p1) AND out(p2) AND ...
			// out(b) = (in(b) AND (not kill(b)) ) OR gen(b)
			
			int asgSize = copyingTuples.Length;
			bool changed;
			do 
			{
				changed = false;
				bb = basicBlocks;
				while (bb != null)
				{
					BitSet asgIn = new BitSet(asgSize);
					IBasicBlock[] preds = bb.Predecessors;
					if (preds != null)
					{
						for (int j = 0; j < preds.Length; j++)
						{
							BasicBlock pred = (BasicBlock) preds[j];
							if (j == 0)
							{
								// or: we could say pred(b)[0].out() AND in() here...
								asgIn.Or(pred.asgOut);
							}
							else
							{
								asgIn.And(pred.asgOut);
							}
						}
					}
					if (!asgIn.Equals(bb.asgIn))
					{
						changed = true;
						bb.asgIn = asgIn;
						
						bb.asgOut = new BitSet(asgSize);
						bb.asgOut.Or(asgIn);
						// Or then Xor with asgKill removes killed bits before gen is added, giving
						// (in AND NOT kill) OR gen.
						bb.asgOut.Or(bb.asgKill);
						bb.asgOut.Xor(bb.asgKill);
						bb.asgOut.Or(bb.asgGen);
					}
					bb = bb.NextBlock;
				}
			}
			while (changed);
			
			bb = basicBlocks;
			while (bb != null)
			{
				bb.doLocalCopyPropagation(copyingTuples);
				bb = bb.NextBlock;
			}
		}
		
		private void  markUsedTemporaries()
		{
			ITuple tuple = this.tuples;
			while (tuple != null)
			{
				IVal[] operands = tuple.operands();
				if (operands != null)
				{
					for (int i = 0; i < operands.Length; i++)
					{
						IVal op = operands[i];
						if (op is TempVariable)
						{
							((TempVariable) op).markAsUsed();
						}
					}
				}
				
				IVar result = tuple.result();
				if (result is TempVariable)
				{
					TempVariable res = (TempVariable) result;
					// A temporary written by a tuple other than its source tuple is counted as
					// used.
					if (res.sourceTuple() != tuple)
					{
						res.markAsUsed();
					}
				}
				tuple = tuple.Next;
			}
		}
		
		private ExprTuple[] findCopyingTuples()
		{
			SafeArrayList ret = null;
			ITuple tuple = this.tuples;
			while (tuple != null)
			{
				if (tuple is AssignmentTuple && isCopyingTuple((AssignmentTuple) tuple))
				{
					if (ret == null)
						ret = new SafeArrayList();
					ret.add(tuple);
				}
				tuple = tuple.Next;
			}
			if (ret == null)
				return new ExprTuple[0];
			return (ExprTuple[]) ret.toArray(new ExprTuple[ret.size()]);
		}
		
		/// <summary>
		/// A copy is an assignment from one DEVICE or VIRTUAL variable to another.
		/// </summary>
		private static bool isCopyingTuple(AssignmentTuple ta)
		{
			if (ta.result().VariableKind == IVar_Fields.LOCAL || ta.result().VariableKind == IVar_Fields.PARAMETER)
			{
				IVal op = ta.operand(0);
				if (op.ValueKind == IVal_Fields.VARIABLE)
				{
					switch (((IVar) op).VariableKind)
					{
						
						case IVar_Fields.LOCAL: 
						case IVar_Fields.PARAMETER: 
							return true;
						
						default: 
							break;
						
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Iterates value domains to a fixpoint. To force termination it periodically widens
		/// integral domains onto a fixed set of bounds, and after repeated failures it prunes
		/// changing results and finally gives up.
		/// </summary>
		private bool doValuePropagation()
		{
			bool changed = false;
			bool ok = true;
			
			abortLoopIteration = false;
			
			int pruningFrequency = 0;
			int iterationsSincePruning = 0;
			int nPruningsDone = 0;
			if (oldOut == null)
			{
				oldOut = new AptValueDomain[valueTable.NumberOfVars];
			}
			
			BasicBlock bb = basicBlocks;
			while (bb != null)
			{
				pruningFrequency++;
				bb = bb.NextBlock;
			}
			// Pruning starts after at most 20 iterations, or after the number of blocks if that is
			// smaller. The gap then halves plus one each time: 20, 11, 6, 4, 3, 2, 2, and so on.
			int maxToleratedIterationsBetweenPrunings = 20;
			if (pruningFrequency > maxToleratedIterationsBetweenPrunings)
				pruningFrequency = maxToleratedIterationsBetweenPrunings;
			long[] values = null;
			initBasicBlocksForValuePropagation();
			
			bb = basicBlocks;
			while (bb != null)
			{
				bb.setAsReachable1();
				bb = bb.NextBlock;
			}
			
			do 
			{
				changed = false;
				long[] usedValues;
				if (iterationsSincePruning == pruningFrequency)
				{
					iterationsSincePruning = 0;
					pruningFrequency = (pruningFrequency / 2) + 1;
					nPruningsDone++;
					
					// Once the prunings since the last reset pass the number of widening values
					// plus 5, the first time switches on result pruning in computeOut; the second
					// time marks everything unreachable and reports failure.
					if ((values != null) && (nPruningsDone > (values.Length + 5)))
					{
						if (abortLoopIteration)
						{
							bb = basicBlocks;
							while (bb != null)
							{
								bb.markStatementsAsUnreachable();
								bb = bb.NextBlock;
							}
							if (ErrorLog.debug)
							{
								String mname = method.QualifiedName;
								ErrorLog.log(ErrorLog.DBG_WARNING, "Data flow for method " + mname + " is not exhaustive process.");
							}
							
							((AptObjectImpl) method).Bits = AptObjectImpl.VALUE_PROPAGATION_FAILED;
							ok = false;
							break;
						}
						else
							abortLoopIteration = true;
						nPruningsDone = 0;
					}
					if (values == null)
					{
						values = buildValuesArray();
					}
					usedValues = values;
				}
				else
				{
					usedValues = null;
				}
				bb = basicBlocks;
				while (bb != null)
				{
					combinePredecessors(bb, usedValues);
					changed |= computeOut(bb);
					bb = bb.NextBlock;
				}
				iterationsSincePruning++;
				if (basicBlocks != null)
				{
					// Reachability is cleared and then rebuilt from the entry block so that the
					// next round's specialOut edges use current values.
					bb = basicBlocks;
					while (bb != null)
					{
						bb.setAsUnreachable();
						bb = bb.NextBlock;
					}
					basicBlocks.setAsReachable();
				}
			}
			while (changed);
			
			bb = basicBlocks;
			while (bb != null)
			{
				if (bb.Reachable)
				{
					bb.setValueDomain();
				}
				bb = bb.NextBlock;
			}
			
			return ok;
		}
		
		/// <summary>
		/// Inserts a value into a sorted array of values if it's not already there.
		/// the result will be a new array - the original array will *not* be modified
		/// </summary>
		private static long[] insertValue(long[] a, long val)
		{
			// insert in the sorted order into a
			int i = 0;
			for (; i < a.Length; i++)
			{
				if (a[i] == val)
				{
					return a;
				}
				if (a[i] > val)
				{
					break;
				}
			}
			
			long[] newB = new long[a.Length + 1];
			
			int j = 0;
			for (; j < i; j++)
			{
				newB[j] = a[j];
			}
			newB[j] = val;
			while (j < a.Length)
			{
				newB[j + 1] = a[j];
				j++;
			}
			return newB;
		}
		
		private long[] buildValuesArray()
		{
			// Type bounds for 8-, 16-, 32- and 64-bit integers plus 0 and 65535, kept sorted in
			// ascending order as insertValue needs.
			long[] values = new long[]{System.Int64.MinValue, System.Int32.MinValue, short.MinValue, sbyte.MinValue, 0, sbyte.MaxValue, short.MaxValue, 65535, System.Int32.MaxValue, System.Int64.MaxValue};
			
			// the idea here is to add to the previously initialized array all
			// the other values used. this way we can make most accurate predictions
			ITuple t = tuples;
			while (t != null)
			{
				IVal[] operands = t.operands();
				if (operands != null)
				{
					for (int j = 0; j < operands.Length; j++)
					{
						if (operands[j] is AptIntegralDomain)
						{
							// Only the lower bound of each constant domain is added.
							long low = ((AptIntegralDomain) operands[j]).LowValue;
							values = insertValue(values, low);
						}
					}
				}
				t = t.Next;
			}
			return values;
		}
		
		public void  detectForeverLoops()
		{
			enumerateTuples();
			IJavaLoop[] loops = Loops;
			if (loops != null)
			{
				for (int i = 0; i != loops.Length; i++)
				{
					loops[i].check();
				}
			}
		}
		
		public DataFlowGraph(AptMethod method):base(method)
		{
			// Variables with an index below lastBuiltin are special and start with their default
			// domain in every block.
			lastBuiltin = valueTable.numberOfSpecialVars();
		}
		
		private void  initBasicBlocksForValuePropagation()
		{
			int numberOfVars = valueTable.NumberOfVars;
			Var[] vars = valueTable.Variables;
			BasicBlock bb = basicBlocks;
			while (bb != null)
			{
				bb.In = new AptValueDomain[numberOfVars];
				bb.Out = new AptValueDomain[numberOfVars];
				for (int j = 0; j < numberOfVars; j++)
				{
					int index = vars[j].VarIndex;
					// Kind 6 variables start with their default domain everywhere, and kinds 3 and
					// 7 only in the entry block; all other variables start empty.
					if (vars[j].VariableKind == 6 || ((vars[j].VariableKind == 3 || vars[j].VariableKind == 7) && bb == basicBlocks) || j < lastBuiltin)
					{
						if (vars[j].VariableKind == 3)
						{
							bb.In[index] = vars[j].defaultDomain(); // here we don't
																	// modify entrance
																	// block
						}
						else
						{
							bb.In[index] = vars[j].defaultDomain();
						}
						bb.Out[index] = vars[j].emptyDomain();
					}
					else
					{
						bb.Out[index] = bb.In[index] = vars[j].emptyDomain();
					}
				}
				bb = bb.NextBlock;
			}
		}
		
		/// <summary>
		/// figures out what our bb's In set should be from predecessors.
		/// </summary>
		private static void  combinePredecessors(BasicBlock bb, long[] values)
		{
			IBasicBlock[] preds = bb.Predecessors;
			if (preds != null)
			{
				// Every variable is recomputed, so the previous In is kept as oldIn for the
				// widening join below.
				BasicBlock pred0 = (BasicBlock) preds[0];
				AptValueDomain[] predOut = pred0.Out;
				
				// should do something here like "if first basic block then
				// initRefParams"
				// anyway that prolog block has no predecessor so what we do here
				// is basically identical to initialization (in fact it might be better
				// to integrate)
				for (int i = 0; i < predOut.Length; i++)
				{
					AptValueDomain oldIn = bb.In[i];
					bb.In[i] = pred0.specialOut(bb, i);
					for (int j = 1; j < preds.Length; j++)
					{
						BasicBlock pred = (BasicBlock) preds[j];
						bb.In[i] = bb.In[i].join(pred.specialOut(bb, i));
					}
					// values is non-null only on pruning rounds; then the join is widened against
					// the old In onto the bounds in values.
					if (values != null)
					{
						if (oldIn is IntegralDomain && bb.In[i] is IntegralDomain)
						{
							IntegralDomain oldIntIn = (IntegralDomain) oldIn;
							IntegralDomain newIn = (IntegralDomain) bb.In[i];
							bb.In[i] = oldIntIn.joinValues(newIn, values);
						}
					}
				}
			}
		}
		
		private bool computeOut(BasicBlock bb)
		{
			int numberOfVars = valueTable.NumberOfVars;
			// The old Out buffer is swapped into oldOut for the change check; the previous oldOut
			// array is reused as the new Out and overwritten from In.
			AptValueDomain[] temp = oldOut;
			oldOut = bb.Out;
			bb.Out = temp;
			Array.Copy(bb.In, 0, bb.Out, 0, numberOfVars);
			
			ITuple end = bb.LastTuple.Next;
			ITuple t = bb.FirstTuple;
			while (t != end)
			{
				try
				{
					((Tuple) t).propagateValues();
					if (abortLoopIteration && t is ExprTuple)
					{
						// now we are going to prune
						ExprTuple exprT = (ExprTuple) t;
						
						Var var = (Var) exprT.result();
						int result = var.VarIndex;
						// During the abort phase a result that changed from the last round and is
						// not empty is forced to its default domain so that it stops changing.
						if (oldOut[result] != null && bb.Out[result] != null && !(oldOut[result].equalsValue(bb.Out[result])) && !(bb.Out[result].isEmpty()))
						{
							exprT.setResultValue(bb.Out[result] = var.defaultDomain());
						}
					}
				}
				catch (System.Exception e)
				{
					// there are so many cases where this can fail.... should fix them all
					// one at a time
					logError(e, t);
					if (t is ExprTuple)
					{
						ExprTuple ex = (ExprTuple) t;
						ex.setResultValue(((Var) ex.result()).defaultDomain());
					}
				}
				t = t.Next;
			}
			
			bool changed = false;
			for (int i = 0; i < numberOfVars; i++)
			{
				AptValueDomain oldValue = oldOut[i];
				// A null entry in the old array is not counted as a change.
				if (oldValue != null && !oldValue.equalsValue(bb.Out[i]))
				{
					changed = true;
					break;
				}
			}
			
			bb.computeSpecialOut();
			
			return changed;
		}
		
		private static void  logError(System.Exception e, ITuple t)
		{
			if (ErrorLog.debug)
			{
				ErrorLog.log(ErrorLog.DBG_FAILURE, t.printBrief(), e);
			}
		}
		// Printing
		
		public System.String printWebs()
		{
			System.Text.StringBuilder buff = new System.Text.StringBuilder();
			buff.Append("Webs :\n");
			if (webs != null)
			{
				for (int i = 0; i < webs.Length; i++)
				{
					buff.Append("Var :" + i + "\n");
					for (int j = 0; j < webs[i].Length; j++)
					{
						buff.Append(webs[i][j].printBrief());
					}
				}
			}
			return buff.ToString();
		}
		
		public override System.String printBrief()
		{
			System.Text.StringBuilder buff = new System.Text.StringBuilder();
			buff.Append(valueTable.printBrief());
			buff.Append(base.printBrief());
			return buff.ToString();
		}
	}
}
