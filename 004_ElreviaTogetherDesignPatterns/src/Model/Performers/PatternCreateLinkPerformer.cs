/*
 * Creates pattern links without duplicating them. An existing "Pattern Link" child with the same
 * destination and supplier role is reused. Otherwise the base performer builds a new link. After
 * either path, the source's "PatternParticipants" cache is cleared so that the participants value
 * is computed again. When a link is created, its name is set to the destination's name.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.DesignPatterns.Model.Performers
{
	public class PatternCreateLinkPerformer : DMCreateLinkPerformer
	{
    public PatternCreateLinkPerformer(): base()
    {
    }

    #region Overrides

    protected override UniqueNameDescriptor Create(Entity parent, string childMetaclass,
      Entity template, Entity source, Entity destination)
    {
      // A match is reused only if it has a design-model element. If convert gives null, a new link
      // is created below.
      UniqueNameDescriptor linkDescriptor = getExistingPatternLink(parent, childMetaclass,
        template, source, destination);

      if (linkDescriptor == null)
      {
        linkDescriptor = base.Create(parent, childMetaclass, template, source, destination);
      }

      // Clears the cache for reused and new links alike. A source that is not a PropertyCache is
      // skipped.
      if (linkDescriptor != null && source != null)
      {
        PropertyCache cache = source as PropertyCache;
        if (cache != null)
        {
          cache.ClearPropertyCache("PatternParticipants", true);
        }
      }
      return linkDescriptor;
    }

    #endregion Overrides

    #region Private Methods

    private UniqueNameDescriptor convert(Entity entity)
    {
      // Entities without a design-model diagram element give null.
      IDSDiagramElement newLink = DMPerformerUtil.FindDSElement(entity) as IDSDiagramElement;

      if (newLink == null)
      {
        return null;
      }

      return new DesignUniqueNameDescriptorAdapter(
        (IDSElement)newLink);
    }

    private UniqueNameDescriptor getExistingPatternLink(Entity parent,
        string childMetaclass, Entity template, Entity source, Entity destination)
    {
      EntityEnumeration children = parent.childEntities();
      // Scans only direct children of parent. The first child that matches is returned.
      while (children .hasMoreElements())
      {
        Entity child = children .next();
        if ("Pattern Link".Equals(child.getPropertyValue("$metaclass")))
        {
          string childRole = child.getPropertyValue("@supplierRole");
          Entity childDestination = ((Link)child).Destination as Entity;

          // Destinations are compared by unique-name ID, not by reference. A missing destination
          // on either side means no match.
          if (childDestination != null && destination != null &&
            childDestination.getUniqueName().getID() == destination.getUniqueName().getID())
          {
            string newLinkRole = template.getPropertyValue("@supplierRole");
            // The role is read from template. A null role on either side never matches, so a new
            // link is created.
            if (childRole != null && newLinkRole != null && childRole.Equals(newLinkRole))
            {
              return convert(child);
            }
          }
        }
      }
      return null;
    }

    protected override UniqueNameDescriptor createUNDescriptor(IDSDiagramElement newDSLink,
      string linkMetaclass, Entity source, Entity destination)
    {
      UniqueNameDescriptor linkDescriptor = base.createUNDescriptor(newDSLink,
        linkMetaclass, source, destination);

      // Runs only when the base produced a descriptor and both link ends are known.
      if (linkDescriptor != null && source != null && destination != null)
      {
        // just for refreshing the link label and role
        ((IDSElement)newDSLink).setProperty("$name", destination.getPropertyValue("$name"));
      }

      return linkDescriptor;
    }

    #endregion Private Methods
  }
}
