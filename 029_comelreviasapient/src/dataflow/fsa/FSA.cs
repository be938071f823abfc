/*
 * Base class for per-variable finite-state automata driven by an FSAAnalyzer. Subclasses decide
 * which variables apply, supply a start state, and map each program object to a next state. The
 * hooks for branch conditions, switch cases, path ends, exit sets and post steps default to
 * passing the state through or doing nothing.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.dataflow.fsa { 
public abstract class FSA { 
    private FSAAnalyzer theAnalyzer;

    protected FSA() {}

    public abstract bool applicable(AptVariable v);

    public abstract FSAState start(AptVariable v);

    public abstract FSAState step(AptVariable v, FSAState state, AptObject t);

    public FSAAnalyzer Analyzer {
        get { 
            return theAnalyzer;
        }
        set { 
            theAnalyzer = value;
        }
    }

    /// <summary>
    /// By default the initializer is ignored and start(v) is used.
    /// </summary>
    public virtual FSAState start(AptVariable v, AptExpression init) {
        return start(v);
    }

    public virtual void endOfPath(AptVariable v, FSAState state, AptObject t) {
    }

    public virtual void postStep(AptVariable v, StateSet states, AptObject t) {
    }

    public virtual bool havePostStep() {
        return false;
    }

    public virtual FSAState stepTrue(AptVariable v, FSAState state, AptExpression cond) {
        return state;
    }

    public virtual FSAState stepFalse(AptVariable v, FSAState state, AptExpression cond) {
        return state;
    }

    public virtual FSAState stepSwitch(AptVariable v, FSAState state, AptExpression selector, int tNo) {
        return state;
    }

    public virtual void checkExitSet(StateSet s) {
    }

    public virtual bool copyPropagateStates() {
        return false;
    }

    public virtual bool stopOnAssignments() {
        return true;
    }
}

}
