/*
 * Covers one run of tuples, from firstTuple through lastTuple, in a tuple list linked by Next.
 * Blocks are chained through next, and each block's id is one more than the block it was created
 * after. Edges are built in three rounds that must each finish on every block before the next
 * round starts: addSuccessors fills successor arrays and counts incoming edges,
 * createPredeccessors sizes the predecessor arrays, and addToPredeccessors fills them. In and Out
 * hold one value domain per variable index of the value table. The later sections keep per-block
 * bit sets and tuple sets for copy propagation, uninitialized-use detection, dead-assignment
 * detection and reaching definitions, and cleanup releases them.
 */
namespace com.elrevia.sapient.internals.dataflow.flowgraph{
	using System;
	using System.Text;
	using Elrevia.Together.InternalAPI.Util;
	using com.elrevia.sapient;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.apt;
	using com.elrevia.sapient.internals.dataflow.tuples;
	using Tuple = com.elrevia.sapient.internals.dataflow.tuples.Tuple;
	using com.elrevia.sapient.internals.dataflow.values;
	using com.elrevia.sapient.util;

	public class BasicBlock : IBasicBlock{
		private bool reachable;
		private bool marked;
		private BasicBlock next;
		/// <summary>
		/// Scratch record used while edges are built: blockMark names the block that has just
		/// counted this one as a successor, and predCount first counts incoming edges and is then
		/// reused as the write cursor into predecessors.
		/// </summary>
		internal class Info{
			internal BasicBlock blockMark;
			internal int predCount;
		}

		private Tuple firstTuple;
		private Tuple lastTuple;
		private IBasicBlock[] successors;
		private IBasicBlock[] predecessors;
		private ControlFlowGraph cfg;
		private int blockId;
		
		public IBasicBlock[] Successors
		{ 
			get{ return successors; }
		}
		public IBasicBlock[] Predecessors
		{ 
			get{ return predecessors; }
		}

		private AptValueDomain[] myIn;
		private AptValueDomain[] myOut;

		public ITuple FirstTuple
		{ 
			get{ return firstTuple; }
		}
		public ITuple LastTuple
		{ 
			get{ return lastTuple; }
		}

		public IBasicBlock Next
		{ 
			get{ return next; }
		}

		internal BasicBlock NextBlock
		{ 
			get{ return next; }
		}

		public IControlFlowGraph CFG
		{ 
			get{ return cfg; }
		}

		internal int BlockId
		{ 
			get{ return blockId; }
		}

		public bool Reachable
		{ 
			get{ return reachable; }
		}

		/// <summary>
		/// Returns the object of the first tuple in the block that is neither a label nor a goto;
		/// prevTuple trails one step behind so the loop ends right after lastTuple is visited. A
		/// block holding only labels and gotos defers to its first successor, unless that successor
		/// is reachable or is this block, in which case null is returned, since a self-loop would
		/// otherwise recurse without end.
		/// </summary>
		public AptObject FirstAST
		{ 
			get{ 
				ITuple prevTuple = null;
				for (ITuple currTuple = firstTuple;
					 prevTuple != lastTuple;
					 currTuple = currTuple.Next){
					if ((!(currTuple is LabelTuple)) && (!(currTuple is GotoTuple)))
						return currTuple.AptObject;
					prevTuple = currTuple;
				}
				if (successors != null){
					if (successors[0].Reachable)
						return null;
					if (successors[0]!=this)
						return successors[0].FirstAST;
				}
				return null;
			}
		}
		public int Id {
			get { return id;}
		}

		/// <summary>
		/// A given prevBlock makes the new block sit right after it with the next id, so blocks
		/// created in order get ids 0, 1, 2 and so on. The block starts with a single tuple, which
		/// must not be null, and as unreachable.
		/// </summary>
		internal BasicBlock(Tuple firstTupleValue, BasicBlock prevBlock, ControlFlowGraph cfgVal){
			if (prevBlock != null){
				insertAfter(prevBlock);
				blockId = prevBlock.BlockId + 1;
			}
			else{
				next =  null;
				blockId = 0;
			}
			firstTuple = firstTupleValue;
			lastTuple = firstTuple;
			firstTuple.BasicBlock = this;
			constraints = new ConstraintTable();
			reachable = false;
			cfg = cfgVal;

			defIn = new TupleSet();
			defOut = new TupleSet();
			defGen = new TupleSet();
			d = new Info();
		}

