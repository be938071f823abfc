/*
 * Exposes read-only data for one search result: its kind, file, namespace, timestamp, text, two
 * sets of text positions, the referenced element and an underlying object.
 */
using Elrevia.SCI;

namespace com.elrevia.refactoring.service.sfu
{
    public interface SfuResult
    {
        ResultKind Kind { get; }

        SciFile File { get; }

        long TimeStamp { get; }

        string Text { get; }

        SciNamespace Namespace { get; }

        SciTextPositions TextPositions { get; }

        SciElement ReferencedElement { get; }

        SciObject SciObject { get; }

        SciTextPositions Positions { get; }
    }
}
