/*
 * Collects the child design-model elements of an entity as name descriptors, split into nodes and
 * links. getChildElements looks up the backing design element, drops children that are not diagram
 * elements or are references, asks queryCollectElement whether each remaining child fits the
 * requested kind and newness, and wraps each accepted child in a descriptor adapter.
 * DMDiagramChildEntitiesPerformer narrows that filter further for children of a diagram.
 */
using System.Collections;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The main default performer for diagram child entities. (i.e. symbols=nodes, links)
	/// </summary>
	public class DMChildEntitiesPerformer : BasicChildEntitiesPerformer
	{
		/// <summary>
		/// All equals Nodes plus Links, but queryCollectElement has no case for All, so All keeps
		/// every child that passes the newness test.
		/// </summary>
		protected enum ChildType
		{
			Nodes = 1,
			Links = 2,
			All = 3
		};

		protected override ICollection GetChildNodes(Entity parent, bool onlyNew)
		{
			return getChildElements(parent, ChildType.Nodes, onlyNew);
		}

		protected override ICollection GetChildLinks(Entity parent, bool onlyNew)
		{
			return getChildElements(parent, ChildType.Links, onlyNew);
		}

		protected override void bindModelElement(Entity entity)
		{
			DMPerformerUtil.BindWithModel(entity);
		}

		protected virtual ICollection getChildElements(Entity entity, ChildType type)
		{
			return getChildElements(entity, type, false);
		}
		protected virtual ICollection getChildElements(Entity entity, ChildType type, bool bNewOnly)
		{
			IDSElement element = DMPerformerUtil.FindDSElement(entity);
			if(element == null)
			{
				return null;
			}

			IList retVal = new ArrayList();

			foreach(IDSElement childElem in element.GetChildElements())
			{
				IDSDiagramElement dsElement = childElem as IDSDiagramElement;
				if(dsElement == null || dsElement.IsReference)
				{
					continue;
				}
				
				bool collect = queryCollectElement(element, dsElement, type, bNewOnly);
				bool link = IsLink(dsElement);

				if(collect)
				{
					if(link)
					{
						// Links missing either end are skipped here even after being collected, so
						// a ChildType.All request never returns a link with a null source or
						// destination.
						if(dsElement.getDestination() == null || dsElement.getSource() == null)
						{
							continue;
						}
						ResolveLinkParticipants(dsElement);
					}	

					UniqueNameDescriptor descriptor = new DesignUniqueNameDescriptorAdapter(dsElement);
					retVal.Add(descriptor);
				}
			}

			return retVal;
		}
		protected virtual bool IsLink(IDSDiagramElement dsElement)
		{
			return dsElement.IsLink;
		}

		protected virtual bool queryCollectElement(IDSElement parent, IDSDiagramElement element, ChildType type, bool bNewOnly)
		{
			bool collect = true;
	
			// With bNewOnly set, only elements with an Id of -1 reach the type filter; with it
			// clear, every element does.
			if(element.Id != -1 && bNewOnly != false)
			{
				collect = false;
			}
			else
			{
				bool link = IsLink(element);
				switch(type)
				{
					case ChildType.Nodes:
						collect = !link;
						break;
					case ChildType.Links:
						collect = link;
						if(link)
						{
                            // A link counts only when both ends are set; for example, a link with
                            // a source but a null destination is dropped from a Links request.
                            collect &= element.getDestination() != null && element.getSource() != null;
                        }
						break;
				}
			}
			
			return collect;
		}
	}

	/// <summary>
	/// The performer is used to get child entities for diagrams. 
	/// It is used in the Model Tree, when children elements are
	/// requested.
	/// 
	/// Overrides DMChildEntitiesPerformer.queryCollectElement.
	/// </summary>
    public class DMDiagramChildEntitiesPerformer : DMChildEntitiesPerformer
    {
		protected override bool queryCollectElement(IDSElement parent, IDSDiagramElement element, ChildType type, bool bNewOnly)
		{
			bool collect = base.queryCollectElement(parent, element, type, bNewOnly);

			// Only elements the base rule already accepts are checked, and only when the parent is
			// a diagram, so dependency links still appear under other parents.
			if(collect && parent is IDSDiagram)
			{
				// hide dependency links in the class diagrams for OMG-compliance
				string metaClass = element.getProperty("$metaclass");
				switch(metaClass)
				{
					case "Dependency Link":
					case "Dependency20":
						collect = false;
						break;
				}
			}
			return collect;
		}
    }
}
