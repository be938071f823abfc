/*
 * Base for events that open a nested scope in the traced code. Each block gets its own
 * DspBlockContext over the parent event's context. PushState and PopState bracket the block's
 * bindings in the shared variable storage, and the popped scope is kept in State.
 */
using Elrevia.SCI;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal abstract class DspBlock : DspEvent {
    private object myState;

    /// <summary>
    /// Needs a non-null parent event, whose context becomes the parent of the block's context.
    /// </summary>
    protected DspBlock(DspEvent parentEvent) : base(parentEvent, new DspBlockContext(parentEvent.Context)) {
    }

    internal void PushState() {
        ((DspBlockContext)this.Context).PushState();
    }

    /// <summary>
    /// Keeps the map of bindings made inside the block after the outer scope is restored; State is
    /// null until this has run.
    /// </summary>
    internal void PopState() {
        myState = ((DspBlockContext)this.Context).PopState();
    }

    internal object State {
        get {
            return myState;
        }
    }

    internal abstract SciStatement Statement {
        get;
    }

    class DspBlockContext : DspEventContext {
        internal DspBlockContext(DspEventContext parentContext) : base(parentContext) {
        }

        internal void PushState() {
            this.VariableStorage.PushState();
        }

        internal object PopState() {
            return this.VariableStorage.PopState();
        }
    }
}
}
