/*
 * Rule for creating an image link: a source is required, and when a destination is also given
 * exactly one of the two ends must be an Image Point. Names for new links are generated in the
 * scope of the element's parent.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.Create;

using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;

public class ImagePointCreateImageLinkPerformer : DMCreateLinkPerformer
{
  protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
  {
    bool answer = false;
    if (source != null)
    {
      answer = true;
      if (destination != null)
      {
        // Two Image Points, or two ends that are both not Image Points, are refused; an Image
        // Point linked to any other metaclass is allowed.
        if ((("Image Point" == source.getUniqueName().getMetaclass()) && ("Image Point" == destination.getUniqueName().getMetaclass())) ||
            (("Image Point" != source.getUniqueName().getMetaclass()) && ("Image Point" != destination.getUniqueName().getMetaclass())))
          answer = false;
      }
    }
    return answer;
  }
  protected override string generateNewElementName(IDSElement dsElement, string metaclass)
  {
    return base.generateNewElementName(dsElement.Parent, metaclass);
  }
}
