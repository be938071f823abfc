/*
 * Pastes and moves the aspect that links an association class to its connector, without pasting or
 * moving any SCI code element itself. Copy finds the association class encoded in the subject's
 * unique identifier and looks up the copy of it that the clipboard buffer has recorded. It then
 * reuses or creates an AssociationClassConnectorAspect child of that copy. If the template carries
 * a ParentReference, it also reuses or adds a reference to that child. The association class must
 * therefore be pasted earlier in the same operation, so that PostPasteElement has stored its new
 * ID in the buffer. Move only builds a unique-name descriptor from the entity's SciElement
 * property.
 */
using System;
using Elrevia.Together.ModelPerformers.Basics;
using SCI = Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using VetoException = Elrevia.Together.OpenAPI3.Model.Elements.VetoException;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	/// <summary>
	/// Paste and move performer for association class link aspects.
	/// </summary>
	public class SciPasteAssociationClassLinkAspectPerformer : SciPastePerformer
	{
		public SciPasteAssociationClassLinkAspectPerformer()
		{
		}

		#region helpers

		// implements:  IDesignPerformer
		protected override bool CanMove(Element element, Entity container, Entity template)
		{
			// canMove stays false when @associationAsClass is unset. When that value names an
			// element that cannot be found, the move is allowed. Otherwise the copy helper decides
			// whether that association class itself can move into the container.
			bool canMove = false;
			if (base.CanMove(element, container, template) && CheckContainer(element, container))
			{
				string subjectContainer = ModelSearchHelper.GetEntity(element).getPropertyValue("@associationAsClass");
				if (subjectContainer != null)
				{
					Entity eContainer = ModelAccess.getInstance().findElement(subjectContainer) as Entity;
					if (eContainer != null)
					{
						canMove = ModelAccess.getInstance().getCopyHelper().CanMoveTo(eContainer, container, template);
					}
					else
					{
						canMove = true;
					}
				}
			}
			return canMove;
		}
		
		protected override bool CanPaste(Element element, Entity container, Entity template)
		{
			return base.CanPaste(element, container, template) && CheckContainer(element, container);			
		}

		protected override Element Copy(Element element, Entity container, 
			IClipboardBuffer buffer, Entity template)
		{
			// this is the return value
			Element returnValue = null;

			// fields
			Entity resultEntity = null;					// this is the thing, which is the return value

			// locals
			Reference subjectReference = element as Reference;	// not null if refence
			Entity entitySubject = GetEntity(element);
          
			// find new containing association class
			Entity parentAssociationClass = ModelAccess.getInstance().findElement( 
				UniqueNameUtil.extractAssociationClassUin(
					entitySubject.getUniqueName().getUin())) as Entity;

			// returnValue stays null when the association class is not found or the buffer holds
			// no copy of it.
			if (parentAssociationClass != null)
			{
				// find new association class aspect
				Entity newParentAssociationClassAspect = ModelAccess.getInstance().findElement(
					buffer.getCreatedId(
						parentAssociationClass.getUniqueName().getID())) as Entity;

				if (newParentAssociationClassAspect != null)
				{
					// check if an AssociationClassConnectorAspect already exists
					EntityEnumeration childEntities = newParentAssociationClassAspect.childEntities();
					while (childEntities.hasMoreElements())
					{
						Entity childEntity = childEntities.next();
						// An aspect that already exists is reused, so pasting several links of one
						// association class yields a single connector aspect.
						if (childEntity.getUniqueName().getMetaclass() == "AssociationClassConnectorAspect")
						{
							resultEntity = childEntity;
							returnValue = resultEntity;
							break;
						}
					}
					
					// A newly created aspect is returned only through the reference added below;
					// without a ParentReference in the template, returnValue remains null.
					if (resultEntity == null)
					{
						// create entity
						resultEntity = newParentAssociationClassAspect.createChildEntity( 
							"rc:design:AssociationClassConnectorAspect", 
							template);
					}
				}
			}
			
			if (resultEntity != null)
			{
				Reference parentReference = null;	// not null if embedded entity
				if (template != null)
				{
					parentReference = template.getObjectPropertyValue("ParentReference") as Reference;
				}

				if (parentReference != null)
				{									
					Reference newReference = null;
				
					// check if there is already a reference to the new contained entity
					// if not, add the reference

					ReferenceEnumeration referencesEnumeration = parentReference.references();
					// Matching by ID keeps a second paste from adding a duplicate reference to the
					// same aspect.
					while (referencesEnumeration.hasMoreElements())
					{
						Reference currentReference = referencesEnumeration.next();
						if (currentReference.getEntity().getUniqueName().getID() == 
							resultEntity.getUniqueName().getID())
						{
							newReference = currentReference;
							break;
						}
					}
					
					if (newReference == null)
					{
						try
						{
							// On a veto, newReference stays null and returnValue keeps the reused
							// aspect, or null.
							newReference = parentReference.addReference(resultEntity, GetTemplateForReference());
						}
						catch (VetoException)
						{
						}
					}

					if (newReference != null)
					{
						if (subjectReference != null)
						{
							// copy design properties (temporary/mandatory)
							DMPerformerUtil.CopyDesignProperies(newReference, subjectReference);
						}
						returnValue = newReference;

					}
				}
			}
			
			return returnValue;
		}
				
		protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
		{
			UniqueNameDescriptor descriptor = null;

			try
			{
				Entity newEntity = ModelSearchHelper.GetEntity(element);
				if (newEntity != null)
				{
					SCI.SciContainer sciContainer = GetSciContainer(container, element);
					if (sciContainer != null)
					{
						// container is a ref parameter, so the caller receives the entity mapped
						// back from the SCI container even though nothing is moved at the code
						// level. If no SCI container is found, container is left unchanged and
						// null is returned.
						container = GetEntityContainer(sciContainer as SCI.SciObject, container);					
				
						SCI.SciElement subject = newEntity.getObjectPropertyValue("SciElement") as SCI.SciElement;
						if (subject != null)
						{
							// The descriptor comes from the SCI element bound to the entity, so an
							// entity without a SciElement property yields null.
							descriptor = SciUinDescriptorAdapter.CreateAssociationClassLinkAspectUNDescriptor(subject, null); 
						}
					}
				}
				
			}
			catch (Exception e)
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			
			
			return descriptor;
		}

		protected override UniqueNameDescriptor CreateUniqueNameDescriptor(SCI.SciElement sciElement, 
			Element element, Entity container)
		{
			// this performer is used while moving from drawing area => all other stuff is up to creation performers
			return null; 
		}

		protected override void BindSciObject(Element element, SCI.SciElement sciElement)
		{
			// noop
		}
		
		protected bool CheckContainer(Element element, Entity container)
		{
			// This rejects the association class that the aspect belongs to as a target. String !=
			// compares contents, so when the property is null any container whose uin is not null
			// passes.
			return 
				container.getUniqueName().getUin() != 
				ModelSearchHelper.GetEntity(element).getPropertyValue("@associationAsClass");
		}
		
		#endregion
	}
}
