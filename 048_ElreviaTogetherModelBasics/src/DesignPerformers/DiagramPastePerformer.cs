/*
 * Pastes diagrams in the model tree by copying or moving them. Copy recreates the diagram's
 * reference collection, records the old-to-new ID pair in the clipboard buffer, and optionally
 * adds a reference to the copy under the template's ParentReference. It then pastes the diagram's
 * references and child entities into the copy. Move hands the diagram to
 * DMPerformerUtil.MoveDiagram, and both CanMove and CanCopy reject library containers.
 */
using System.Collections;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The performer is used to paste diagram in the Model Tree.
	/// </summary>
	public class DiagramPastePerformer : DMPasteNodePerformer
	{
		protected override bool CanMove(Element element, Entity container, Entity template)
		{
			bool bRetVal = false;

			if(base.CanMove(element, container, template) && false == LibraryUtils.IsLibraryElement(container))
			{
				Entity moveable = ModelSearchHelper.GetEntity(element);
				if(moveable != null)
				{
					bRetVal = true;

					string name = element.getPropertyValue("$name");

					// if a reference collection with the same name already exists in container
					// then move fails.
					ReferenceCollectionEnumeration iter = ((Container)container).childReferenceCollections();
					while (iter.hasMoreElements())
					{
						ReferenceCollection rc = iter.next();
						// Names are compared with exact, case-sensitive string equality, so a
						// container that already holds a collection with the moved diagram's name
						// blocks the move.
						if (rc.getPropertyValue("$name")==name)
						{
							bRetVal = false;
							break;
						}
					}

                }
			}
			return bRetVal;
		}

		protected override bool CanCopy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			return base.CanCopy(element, container, buffer, template) && false == LibraryUtils.IsLibraryElement(container);
		}

		protected override Element Copy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			Element newElem = null;
			ReferenceCollection newRC = null;

			ReferenceCollection rcDiagram = ModelSearchHelper.GetEntity(element) as ReferenceCollection;
			Reference ref_ = element as Reference;
			Reference parentRef = template == null ? null : template.getObjectPropertyValue("ParentReference") as Reference;

			if(rcDiagram != null)
			{
				string registrationClass = rcDiagram.getPropertyValue("$registrationClass");

				MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(container);
				if("Category_Diagram" == metaInfo.TheMetaCategory)
				{
					Entity ancestor;
					// A container of the diagram category is replaced by its closest Package or
					// Project ancestor; if no ancestor matches, the loop ends with null.
					for(ancestor=container.getParent();ancestor!=null;ancestor=ancestor.getParent())
					{
						string metaclass = ancestor.getUniqueName().getMetaclass();
						if("Package" == metaclass 
							|| "Project" == metaclass)
						{
							break;
						}
					}
					container = ancestor;
				}

				string name = rcDiagram.getPropertyValue("$name");

				Entity referencedDiagram = null;
				if(template != null)
				{
					// An rc_template entry in the template takes precedence; otherwise the
					// template itself, or a fresh template when none is given, carries the saved
					// name.
					referencedDiagram = (Entity)template.getObjectPropertyValue("rc_template");
					if(referencedDiagram == null)
					{
						referencedDiagram = template;
					}
				}
				else
				{
					referencedDiagram = ModelAccess.getInstance().createEntityTemplate();
				}

				SaveNameInTemplate(rcDiagram, ref referencedDiagram);

				newRC = container.createChildReferenceCollection(registrationClass, referencedDiagram);

				if(newRC != null)
				{
					// The buffer maps the original ID to the new ID, and PasteChildReferences
					// later uses that map to point at copies instead of originals.
					buffer.setCreatedId(rcDiagram.getUniqueName().getID(), newRC.getUniqueName().getID());

					DMPerformerUtil.CopyMainProperies(newRC, rcDiagram, true);

					Reference newParentReference = null;
					if(parentRef != null && ref_ != null)
					{
						try 
						{
							// A veto leaves newParentReference null, so the copy is still
							// returned, but as the bare reference collection; imported references
							// are registered as shortcuts in the buffer.
							newParentReference = parentRef.addReference(newRC, null);
						}
						catch(VetoException)
						{
						}
						if(newParentReference != null)
						{
							DMPerformerUtil.CopyDesignProperies(newParentReference, ref_, DesignPropertyNamesToSkip);

							if(bool.TrueString.Equals(newParentReference.getPropertyValue("$imported")))
							{
								buffer.addShortcut(newParentReference.getUniqueName().getID());
							}
						}
					}

					newElem = newParentReference != null ? newParentReference : newRC;

					Entity templ = null;
					templ = ModelAccess.getInstance().createEntityTemplate(template);

					Hashtable symbols = new Hashtable();

					// Child pastes get a fresh template whose ParentReference is the new
					// collection, and references are pasted before child entities.
					templ.setObjectPropertyValue("ParentReference", newRC);
					PasteChildReferences(newRC, rcDiagram, buffer);
					PasteChildEntities(newRC, rcDiagram, symbols, buffer, templ);
				}
			}
			return newElem;
		}

		protected void PasteChildReferences(ReferenceCollection newDiagram, ReferenceCollection oldDiagram, IClipboardBuffer buffer)
		{
			if (oldDiagram == null)
			{
				return;
			}
			ReferenceEnumeration iter = oldDiagram.references();
			while (iter.hasMoreElements())
			{
				Reference rc = iter.next();
				Entity entity = rc.getEntity();

				Entity srcContainer = oldDiagram.getEntity();
				// Entities that are themselves copies made in this paste, and so have an origin ID
				// in the buffer, are skipped.
				if(buffer.getOriginId(entity.getUniqueName().getID()) > -1)
				{
					continue;
				}
				// Nodes are referenced only when ProcessChildNodes allows it for the source
				// diagram; anything that is not a node is always taken.
				if(ProcessChildNodes(srcContainer, entity) || false == IsNode(entity))
				{
					int originalId =  rc.getEntity().getUniqueName().getID();
					// For example, if entity 12 was copied as 40 earlier in the paste, the new
					// diagram references 40; an entity with no copy gets -1 here and is referenced
					// as is.
					int newId = buffer.getCreatedId(originalId);
                
					Entity createdInstance = null;
					if(newId > -1)
					{
						createdInstance = ModelAccess.getInstance().findElement(newId) as Entity;
					}
					else
					{
						createdInstance = entity;
					}

					if(createdInstance != null)
					{
						try
						{
							Reference newInst = (Reference)this.AddReference(newDiagram,createdInstance,null);
							if(newInst != null)
							{
								DMPerformerUtil.CopyDesignProperiesRecursively(newInst, rc, buffer);
							}
						}
						catch(VetoException)
						{							
						}
					}
				}
			}
		}

		protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
		{
			Entity diagram = ModelSearchHelper.GetEntity(element);
			return DMPerformerUtil.MoveDiagram(diagram, container);
		}
	}
}