		/// <summary>
		/// Grows the block by the tuple that follows lastTuple in the list; that tuple must exist,
		/// or setting its BasicBlock throws.
		/// </summary>
		public void appendTuple(){
			lastTuple = (Tuple)lastTuple.Next;
			lastTuple.BasicBlock = this;
		}

		/// <summary>
		/// After this call getCurrentValue, specialOut and the analysis methods meet null state and
		/// throw.
		/// </summary>
		internal void cleanup(){
			myIn = myOut = null;
			constraints = null;
			varIn = varOut = varGen = usedHere = null;
			genTuple = null;
			asgIn = asgOut = asgGen = asgKill = null;
			vdefIn = vdefGen = vdefUse = null;
			defIn = defOut = defGen = null;
			d = null;
		}

		/// <summary>
		/// Both loops visit the targets in the same order. The counting loop marks each distinct
		/// target block with this block, so a block is counted once however many targets land in
		/// it. The filling loop clears the mark on the first hit, so later hits are skipped and the
		/// count matches. Example: targets in blocks B, B, C and a fall-through t in C give succNum
		/// 2 and successors [B, C]. With no countable target, successors stays null.
		/// </summary>
		internal void addSuccessors(ITuple[] targets, ITuple t){
			int succNum = 0;
			if (targets != null)
				for (int i = 0; i < targets.Length; i++)
					succNum += countAsSuccessor(targets[i]);
			if (t != null)
				succNum += countAsSuccessor(t);
			if (succNum == 0)
				return;
			successors = new IBasicBlock[succNum];
			int s = 0;
			if (targets != null)
				for (int i = 0; i < targets.Length; i++)
					s = addSuccessor(targets[i], s);
			if (t != null)
				addSuccessor(t, s);
		}

