/*
 * After an image link entity is deleted, deletes the entity that held it, when there is one, so
 * the holder does not outlive its link.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicPerformers;

internal class ImageLinkPostDeletePerformer : BasicPostDeletePerformer
{
  protected override void PostDelete(Entity entity)
  {
    Entity diagram = entity.getParent();
    if (diagram != null)
      diagram.delete();
  }
}
