/*
 * Creates image links that touch an Image Node by putting a new Image Point inside the node and
 * hanging the link from that point. CanCreate validates with the Image Node as parent, and when
 * the Image Node is the source it swaps the ends so the node is the destination. Create copies
 * ElementProperties from the template and returns the descriptor the new link writes into its
 * template.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.Create;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;

public class NodeCreateImageLinkPerformer : DMCreateLinkPerformer
{
  protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
  {
    bool result = false;
    if (source != null)
    {
      Entity newParent = parent;
      Entity newSource = source;
      Entity newDest = destination;
      if (destination != null)
      {
        // The destination is tested first, so if both ends are Image Nodes the destination becomes
        // the parent and the ends are not swapped.
        if ("Image Node".Equals(destination.getUniqueName().getMetaclass()))
          newParent = destination;
        else if ("Image Node".Equals(source.getUniqueName().getMetaclass()))
        {
          newParent = source;
          newDest = source;
          newSource = destination;
        }
      }
      result = base.CanCreate(newParent, childMetaclass, template, newSource, newDest);
    }
    return result;
  }
  protected override UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
  {
    System.Collections.Hashtable elemProperties = template.getObjectPropertyValue("ElementProperties") as System.Collections.Hashtable;
    if (elemProperties == null)
      elemProperties = new System.Collections.Hashtable();
    Entity newNodeEntity = ((Container)parent).createChildEntity("Image Point", ModelAccess.getInstance().createEntityTemplate());
    // Whichever end is the parent node is replaced by the new Image Point, so the link joins that
    // point to the other end and is created as the point's child.
    Entity newParent = (source == parent) ? newNodeEntity : source;
    Entity newDest = (destination == parent) ? newNodeEntity : destination;
    Entity newEntityTemplate = (Entity)CreateLinkTemplate(newParent, newDest);
    newEntityTemplate.setObjectPropertyValue("ElementProperties", elemProperties);
    ((Container)newNodeEntity).createChildEntity(childMetaclass, newEntityTemplate);
    return newEntityTemplate.getObjectPropertyValue("$UNDescriptor") as UniqueNameDescriptor;
  }
}