		/// <summary>
		/// Returns 1 only the first time a target block is seen from this block; a null tuple, or a
		/// tuple with no block, counts 0.
		/// </summary>
		private int countAsSuccessor(ITuple t){
			if (t == null)
				return 0;
			BasicBlock targetBlock = (BasicBlock)t.basicBlock();
			if (targetBlock != null && targetBlock.d.blockMark != this){
				targetBlock.d.blockMark = this;
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Also raises the target's predCount, which createPredeccessors later uses to size that
		/// block's array; returns the next free slot.
		/// </summary>
		private int addSuccessor(ITuple t, int idx){
			if (t != null){
				BasicBlock targetBlock = (BasicBlock)t.basicBlock();
				if (targetBlock != null && targetBlock.d.blockMark == this){
					targetBlock.d.blockMark = null;
					targetBlock.d.predCount++;
					successors[idx] = targetBlock;
					return idx+1;
				}
			}
			return idx;
		}

		/// <summary>
		/// Allocates exactly predCount slots, then resets the counter to zero so that
		/// addToPredeccessors can use it as a write cursor. A block with no incoming edge keeps a
		/// null predecessors array.
		/// </summary>
		internal void createPredeccessors(){
			if (d.predCount == 0)
				return;
			predecessors = new IBasicBlock[d.predCount];
			d.predCount = 0;
		}

		/// <summary>
		/// The counts gathered in addSuccessor guarantee that every successor's array has room for
		/// this write.
		/// </summary>
		internal void addToPredeccessors(){
			if (successors == null)
				return;
			for (int i = 0; i < successors.Length; i++){
				BasicBlock successor = (BasicBlock)successors[i];
				successor.predecessors[successor.d.predCount ++] = this;
			}
		}

		/// <summary>
		/// Splices this block into the chain between prevBlock and the block that followed it.
		/// </summary>
		public void insertAfter(IBasicBlock prevBlock){
			BasicBlock previous = (BasicBlock)prevBlock;
			next = previous.NextBlock;
			previous.next = this;
		}
		
		/// <summary>
		/// The header shows next as -1 for the last block; tuples are printed from first through
		/// last, and the loop also stops at a null Next.
		/// </summary>
		public string printBrief(){
			StringBuilder s = new StringBuilder();
			s.Append("Block #" + blockId +
						" next =" + (next == null ? -1 : next.BlockId) +
						" is reachable = " + Reachable +
						"\n");
			ITuple lastNotToBePrinted = lastTuple.Next;
			for (ITuple it = firstTuple; it != null && it != lastNotToBePrinted; it = it.Next)
				s.Append(" Tuple: "+it.GetType().Name + ": "+it.AptObject.Text+" ");
			return s.ToString();
		}

		public AptValueDomain getCurrentValue(IVar var){
			return myOut[((Var)var).VarIndex];
		}

		/// <summary>
		/// A temporary is stored in the slot of the real variable that its source tuple resolves it
		/// to. Variables of kind 6 are not stored.
		/// </summary>
		public void setCurrentValue(IVar var, AptValueDomain val){
			Var thVar = (Var)var;
			if (thVar.VariableKind == 6)
				return;
			if (thVar.VariableKind == IVar_Fields.TEMPORARY){
				ITuple srcTuple = ((TempVariable)thVar).sourceTuple();
				thVar = (Var)srcTuple.getRealVariable(thVar);
			}
			int varIdx = thVar.VarIndex;
			myOut[varIdx] = val;
		}

		/// <summary>
		/// For each non-const member variable in the value table: a non-constant object domain is
		/// rebuilt with 10 ORed into its mask, keeping its compile-time type and, for arrays, the
		/// length domain, or for nullables, the inner domain. Any other value falls back to the
		/// variable's default domain.
		/// </summary>
		public void updateValuesForCall(){
			Var[] vt = ((ValueTable)cfg.ValueTable).Variables;
			for (int j = 0; j < vt.Length; j++){
				if (vt[j].VariableKind == IVar_Fields.MEMBER){
					MemberVariable v = (MemberVariable) vt[j];
					if (v.var.Const)
						continue;
					AptValueDomain d = myOut[v.VarIndex];
					if (d is ObjectDomain && !d.Constant){
						ObjectDomain od = (ObjectDomain) d;
						int mask = od.getMask();
						mask = mask | 10;
						if (d is ArrayObjectDomain)
							d = ObjectDomain.build(mask, od.CompileTimeType, od.frontEndType(), od.arrayLengthDomain());
						else if (d is NullableDomain)
							d = ObjectDomain.build(mask, od.CompileTimeType, ((NullableDomain)od).ValDomain);
						else
							d = ObjectDomain.build(mask, od.CompileTimeType, od.frontEndType());
					}
					else
						d = v.defaultDomain();
					myOut[v.VarIndex] = d;
				}
			}
		}

		/// <summary>
		/// Gives the value of a variable on the edge to one successor: an empty domain if that edge
		/// cannot be taken, else a constraint that computeSpecialOut recorded for that successor,
		/// else the plain Out value.
		/// </summary>
		internal AptValueDomain specialOut(IBasicBlock block, int variableIndex){
			if (!successorIsReachable(block))
				return cfg.valueTable.Variables[variableIndex].emptyDomain();
			AptValueDomain d = constraints.find(block, variableIndex);
			if (d != null)
				return d;
			return myOut[variableIndex];
		}

		/// <summary>
		/// Only a block ending in an IfTuple can rule an edge out. Without operand values every
		/// edge counts; a constant true condition keeps only the first target's block and a
		/// constant false one only the second; an empty condition domain rules out both edges.
		/// </summary>
		private bool successorIsReachable(IBasicBlock block){
			if (lastTuple is IfTuple){
				IfTuple t = (IfTuple) lastTuple;
				if (t.operandValues() == null)
					return true;
				if (t.operandValue(0) is BooleanConstant){
					BooleanConstant v = (BooleanConstant) t.operandValue(0);
					if (v.Value)
					//if build() had been called on a table, t->targets()[0] would change
						return t.targets()[0].basicBlock() == block;
					return t.targets()[1].basicBlock() == block;
				}
				if (t.operandValue(0).isEmpty())
					return false;
			}
			return true;
		}

		/// <summary>
		/// Clearing first stops constraints left from an earlier pass from surviving into this one.
		/// </summary>
		internal void computeSpecialOut(){
			constraints.clear();
			lastTuple.computeConstraints(constraints);
		}

		/// <summary>
		/// The reachable guard stops repeat visits, so propagation through cycles ends. marked is
		/// never reset, so statements are marked at most once per block, even if setAsUnreachable
		/// later clears reachable.
		/// </summary>
		public void setAsReachable(){
			if (!reachable) {
				reachable = true;
				if (!marked){
					marked = true;
					markStatementsAsReachable();
				}
				lastTuple.markReachableBlocks();
			}
		}

		/// <summary>
		/// Sets only the flag, with no statement marking and no propagation.
		/// </summary>
		public void setAsReachable1(){
			reachable = true;
		}

		/// <summary>
		/// For each tuple, sets Bits to 1 on its source object and on every ancestor, stopping
		/// before the method object or the root.
		/// </summary>
		private void markStatementsAsReachable(){
			Tuple t = firstTuple;
			while(true){
				AptObjectImpl a = (AptObjectImpl) t.AptObject;
				if (a != null){
					AptMethod eccsMethod = cfg.method;
					while (true){
						a.Bits = 1;
						AptObjectImpl p = (AptObjectImpl) a.getParent();
						if (p == null || p == eccsMethod)
							break;
						a = p;
					}
				}
				if (t == lastTuple)
					break;
				t = (Tuple) t.Next;
			}
		}

		/// <summary>
		/// Undoes markStatementsAsReachable by clearing bit 1 along the same ancestor chains.
		/// </summary>
		internal void markStatementsAsUnreachable(){
			Tuple t = firstTuple;
			while (true){
				AptObjectImpl a = (AptObjectImpl) t.AptObject;
				if (a != null){
					AptMethod eccsMethod = cfg.method;
					while (true){
						a.clearBits(1);
						AptObjectImpl p = (AptObjectImpl) a.getParent();
						if (p == null || p == eccsMethod)
							break;
						a = p;
					}
				}
				if (t == lastTuple)
					break;
				t = (Tuple) t.Next;
			}
		}

		internal void setAsUnreachable(){
			reachable = false;
		}

		/// <summary>
		/// Null results are skipped, so a domain set earlier on the expression stays.
		/// </summary>
		internal void setValueDomain(){
			Tuple t = firstTuple;
			while (true){
				AptObjectImpl a = (AptObjectImpl) t.AptObject;
				if (a is AptExpressionImpl){
					AptExpressionImpl an = (AptExpressionImpl) a;
					AptValueDomain d = t.resultValue();
					if (d != null)
						an.ValueDomain = d;
				}
				if (t == lastTuple)
					break;
				t = (Tuple) t.Next;
			}
		}

		/* Copy propagation section */
		internal BitSet asgIn, asgOut, asgGen, asgKill;

		/// <summary>
		/// For each copy i, asgGen marks copies made in this block that are still valid at its end,
		/// and asgKill marks copies whose target or source is written here. Only results of
		/// variable kinds 2 and 3 are considered. Example: copy c0 (a = b) followed by a write to b
		/// sets gen for c0, then clears gen and sets kill. Out starts equal to Gen, and In starts
		/// empty.
		/// </summary>
		internal void initForCopyPropagation(ExprTuple[] copyingTuples){
			int n = copyingTuples.Length;
			asgIn = new BitSet(n); asgOut = new BitSet(n); asgGen = new BitSet(n); asgKill = new BitSet(n);
			ITuple prevTuple = null;
			ITuple currTuple = firstTuple;
			while (prevTuple != lastTuple){
				if (currTuple is ExprTuple){
					IVar var = currTuple.result();
					if (var.VariableKind == 2 || var.VariableKind == 3){
						for (int i = 0; i < n; i++){
							ExprTuple t = copyingTuples[i];
							if (t == currTuple){
								asgGen.Set(i);
							}
							else if (t.result() == var || t.operand(0) == var){
								asgGen.Clear(i);
								asgKill.Set(i);
							}
						}
					}
				}
				prevTuple = currTuple;
				currTuple = currTuple.Next;
			}
			asgOut.Or(asgGen);
		}

		/// <summary>
		/// Replays the same walk with fresh gen and kill sets, except that a copy made here also
		/// clears its kill bit, so the bits describe the state at the current tuple. Each variable
		/// operand is then widened through addCopyClosure, which needs asgIn to be allocated.
		/// </summary>
		internal void doLocalCopyPropagation(ExprTuple[] copyingTuples) {
			int n = copyingTuples.Length;
			ITuple prevTuple = null;
			ITuple currTuple = firstTuple;
			asgGen = new BitSet(n); 
			asgKill = new BitSet(n);
			while (prevTuple != lastTuple){
				if (currTuple is ExprTuple){
					IVar var = currTuple.result();
					if (var.VariableKind == 2 || var.VariableKind == 3){
						for (int i = 0; i < n; i++){
							ExprTuple t = copyingTuples[i];
							if (t == currTuple){
								asgGen.Set(i);
								asgKill.Clear(i);
							}
							else if (t.result() == var || t.operand(0) == var){
								asgGen.Clear(i);
								asgKill.Set(i);
							}
						}
					}
				}
				IVal[] vals = currTuple.operands();
				if (vals != null){
					for (int i = 0; i < vals.Length; i++){
						if (vals[i] is IVar)
							addCopyClosure(i, (IVar)vals[i], (Tuple)currTuple, copyingTuples);
					}
				}
				prevTuple = currTuple;
				currTuple = currTuple.Next;
			}
		}

		/// <summary>
		/// Follows chains of copies: when v is the target of a copy that is generated here or flows
		/// in, and is not killed, the copy's source is added as a symbolic value of the operand.
		/// The search goes on from that source only when the add returns true. Example: with a = b
		/// and b = c both live, operand a gains b and then c.
		/// </summary>
		private void addCopyClosure(int opNo, IVar v, Tuple currTuple, ExprTuple[] copyingTuples){
			for (int i = 0; i < copyingTuples.Length; i++){
				if (copyingTuples[i].result() == v &&
                      (asgGen.Get(i) || asgIn.Get(i)) &&
                      !asgKill.Get(i)){
					v = (IVar)copyingTuples[i].operand(0);
					if (currTuple.addOperandSymbolicValue(v, opNo))
						addCopyClosure(opNo, v, currTuple, copyingTuples);
				}
			}
		}

		/* Maybe uninitialized detection section */
		internal BitSet vdefIn, vdefGen, vdefUse;

		/// <summary>
		/// vdefUse marks variables read in the block before any write to them here, and vdefGen
		/// marks written ones. Operands are checked before the result, so x = x + 1 counts as a
		/// use. Every ExprTuple result must be a Var.
		/// </summary>
		internal void initForUninitializedDetection(){
			Var[] vt = ((ValueTable)cfg.ValueTable).Variables;
			int n = vt.Length;
			vdefGen = new BitSet(n); vdefUse = new BitSet(n);
			ITuple prevTuple = null;
			ITuple currTuple = firstTuple;
			while (prevTuple != lastTuple){
				IVal[] vals = currTuple.operands();
				if (vals != null)
					for (int i = 0; i < vals.Length; i++){
						if (vals[i] is Var){
							Var v = (Var) vals[i];
							int vIdx = v.VarIndex;
							if (!vdefGen.Get(vIdx))
								vdefUse.Set(vIdx);
						}
					}
				if (currTuple is ExprTuple){
					Var v = (Var) currTuple.result();
					int vIdx = v.VarIndex;
					vdefGen.Set(vIdx);
				}
				prevTuple = currTuple;
				currTuple = currTuple.Next;
			}
			vdefIn = (BitSet) vdefUse.Clone();}

		/* Dead assignment detection section */
		internal BitSet varIn, varOut, varGen, usedHere;
		internal Tuple[] genTuple;

		/// <summary>
		/// For kinds 2 and 3: varIn marks a read before any write here, varGen a write here,
		/// genTuple the latest writing tuple and usedHere a read since that write. A rewrite tags
		/// the previous write unused if nothing read it in between, else used. Example: x = 1; x =
		/// 2; y = x tags the first write unused and leaves the second untagged.
		/// </summary>
		internal void doLocalDeadAssignmentDetection() {
			Var[] vt = ((ValueTable)cfg.ValueTable).Variables;
			int n = vt.Length;
			genTuple = new Tuple[n];
			varIn = new BitSet(n);
			varGen = new BitSet(n);
			usedHere = new BitSet(n);
			ITuple prevTuple = null;
			ITuple currTuple = firstTuple;
			while(prevTuple != lastTuple){
				IVal[] vals = currTuple.operands();
				if (vals != null)
					for (int i = 0; i < vals.Length; i++){
						if (vals[i] is Var){
							Var v = (Var) vals[i];
							int vk = v.VariableKind;
							if (vk == 2 || vk == 3){
								int vIdx = v.VarIndex;
								if (varGen.Get(vIdx))
									usedHere.Set(vIdx);
								else
									varIn.Set(vIdx);
							}
						}
					}
				if (currTuple is ExprTuple){
					Var v = (Var) currTuple.result();
					int vk = v.VariableKind;
					if (vk == 2 || vk == 3){
						int vIdx = v.VarIndex;
						if (varGen.Get(vIdx)){
							if (!usedHere.Get(vIdx))
								genTuple[vIdx].setAsUnused();
							else
								genTuple[vIdx].setAsUsed();
							usedHere.Clear(vIdx);
						}
						else{
							varGen.Set(vIdx);
							// A first write that is an assignment within a const declaration is
							// tagged used at once.
							if (currTuple is AssignmentTuple){
								AptObject aptDecl = currTuple.AptObject.getParent();
								if (aptDecl is AptDeclaration){
									AptDeclaration aptDeclaration = (AptDeclaration) aptDecl;
									if (aptDeclaration.Const){
										genTuple[vIdx] = (Tuple) currTuple;
										genTuple[vIdx].setAsUsed();
									}
								}
							}
						}
						genTuple[vIdx] = (Tuple) currTuple;
					}
				}
				prevTuple = currTuple;
				currTuple = currTuple.Next;
			}
		}

		/* ConstantProp section */

		internal TupleSet defIn, defOut, defGen;

		/// <summary>
		/// Keeps, as this block's only generated definition of var, the last tuple that writes var
		/// with code 31 and is marked used. All three sets are cleared first.
		/// </summary>
		internal void initForReachingDefinitionsAnalysis(IVar var){
			ITuple prevTuple = null;
			ITuple currTuple = firstTuple;
			ITuple aGenTuple = null;
			while (prevTuple != lastTuple){
				if (currTuple is ExprTuple){
					if (var == currTuple.result()
						&& currTuple.Code == 31
						&& currTuple.Used
						){
						aGenTuple = (ExprTuple) currTuple;
					}
				}
				prevTuple = currTuple;
				currTuple = currTuple.Next;
			}
			defIn.clear();
			defOut.clear();
			defGen.clear();
			if (aGenTuple != null)
				defGen.insert((Tuple)aGenTuple);
		}

		/// <summary>
		/// Climbs parents to the nearest statement; returns null if there is none.
		/// </summary>
		private static AptObject getStatement(ITuple t){
			AptObject a = t.AptObject;
			while (a != null && !(a is AptStatement))
				a = a.getParent();
			return a;
		}

		/// <summary>
		/// The first read of var in the block merges all incoming definitions into webs. A
		/// qualifying definition in the same statement as the previous read or definition is merged
		/// with the incoming definitions when no earlier definition exists here, and otherwise with
		/// that earlier one; any other definition starts a new statement. Example: a single tuple
		/// for x = x + 1 merges defIn, then merges defIn with that tuple.
		/// </summary>
		internal void gatherWebsInformation(TupleWebs webs, IVar var){
			ITuple prevTuple = null;
			ITuple currTuple = firstTuple;
			ITuple prevDefTuple = null;
			bool preDefUpdated = false;
			AptObject prevAST = null;
			while (prevTuple != lastTuple){
				IVal[] symbols = currTuple.operands();
				if (symbols != null)
					for (int i = 0; i < symbols.Length; i++)
						if (var == symbols[i]){
							prevAST = getStatement(currTuple);
							if (!preDefUpdated){
								preDefUpdated = true;
								webs.merge(defIn);
							}
							break;
						}
				if (currTuple is ExprTuple)
					if (var == currTuple.result()
						&& currTuple.Code == 31
						&& currTuple.Used
						){
						if (prevAST != null && prevAST == getStatement(currTuple)){
							if (prevDefTuple == null){
								webs.merge(defIn, (ExprTuple) currTuple);
							}
							else
								webs.merge((ExprTuple) prevDefTuple, (ExprTuple) currTuple);
						}
						else{
							prevAST = getStatement(currTuple);
							prevDefTuple = currTuple;
						}
					}
				prevTuple = currTuple;
				currTuple = currTuple.Next;
			}
		}
		/// <summary>
		/// Indexed by variable index; getCurrentValue and setCurrentValue read and write this
		/// array.
		/// </summary>
		internal AptValueDomain[] Out{
			set{myOut = value;}
			get{return myOut;}
		}
		internal AptValueDomain[] In{
			set{myIn = value;}
			get{return myIn;}
		}
		internal Hashset methGen, methOut;
		private ConstraintTable constraints;
		internal int id;
		private BasicBlock.Info d;
	}
}
