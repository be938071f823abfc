using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.Update;

/// <summary>
/// This model performer updates references of links
/// to attributes and operations in specific cases.
///
/// Specially it handles the case, when moving an operation from one class to another class,
/// to still keep the links.
/// </summary>
public class NoteLinkReferenceUpdater : LinkReferenceUpdater
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public NoteLinkReferenceUpdater()
    {
        //noop
    }

    /// <summary>
    /// Cheks validity of references.
    /// </summary>
    /// <param name="origin">owner entity of <code>sourceRef</code> and <code>destRef</code></param>
    /// <param name="sourceRef">start reference of the first link</param>
    /// <param name="destRef">end reference of the first link</param>
    /// <param name="refColl">the container of the links</param>
    /// <param name="parentRef">parent reference. returning parameter, it is not <code>null</code> if returned value is <code>true</code></param>
    /// <returns><code>true</code> if all references are valid, <code>false</code> otherwise</returns>
    public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl,
                                                               Reference sourceRef, Reference destRef,
                                                               ref Reference parentRef)
    {
        var isValid = true;
        // A note must be at one end of the link; that end becomes the parent reference. The source
        // is checked before the destination.
        if (sourceRef != null && ((Element)sourceRef).getUniqueName().getMetaclass() == "Note")
        {
            parentRef = sourceRef;
        }
        else if (destRef != null && ((Element)destRef).getUniqueName().getMetaclass() == "Note")
        {
            parentRef = destRef;
        }
        else
        {
            // Links without a note end are rejected, and the parent reference is left as it was.
            isValid = false;
        }

        return isValid;
    }
}
