/*
 * Accepts a link reference only when one end is an Image Point and makes that end the link's
 * parent reference, preferring the source when both are. When neither end is one, the check fails
 * and parentRef is left unchanged.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.Update;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicUpdaters;

public class ImageLinkReferenceUpdater : LinkReferenceUpdater
{
  public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef)
  {
    bool valid = true;
    if ((sourceRef != null) && (sourceRef.getUniqueName().getMetaclass() == "Image Point"))
      parentRef = sourceRef;
    else if ((destRef != null) && (destRef.getUniqueName().getMetaclass() == "Image Point"))
      parentRef = destRef;
    else
      valid = false;
    return valid;
  }
}
