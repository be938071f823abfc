/*
 * Models the default branch of a case statement as a block event that keeps its statement and
 * dispatches to the visitor's default handler.
 */
using System;

using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class DspDefault : DspBlock {
    private SciStatement mySciStatement;
    
    internal DspDefault(DspEvent parentEvent, SciStatement sciStatement) : base(parentEvent) {
        mySciStatement = sciStatement;
    }

    internal override SciStatement Statement {
        get {
            return mySciStatement;
        }
    }

    internal override SdaEventType SdaEventType {
        get {
            return SdaEventType.DEFAULT;
        }
    }

    internal override object accept(DspEventVisitor visitor, object o) {
        return visitor.visitDefault(this, o);
    }

    /// <summary>
    /// The text is fixed because, unlike a case block, a default block has no expression.
    /// </summary>
    public override String ToString() {
        return "default  : ";
    }
}
}
