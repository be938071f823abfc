/*
 * Runs a finite-state automaton over one method's dataflow graph, tracking automaton states
 * separately for each variable the automaton applies to. processMethod builds a MethodContext and
 * seeds the first block with each variable's start state. It then repeats walks over every block
 * and every tracked assignment until no state set changes, logging each state transition by
 * variable and tuple in a ChangeSet. If the automaton asks for a post step, the logged transitions
 * are replayed block by block, and finally the automaton receives the states collected for the
 * result variable. While processMethod runs, currentContext holds that context, so noteResult
 * calls made during the run reach its assignment bookkeeping.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.fsa;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.tuples;

/// <summary> This class execute a FSA automaton on a given flow graph
/// 
/// </summary>
namespace com.elrevia.sapient.internals.dataflow.fsa
{
    public class FSAAnalyzerImpl : FSAAnalyzer
    {
        /// <summary>
        /// Compared with ValueKind and VariableKind in analyseBasicBlock to tell when a branch
        /// condition is held in a temp variable.
        /// </summary>
        private const int VarValueKind = 1;
        private const int VarKindTemp = 1;

        /// <summary>
        /// Per-method analysis state. entryStates[block][var] holds the states entering each block.
        /// Variable numbers here index the filtered vars array, not the ValueTable.
        /// </summary>
        internal class MethodContext
        {
            /// <summary>
            /// Append-only log of state transitions, keyed by variable and tuple identity.
            /// analyseBasicBlock uses it to avoid re-walking paths it has already taken, and
            /// postAnalyzeBasicBlock replays it.
            /// </summary>
            internal class ChangeSet
            {
                private const int INIT_SIZE = 50;

                internal class ChangeItem
                {
                    private ChangeSet enclosingInstance;
                    internal Var v;
                    internal ITuple t;
                    internal FSAState from;
                    internal FSAState to;

                    internal ChangeItem(ChangeSet enclosingInstance, Var v, ITuple t, FSAState from, FSAState to)
                    {
                        this.enclosingInstance = enclosingInstance;
                        this.v = v;
                        this.t = t;
                        this.from = from;
                        this.to = to;
                    }
                }

                private FSAAnalyzerImpl.MethodContext enclosingInstance;
                private ChangeItem[] items;
                private int used;

                internal ChangeSet(FSAAnalyzerImpl.MethodContext enclosingInstance)
                {
                    this.enclosingInstance = enclosingInstance;
                    items = new ChangeItem[INIT_SIZE];
                    used = 0;
                }

                /// <summary>
                /// Replays every transition logged for this variable at this tuple, in recording
                /// order, onto states. It returns the same set object it was given.
                /// </summary>
                internal StateSet apply(Var v, ITuple t, StateSet states)
                {
                    for (int i = 0; i < used; i++)
                    {
                        ChangeItem ci = items[i];
                        if (v == ci.v && t == ci.t)
                            states.playChange(ci.from, ci.to);
                    }
                    return states;
                }

                /// <summary>
                /// Returns true once a transition from this exact state has been logged for this
                /// variable and tuple. States are compared with Equals, variables and tuples by
                /// reference. A step that left the state unchanged is never logged, so find cannot
                /// stop a walk at such a tuple.
                /// </summary>
                internal bool find(Var v, ITuple t, FSAState from)
                {
                    for (int i = 0; i < used; i++)
                    {
                        ChangeItem ci = items[i];
                        if (v == ci.v && t == ci.t && from.Equals(ci.from))
                            return true;
                    }
                    return false;
                }

                /// <summary>
                /// Grows the array by half when full: 50 becomes 75, then 112. There is no
                /// duplicate check, because analyseBasicBlock records only after find returned
                /// false for the same variable, tuple and starting state.
                /// </summary>
                internal void record(Var v, ITuple t, FSAState from, FSAState to)
                {
                    if (used == items.Length)
                    {
                        ChangeItem[] newItems = new ChangeItem[used + used / 2];
                        Array.Copy(items, 0, newItems, 0, used);
                        items = newItems;
                    }
                    items[used] = new ChangeItem(this, v, t, from, to);
                    used++;
                }
            }

            private FSAAnalyzerImpl enclosingInstance;
            /// <summary>
            /// Holds only the table variables that have a non-null AptVariable and that the
            /// automaton reports as applicable, kept in ValueTable order.
            /// </summary>
            private Var[] vars;
            private BasicBlock[] blocks;
            private StateSet[][] entryStates;
            private ChangeSet changes;
            /// <summary>
            /// Position of the result variable within vars, or -1 when it was filtered out.
            /// resultSet is allocated only when this is not -1.
            /// </summary>
            private int resVarIdx;
            private StateSet resultSet;
            private AssignmentInfo asgs;

            /// <summary>
            /// Seeds the entry set of block 0, the first block in list order, with the start state
            /// of each tracked variable. A graph with no blocks gets no seeds.
            /// </summary>
            internal void initInputs(FSA a)
            {
                if (entryStates.Length > 0)
                {
                    for (int i = 0; i < vars.Length; i++)
                    {
                        AptVariable aptVar = vars[i].getVariable();
                        if (aptVar != null)
                            entryStates[0][i].addItem(a.start(aptVar));
                    }
                }
            }

            /// <summary>
            /// Skipped when the result variable is not tracked, because resultSet is then never
            /// allocated.
            /// </summary>
            internal void checkExit()
            {
                if (resVarIdx != -1)
                {
                    enclosingInstance.automaton.checkExitSet(resultSet);
                }
            }

            public void noteResult(AptObject obj, FSAState state)
            {
                asgs.addResultState(obj, state);
            }

            /// <summary>
            /// Repeats passes until a pass reports no change. Each pass drains the pending states
            /// of every block and variable, then the states waiting on assignments. A state pushed
            /// into an earlier block during a pass is handled only in the next pass, which is why
            /// the outer loop is needed.
            /// </summary>
            internal void analyseGraph(FSA a)
            {
                int numOfBlocks = blocks.Length;
                int numOfVars = vars.Length;
                bool toAnalyze;

                do
                {
                    toAnalyze = false;

                    for (int no = 0; no < numOfBlocks; no++)
                    {
                        for (int v = 0; v < numOfVars; v++)
                        {
                            FSAState state = entryStates[no][v].Recent;
                            // The inner loop ends only when Recent returns null. It therefore
                            // keeps taking states from this set while the walk adds more, for
                            // example through an edge from the block back to itself.
                            while (state != null)
                            {
                                toAnalyze |= analyseBasicBlock(no, v, a, state, null);
                                state = entryStates[no][v].Recent;
                            }
                        }
                    }

                    toAnalyze |= analyseAssignmentSets(a);
                }
                while (toAnalyze);
            }

            /// <summary>
            /// Runs once per block and tracked variable after the fixed point is reached, so every
            /// post step sees the final entry sets and the complete transition log.
            /// </summary>
            internal void postAnalyze(FSA a)
            {
                for (int bbNo = 0, numOfBlocks = blocks.Length, numOfVars = vars.Length; bbNo < numOfBlocks; bbNo++)
                {
                    for (int v = 0; v < numOfVars; v++)
                    {
                        postAnalyzeBasicBlock(bbNo, v, a, entryStates[bbNo][v]);
                    }
                }
            }

            /// <summary>
            /// Walks a reachable block from its first tuple to its last using a copy of the entry
            /// set, which leaves the entry sets unchanged. At each tuple it replays the logged
            /// transitions for this variable on all states at once. When the tuple carries an
            /// AptObject, it passes the resulting set to postStep.
            /// </summary>
            private void postAnalyzeBasicBlock(int bbNo, int varNo, FSA a, StateSet states)
            {
                BasicBlock bb = blocks[bbNo];
                if (!bb.Reachable)
                    return ;
                StateSet current = new StateSet(states);
                Var v = vars[varNo];
                AptVariable aptVar = v.getVariable();
                if (aptVar == null)
                    return ;
                ITuple tuple = bb.FirstTuple;
                ITuple last;
                do
                {
                    last = tuple;

                    StateSet sset;
                    // When states are copy-propagated, an assignment to this variable replaces its
                    // states with those gathered for the right-hand side, before the transitions
                    // recorded at the assignment are replayed on them.
                    if (last is AssignmentTuple && a.copyPropagateStates())
                    {
                        if (last.result() == v)
                        {
                            // result is transferred from right operands
                            sset = asgs.find(last);
                            if (sset != null)
                                current = new StateSet(sset);
                        }
                    }
                    current = changes.apply(v, last, current);
                    AptObject o = last.AptObject;
                    if (o != null)
                        a.postStep(aptVar, current, o);
                    tuple = last.Next;
                }
                while (last != bb.LastTuple);
            }

            /// <summary>
            /// Walks each assignment's pending transfer states for the assigned variable, starting
            /// at the assignment tuple inside its block. The search for the variable's position
            /// always succeeds, because AssignmentInfo keeps only assignments whose result is in
            /// vars.
            /// </summary>
            private bool analyseAssignmentSets(FSA a)
            {
                bool toAnalyze = false;
                for (int i = 0; i < asgs.transferInfo.Length; i++)
                {
                    FSAState state = asgs.transferInfo[i].Recent;
                    while (state != null)
                    {
                        ITuple assTuple = asgs.asgs[i];
                        int bbNo = ((BasicBlock)assTuple.basicBlock()).Id;
                        // find the var number
                        IVar resVar = assTuple.result();
                        int varNo = 0;
                        for (int j = 0; j < vars.Length; j++)
                        {
                            if (vars[j] == resVar)
                            {
                                varNo = j;
                                break;
                            }
                        }
                        toAnalyze |= analyseBasicBlock(bbNo, varNo, a, state, assTuple);
                        state = asgs.transferInfo[i].Recent;
                    }
                }
                return toAnalyze;
            }

            /// <summary>
            /// Carries one state of one variable through a block, starting at its first tuple or at
            /// tStart, and steps the automaton at each tuple that carries an AptObject. The state
            /// left after the last tuple goes to the successors' entry sets. The method returns
            /// true when it logged a transition or an addItem reported a change, which tells
            /// analyseGraph that another pass is needed.
            /// </summary>
            private bool analyseBasicBlock(int bbNo, int varNo, FSA a, FSAState state, ITuple tStart)
            {
                BasicBlock bb = blocks[bbNo];
                if (!bb.Reachable)
                    return false;
                Var v = vars[varNo];
                AptVariable aptVar = v.getVariable();
                if (aptVar == null)
                    return false;
                ITuple tuple;
                if (tStart == null)
                    tuple = bb.FirstTuple;
                else
                    tuple = tStart;
                FSAState st = state;
                ITuple last;
                bool toAnalyze = false;
                while (true)
                {
                    last = tuple;

                    if (changes.find(v, last, st))
                        return toAnalyze;   // We have been here - nothing changed, stop analysis

                    // When this variable is operand 0 of an assignment, its current state goes
                    // into that assignment's transfer set, and analyseAssignmentSets later carries
                    // it on for the assigned variable. When the automaton stops on assignments, a
                    // later assignment to this variable ends the path through endOfPath. The
                    // assignment the walk started from is exempt, so a state that begins there is
                    // not cut off immediately.
                    if (last is AssignmentTuple)
                    {
                        // check if we have assignment propagation
                        if (a.copyPropagateStates() && last.operand(0) == v)
                        {
                            StateSet sset = asgs.find(last);
                            if (sset != null)
                                toAnalyze |= sset.addItem(st);
                        }
                        if (a.stopOnAssignments())
                        {
                            // check end of the path
                            if (last != tStart && last.result() == v)
                            {
                                a.endOfPath(aptVar, st, last.AptObject);
                                return toAnalyze;
                            }
                        }
                    }

                    // Only a step that returns a different state is logged, with the state before
                    // the step as its source. That source is what find matches on later walks.
                    FSAState oldSt = st;
                    AptObject obj = last.AptObject;
                    if (obj != null)
                        st = a.step(aptVar, st, obj);

                    if (oldSt != st)
                    {
                        changes.record(v, last, oldSt, st);
                        toAnalyze = true;
                    }

                    tuple = last.Next;
                    if (last == bb.LastTuple)
                        break;
                }

                // enter all successors
                IBasicBlock[] successors = bb.Successors;
                // When the block ends in an if or switch whose condition is a temp built by an
                // expression tuple with an AptExpression, each branch target gets its own state
                // from stepTrue, stepFalse or stepSwitch, and the general successor loop is
                // skipped. In every other case all successors receive the same state. A block with
                // no successor array adds to resultSet only for the result variable and only in
                // the last block of the list.
                if (successors != null)
                {
                    // check if some specific flow control is possible
                    if (last is IfTuple || last is SwitchTuple)
                    {
                        IVal v0 = last.operand(0);
                        if (v0.ValueKind == VarValueKind)
                        {
                            // check if temp is calculated with an expression
                            IVar var0 = (IVar)v0;
                            int varKind = var0.VariableKind;
                            if (varKind == VarKindTemp)
                            {
                                ExprTuple est = (ExprTuple)((ITempVariable)var0).sourceTuple();
                                AptObject aobj = est.AptObject;
                                if (aobj is AptExpression)
                                {
                                    AptExpression aexpr = (AptExpression)aobj;
                                    if (last is IfTuple)
                                    {
                                        // calculate state set for then-branch
                                        FSAState sstrue = a.stepTrue(aptVar, st, aexpr);
                                        FSAState ssfalse = a.stepFalse(aptVar, st, aexpr);
                                        toAnalyze |= setTargetState(varNo, sstrue, last, 0);
                                        // calculate state set for else-branch
                                        toAnalyze |= setTargetState(varNo, ssfalse, last, 1);
                                    }
                                    else
                                    {
                                        // it is a switch-tuple - go through all branches
                                        ITuple[] branches = last.targets();
                                        // The index k is passed to stepSwitch and also used as the
                                        // target number, so both follow the order of targets().
                                        for (int k = 0; k < branches.Length; k++)
                                        {
                                            FSAState ss = a.stepSwitch(aptVar, st, aexpr, k);
                                            toAnalyze |= setTargetState(varNo, ss, last, k);
                                        }
                                    }
                                    return toAnalyze;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < successors.Length; i++)
                    {
                        int sno = ((BasicBlock)successors[i]).Id;
                        toAnalyze |= entryStates[sno][varNo].addItem(st);
                    }
                }
                else
                {
                    // calculate the result set
                    if (resVarIdx == varNo && bbNo == blocks.Length - 1)
                    {
                        // we need a result for the method
                        resultSet.addItem(st);
                    }
                }
                return toAnalyze;
            }

            /// <summary>
            /// Adds s to this variable's entry set in the block holding target targetNo of t. It
            /// returns whether addItem reported a change.
            /// </summary>
            private bool setTargetState(int varNo, FSAState s, ITuple t, int targetNo)
            {
                // we should go to next block
                BasicBlock bbTarget = (BasicBlock)t.getTarget(targetNo).basicBlock();
                int targetBBNo = bbTarget.Id;
                return entryStates[targetBBNo][varNo].addItem(s);
            }

            /// <summary>
            /// Counts blocks by following the Next chain. It then filters the table's variables in
            /// two passes with the same test, first counting and then filling. Entry sets are
            /// allocated for every block and variable pair, and AssignmentInfo scans the whole
            /// tuple list against the filtered vars.
            /// </summary>
            internal MethodContext(FSAAnalyzerImpl enclosingInstance, DataFlowGraph dfa, FSA a)
            {
                this.enclosingInstance = enclosingInstance;

                // count number of basic blocks using in MOP semantic
                int numberOfBlocks = 0;
                for (IBasicBlock bb = dfa.BasicBlockList; bb != null; bb = bb.Next)
                    numberOfBlocks++;

                // count the number of variables using MOP semantic
                ValueTable vt = (ValueTable)dfa.ValueTable;
                Var[] vs = vt.Variables;
                int numberOfVars = 0;
                for (int i = 0; i < vs.Length; i++)
                {
                    AptVariable aptVar = vs[i].getVariable();
                    if (aptVar != null)
                    {
                        if (enclosingInstance.automaton.applicable(aptVar))
                            numberOfVars++;
                    }
                }
                vars = new Var[numberOfVars];
                resVarIdx = - 1;
                int k = 0;
                for (int i = 0; i < vs.Length; i++)
                {
                    AptVariable aptVar = vs[i].getVariable();
                    if (aptVar != null)
                    {
                        if (enclosingInstance.automaton.applicable(aptVar))
                        {
                            if (vs[i] == vt.ResultVar)
                                resVarIdx = k;
                            vars[k++] = vs[i];
                        }
                    }
                }

                // get all blocks ready
                blocks = new BasicBlock[numberOfBlocks];
                entryStates = new StateSet[numberOfBlocks][];

                int no = 0;
                for (IBasicBlock bb = dfa.BasicBlockList; bb != null; bb = bb.Next)
                {
                    // allocate state sets
                    entryStates[no] = new StateSet[numberOfVars];
                    k = 0;
                    while (k < numberOfVars)
                    {
                        entryStates[no][k] = new StateSet();
                        k++;
                    }
                    // Blocks are numbered in list order. The code relies on each block's Id
                    // matching this position when it indexes entryStates.
                    blocks[no++] = (BasicBlock)bb;
                }

                // allocate the result set
                if (resVarIdx != - 1)
                {
                    resultSet = new StateSet();
                }

                // we need a ChangeSet
                changes = new ChangeSet(this);

                // prepare the assignment sets
                asgs = new AssignmentInfo(vars, dfa.TupleList, a);
            }
        }

        /// <summary>
        /// Pairs each assignment tuple whose result is a tracked variable with a state set for
        /// values flowing into that result; entries at the same index in asgs and transferInfo
        /// belong together. It makes two passes over the tuple list, first to size the arrays and
        /// then to fill them.
        /// </summary>
        private class AssignmentInfo
        {
            internal ITuple[] asgs;
            internal StateSet[] transferInfo;

            private static bool isIn(Var[] vars, Var v)
            {
                for (int i = 0; i < vars.Length; i++)
                {
                    if (vars[i] == v)
                        return true;
                }
                return false;
            }

            internal AssignmentInfo(Var[] vars, ITuple tList, FSA a)
            {
                int n = 0;
                for (ITuple t = tList; t != null; t = t.Next)
                {
                    if (t is AssignmentTuple)
                    {
                        if (isIn(vars, (Var)t.result()))
                            n++;
                    }
                }
                int k = 0;
                asgs = new ITuple[n];
                transferInfo = new StateSet[n];
                for (ITuple t = tList; t != null; t = t.Next)
                {
                    if (t is AssignmentTuple)
                    {
                        if (isIn(vars, (Var)t.result()))
                        {
                            asgs[k] = t;
                            transferInfo[k] = new StateSet();
                            // When the right-hand side is itself a tracked variable, the set
                            // starts empty and is filled by copy propagation in analyseBasicBlock.
                            // Any other right-hand side seeds the set with the automaton's start
                            // state for the assigned variable and the tuple's AptObject as an
                            // expression.
                            if ((t.operand(0) is Var) && isIn(vars, (Var)t.operand(0)))
                            {
                                // nothing - we'll get it from another variable
                            }
                            else
                            {
                                // generic assignment
                                AptVariable v = ((Var)t.result()).getVariable();
                                AptObject o = t.AptObject;
                                
                                if (v != null)
                                    transferInfo[k].addItem(a.start(v, (AptExpression)o));
                            }
                            ++k;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds s to the transfer set of the first assignment whose right operand is obj, so a
            /// state reported for an expression reaches the variable it is assigned to. Objects
            /// that are not expressions, or that match no assignment, are ignored.
            /// </summary>
            internal void addResultState(AptObject obj, FSAState s)
            {
                if (obj is AptExpression)
                {
                    for (int j = 0; j < asgs.Length; j++)
                    {
                        AptAssignmentExpression ass = (AptAssignmentExpression)asgs[j].AptObject;
                        
                        if (ass != null && ass.RightOperand == obj)
                        {
                            transferInfo[j].addItem(s);
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Linear search by tuple identity. It returns null for a tuple that is not a tracked
            /// assignment, and callers then propagate nothing.
            /// </summary>
            internal StateSet find(ITuple t)
            {
                for (int i = 0; i < asgs.Length; i++)
                {
                    if (asgs[i] == t)
                        return transferInfo[i];
                }
                return null;
            }
        }

        /// <summary>
        /// Non-null only while processMethod runs.
        /// </summary>
        private MethodContext currentContext = null;
        private FSA automaton;

        /// <summary>
        /// Registers this analyzer on the automaton. Every processMethod call then runs that same
        /// automaton.
        /// </summary>
        public FSAAnalyzerImpl(FSA automaton)
        {
            this.automaton = automaton;
            this.automaton.Analyzer = this;
        }

        /// <summary>
        /// Valid only while processMethod runs, because currentContext is null outside it.
        /// </summary>
        public void noteResult(AptObject obj, FSAState state)
        {
            currentContext.noteResult(obj, state);
        }

        /// <summary>
        /// The order matters. Inputs are seeded before the fixed-point walk; postAnalyze needs the
        /// final entry sets and the full transition log; and checkExit reads the result set that
        /// the walk filled. A fresh MethodContext on each call means no state carries over between
        /// methods.
        /// </summary>
        public void processMethod(DataFlowGraph dfa)
        {
            MethodContext mc = new MethodContext(this, dfa, automaton);
            currentContext = mc;

            // calculate initial value for each input to the CFG
            mc.initInputs(automaton);

            // analyze usages on the flow graph
            mc.analyseGraph(automaton);

            if (automaton.havePostStep())
            {
                // do the postAnalyzeStep
                mc.postAnalyze(automaton);
            }

            // check exit
            mc.checkExit();
            currentContext = null;
        }
    }
}
