/*
 * Forms the tree of events: each event knows its parent, its context and an ordered list of
 * children. Children are added through addChildEvent, which also passes down the parent's call
 * stack depth. Subclasses supply the event type and the visitor dispatch, and may override the
 * target context, the depth and the declared-element lookup.
 */
using System.Collections.Generic;

using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.SDA;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal abstract class DspEvent {
    private IList<DspEvent> myChildEvents;
    private DspEventContext myContext;
    private DspEvent myParentEvent;

    /// <summary>
    /// Stays -1 until a parent's addChildEvent sets it.
    /// </summary>
    private int myCallStackDepth = -1;

    internal DspEvent(DspEvent parentEvent, DspEventContext context) {
        myParentEvent = parentEvent;
        myContext = context;
    }

    internal abstract object accept(DspEventVisitor visitor, object o);

    internal DspEventContext Context {
        get {
            return myContext;
        }
    }

    internal DspEvent ParentEvent {
        get {
            return myParentEvent;
        }
    }

    /// <summary>
    /// Resolved by walking up to the nearest ancestor that overrides it.
    /// </summary>
    internal virtual ClassContext TargetContext {
        get {
            return this.ParentEvent.TargetContext;
        }
    }

    /// <summary>
    /// The nearest DspMessage ancestor, or null if there is none above.
    /// </summary>
    internal DspMessage ParentMessage {
        get {
            if (ParentEvent == null) {
                return null;
            } else if (ParentEvent is DspMessage) {
                return (DspMessage)ParentEvent;
            }
            return ParentEvent.ParentMessage;
        }
    }

    private static DspEvent[] EMPTY_ARRAY = new DspEvent[0];
    /// <summary>
    /// Created on first access, so reading ChildEvents allocates a list; ChildCount does not.
    /// </summary>
    internal IList<DspEvent> ChildEvents {
        get {
            if (myChildEvents == null) {
                myChildEvents = new System.Collections.Generic.List<DspEvent>();
            }
            return myChildEvents;
        }
    }

    internal int ChildCount {
        get {
            if (myChildEvents != null) {
                return myChildEvents.Count;
            } else {
                return 0;
            }
        }
    }

    internal void addChildEvent(DspEvent ev) {
        this.ChildEvents.Add(ev);
        // The child takes the depth current at the moment it is added; later changes to the
        // parent's depth are not copied down.
        ev.setCallStackDepth(CallStackDepth);
    }

    internal virtual int CallStackDepth {
        get {
            return myCallStackDepth;
        }
    }

    virtual protected void setCallStackDepth(int parentCallStackDepth) {
        myCallStackDepth = parentCallStackDepth;
    }

    internal abstract SdaEventType SdaEventType {
        get;
    }

    internal virtual ClassContext getContextForDeclaredElement(SciElement de) {
        return null;
    }
}
}
