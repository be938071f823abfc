/*
 * Models a catch block and, while it is built, claims the thrown variables it handles from the
 * nearest preceding try block in the same parent. A catch without a parameter takes every
 * remaining thrown variable. One with a parameter takes those whose class is the parameter's class
 * or derives from it. Claimed variables are removed from the try block, so a later catch of the
 * same try sees only what earlier catches left, and the first claimed variable becomes the context
 * of the catch's declared element.
 */
using System;

using System.Collections.Generic;

using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class DspCatchBlock : DspBlock {
    private SciCatchBlockStatement myCatchBlockStatement;
    private IList<ClassContext> myCaught;

    internal DspCatchBlock(DspEvent parentEvent, SciCatchBlockStatement sciStatement) : base(parentEvent) {
        myCatchBlockStatement = sciStatement;
        // Runs in the constructor, so the try block must already be among the parent's child
        // events when the catch is created.
        collectCaughtVariables();
    }

    internal override SciStatement Statement {
        get {
            return myCatchBlockStatement;
        }
    }

    /// <summary>
    /// Returns the trimmed parameter text, or an empty string when there is no parameter or no
    /// text.
    /// </summary>
    internal String getParameter() {
        var parameter = myCatchBlockStatement.Parameter;
        if (parameter != null) {
            var text = parameter.GetText();
            if (text != null) {
                return text.Trim();
            }
        }
        return "";
    }

    internal override SdaEventType SdaEventType {
        get {
            return SdaEventType.CATCH;
        }
    }

    internal override object accept(DspEventVisitor visitor, object o) {
        return visitor.visitCatchBlock(this, o);
    }

    public override String ToString() {
        return "catch(" + this.getParameter() + ")";
    }

    /// <summary>
    /// Does not examine the element: the first caught variable stands for the catch parameter, and
    /// the result is null when nothing was claimed.
    /// </summary>
    internal override ClassContext getContextForDeclaredElement(SciElement de) {
        if (myCaught != null) {
            return myCaught[0];
        }
        return null;
    }

    private void collectCaughtVariables() {
        DspTryBlock tryBlock = getTryBlock();
        if (tryBlock != null) {
            // With nothing to claim, myCaught stays null.
            if (tryBlock.ThrownVariableCount == 0) {
                return;
            }
            SciParameter parameter = myCatchBlockStatement.Parameter;
            if (parameter == null) {
                myCaught = new System.Collections.Generic.List<ClassContext>(tryBlock.ThrownVariables);
                tryBlock.removeAllThrownVariable();
            } else {
                SciClass parameterClass = getClass(parameter);
                if (parameterClass == null) {
                    // A parameter whose type does not resolve to a class claims nothing.
                    return;
                }
                foreach (ClassContext thrown in tryBlock.ThrownVariables) {
                    // IsThisOrBaseType holds when the parameter class is the thrown class or one
                    // of its bases, so catching a base class claims derived exceptions.
                    if (thrown.IsThisOrBaseType(parameterClass)) {
                        if (myCaught == null) {
                            myCaught = new System.Collections.Generic.List<ClassContext>();
                        }
                        myCaught.Add(thrown);
                        tryBlock.removeThrownVariable(thrown);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans children from the end, so the most recently added try block wins; returns null when
    /// the parent has none.
    /// </summary>
    private DspTryBlock getTryBlock() {
        for (int i = ParentEvent.ChildEvents.Count - 1; i >= 0; i--) {
            DspEvent childEvent = ParentEvent.ChildEvents[i];
            if (childEvent.SdaEventType == SdaEventType.TRY) {
                return (DspTryBlock)childEvent;
            }
        }
        return null;
    }

    /// <summary>
    /// Follows parameter types, typedef originals and references recursively until it reaches a
    /// class; returns null for any other element or a missing type.
    /// </summary>
    private SciClass getClass(SciElement sciElement) {
        if (sciElement == null) {
            return null;
        }
        if (sciElement is SciClass) {
            return (SciClass)sciElement;
        }
        switch (sciElement.Kind) {
        case SciElementKind.PARAMETER: {
                SciParameter sciParameter = (SciParameter)sciElement;
                SciType sciType = sciParameter.Type;
                if (sciType != null) {
                    return getClass(sciType.ReferencedElement);
                }
                break;
            }
        case SciElementKind.TYPEDEF: {
                SciTypeDef sciTypeDef = (SciTypeDef)sciElement;
                SciType sciType = sciTypeDef.OriginalType;
                if (sciType != null) {
                    return getClass(sciType.ReferencedElement);
                }
                break;
            }
        default:
            if (sciElement is SciReference) {
                return getClass(((SciReference)sciElement).ReferencedElement);
            }
            break;
        }
        return null;
    }
}
}
