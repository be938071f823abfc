/*
 * Models one case label of a case statement as a block event that exposes the label's expression
 * text and dispatches to the visitor's case handler.
 */
using System;

using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class DspCaseBlock : DspBlock {
    private SciCaseStatement mySciCaseStatement;

    internal DspCaseBlock(DspEvent parentEvent, SciCaseStatement sciStatement) : base(parentEvent) {
        mySciCaseStatement = sciStatement;
    }

    internal override SciStatement Statement {
        get {
            return mySciCaseStatement;
        }
    }

    /// <summary>
    /// Returns the expression list's text as written, with no parsing.
    /// </summary>
    internal String getExpressionText() {
        return mySciCaseStatement.ExpressionList.Text;
    }

    internal override SdaEventType SdaEventType {
        get {
            return SdaEventType.CASE;
        }
    }

    internal override object accept(DspEventVisitor visitor, object o) {
        return visitor.visitCaseBlock(this, o);
    }

    /// <summary>
    /// If the expression list's text is 1, this renders "case 1 : ".
    /// </summary>
    public override String ToString() {
        return "case " + this.getExpressionText() + " : ";
    }
}
}
