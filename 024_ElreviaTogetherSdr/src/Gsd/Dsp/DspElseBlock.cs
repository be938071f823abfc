/*
 * Models the else branch of a conditional as a block event holding the else statement.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class DspElseBlock : DspBlock {
    private SciStatement myElseStatement;

    internal DspElseBlock(DspEvent parentEvent, SciStatement elseStatement) : base(parentEvent) {
        myElseStatement = elseStatement;
    }

    /// <summary>
    /// Calls no visitor method for an else block; accept returns null.
    /// </summary>
    internal override object accept(DspEventVisitor visitor, object o) {
        return null;
    }

    internal override SciStatement Statement {
        get {
            return myElseStatement;
        }
    }

    internal override SdaEventType SdaEventType {
        get {
            return SdaEventType.ELSE_BLOCK;
        }
    }

    public override string ToString() {
        return "else";
    }
}
}
