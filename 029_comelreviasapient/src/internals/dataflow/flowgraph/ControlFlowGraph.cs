using System;
using com.elrevia.sapient.dataflow.flowgraph ;
using com.elrevia.sapient.internals.dataflow.tuples;
using Tuple = com.elrevia.sapient.internals.dataflow.tuples.Tuple;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.dataflow.flowgraph {

	/**
	 * A class representing a Control Flow Graph
	 */
	public class ControlFlowGraph: IControlFlowGraph{
		//Ref by -  ExceptionHandlingArea
		public MethodExceptionHandlingArea exceptions;

		//	Cached copies of the loop information stored in the dataFlowProperties.Loops array
		IJavaLoop[] myLoopsArray;

		//	PARTS of the CFG
		//	Basic Block list, tuples, Value Table
		protected internal BasicBlock basicBlocks;
		protected internal ITuple tuples;
		protected internal ValueTable valueTable;
		protected internal AptMethod method;

		public IBasicBlock BasicBlockList{
			get{
				return (IBasicBlock) basicBlocks;
			}
		}
		
		public ITuple TupleList{
			get{
				return (ITuple)tuples;
			}
		}

		public IValueTable ValueTable{
			get{
				return valueTable;
			}
		}

		public IJavaLoop[] Loops{
			get{
				return myLoopsArray;
			}
		}

		public AptMethod Method{
			get{
				return method;
			}
		}

		public IJavaLoop[] LoopsArray{
			set{
				myLoopsArray = value;
			}
		}

		internal ControlFlowGraph(AptMethod method) {
			AptStatement body = method.getBody();
			this.method = method;
			
			valueTable = new ValueTable(method);
			exceptions = new MethodExceptionHandlingArea(method);
		
			//translates the method body into tuples + computes valueTable in the process
			this.tuples = APT_Stmt_Translator.translateMethodBody(body, valueTable, this);

			//removes all the tuples that represent unneeded code
			removeUnusedTuples();
			
			//modifiers the list of ranges in a the MethodExceptionHandlingArea
			exceptions.refineArea();

			//divide the code into basic blocks
			buildBasicBlocks();

			//produces predecessors and successors in all basic blocks
			buildLinks();

			//after we build  the basic blocks, enumerate them in sequential order
			int idCount = 0;
		
			// Block ids follow list order, so the entry block is 0; rebuilding blocks without
			// rerunning this loop leaves stale ids.
			for(BasicBlock bb = basicBlocks; bb != null; bb = bb.NextBlock) {
				bb.id = idCount;
				idCount++;
			} 
		}

		// 	Get rid of all the void gotos
		private bool removeVoidGotos() {
			bool changed = false;

			for (ITuple tp = tuples; tp != null; tp = tp.Next) {
				// A code-44 tuple with no AptObject whose target resolves to the very next tuple
				// jumps nowhere and can go; one with an AptObject is kept.
				if (tp.Code == 44) {
					ITuple next = tp.Next;

					if (tp.AptObject == null) {
						if (((LabelTuple) tp.getTarget(0)).getRedirection() == next) {
							tp.removeFromList();
							// Resuming from the removed tuple's successor; the loop header then
							// advances once more, so that successor is not itself checked in this
							// pass.
							tp = next;
							changed = true;
						}
					}
				}
			}
			return changed;
		}

		/// <summary>
		/// Every label in a consecutive run is redirected to the run's first label, so a jump to
		/// any of them ends up on one leader.
		/// </summary>
		private void markLeaders() {
			LabelTuple leader = null;

			for (ITuple tp = tuples; tp != null; tp = tp.Next) {
				if (tp is LabelTuple) {
					LabelTuple label;

					label = (LabelTuple) tp;
					if (leader == null) {
						//first label
						leader = label;
					}
					label.setRedirection(leader);
				} else {
					leader = null;
				}
			}
		}

		private void markUsedLabels() {
			for (ITuple tp = tuples; tp != null; tp = tp.Next) {
				ITuple[] targets = tp.targets();
				

				if (targets != null) {
					for (int i = 0; i < targets.Length; i++) {
						ITuple target = ((LabelTuple) targets[i]).getRedirection();
						
						if (target != null) {
							((Tuple)target).setAsUsed();
							// Targets are rewritten in place to the leader, so later passes see
							// only leader labels.
							targets[i] = target;
						} 
					}
				}
			}
		}

		/// <summary>
		/// Strips labels from the front of tp until a non-label or a label that leads its own run;
		/// returns the new head, or null if the list ends.
		/// </summary>
		static private ITuple removeUnusedLabels(ITuple tp) {
			ITuple next;

			for (tp = tp; tp != null; tp = next) {
				if (!(tp is LabelTuple)) {
					break;
				}
				LabelTuple lt = (LabelTuple) tp;
				if (lt.getRedirection() == lt) {
					break;
				}

				next = tp.Next;
				tp.removeFromList();
			}
			return tp;
		}

		/// <summary>
		/// Label redirections must settle before markUsedLabels rewrites jump targets; a goto
		/// removed after that would leave targets pointing at a label that no longer leads its run.
		/// </summary>
		private void removeUnusedTuples() {
			// Each removed goto can make two label runs adjacent, which changes their leaders, so
			// leaders are recomputed until a pass removes nothing.
			do {
				markLeaders();

				// remove void goto calls until there are no more to remove
			} while (removeVoidGotos());
			
			markUsedLabels();

			if (Loops != null) {
				for (int i=0; i<Loops.Length; i++) {
					((JavaLoop) Loops[i]).refine();
				}
			}

			// remove unused tuples, but keep void goto calls
			// so that the basic block creation algorithm makes new blocks for them
			tuples = removeUnusedLabels(tuples);
			ITuple next;
			for (ITuple tp = tuples; tp != null; tp = next) {
				bool done;
				
				while (true) {
					// The inner loop repeats only when the tuple after tp was a code-44 goto and
					// got removed, since a new one may now follow.
					next = removeUnusedLabels(tp.Next);

					// A code-44 goto directly after a code-43, 44 or 45 tuple is removed; when
					// next is null nothing is removed.
					if ((tp.Code == 44 || tp.Code == 43 || tp.Code == 45) && ! (next == null || next.Code != 44)) {
						next.removeFromList();		// remove void goto call
						done = false;
					} else {
						done = true;
					}

					if (done) {
						break;
					}
				}
			}
		}
			
		private void buildBasicBlocks() {
			ITuple tp;
			BasicBlock curBlock = null;

			for (tp = tuples; tp != null; ) {
				curBlock = new BasicBlock((Tuple) tp, curBlock, this);
				if (basicBlocks == null) {
					basicBlocks = curBlock;
				}
				// A block ends before any jump target or after any control-transferring tuple, so
				// every label that is kept starts a new block.
				for (tp = tp.Next; tp != null && !tp.isTarget(); ) {
					ITuple currentTuple = tp;
					curBlock.appendTuple();
					tp = tp.Next;

					if (currentTuple.transfersControl()) {
						// the following tuple is a leader, so start a new block on a freshly new object
						break;
					}
				}
			}
		}

		//	For each basic block we have to add the link with its predecessors and successors
		//	the basic blocks are now refined to contain only one label at the top
		//	constructs the predecessors of all basic blocks
		private void buildLinks() {

			for (BasicBlock bb = basicBlocks; bb != null; bb = bb.NextBlock) {
				ITuple lt = bb.LastTuple;
				ITuple[] targets = lt.targets();
				ITuple next = null;

				//	If the last insn of the block transfers control, it will never "fall-through" the block, so it has no next
				if (((!lt.transfersControl()) || lt is PGotoTuple || lt is AssumeTuple || lt is RequireTuple)){
					next = lt.Next;
				}

				bb.addSuccessors(targets, next);
			}

			// All successors must exist before predecessors are created, and those lists must
			// exist before any block is added to them, hence three passes.
			for (BasicBlock bb = basicBlocks; bb != null; bb = bb.NextBlock) {
				bb.createPredeccessors();
			}

			for (BasicBlock bb = basicBlocks; bb != null; bb = bb.NextBlock) {
				bb.addToPredeccessors();
			}
		}

		public virtual System.String printBrief() {
			// Ids are reassigned on each print, so listings match the tuple list as it is now.
			enumerateTuples();
			System.Text.StringBuilder printed = new System.Text.StringBuilder();

			printed.Append(printTuples());
			printed.Append(printBasicBlocks());
			if (Loops != null) {
				for (int i=0; i<Loops.Length; i++) {
					printed.Append(Loops[i].printBrief());
				}
			}
			return printed.ToString();
		}

		public int enumerateTuples(){
			int enumerated = 0;
			for (ITuple tp = tuples; tp != null; tp = tp.Next) {
				((Tuple)tp).setTupleId(enumerated);
				++enumerated;
			}
			return enumerated;
		}

		protected internal System.String printTuples() {
			System.Text.StringBuilder printed = new System.Text.StringBuilder();
			
			for (ITuple tp = tuples; tp != null; tp = tp.Next) {
				printed.Append(tp.printBrief());
			}
			return printed.ToString();
		}

		protected internal System.String printBasicBlocks() {
			System.Text.StringBuilder printed = new System.Text.StringBuilder();

			for (BasicBlock bb = basicBlocks; bb != null; bb = bb.NextBlock) {
				printed.Append(bb.printBrief());
			}
			return printed.ToString();
		}
	}
}
