/*
 * Checks and performs moving, copying and shortcut pasting of model elements into a container. The
 * rules and the work are left to the model's Launcher, and changes are wrapped in model
 * transactions. A single move goes through SetParent, which detaches the element's registry item,
 * asks the Launcher to move it, reattaches it under the destination and then uses MoveReference to
 * place the diagram reference under the template's ParentReference. The array move sets
 * myBatchMoveFlag so that link updates happen once, afterwards. Vetoes roll back and propagate,
 * while other exceptions roll back and are logged.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Model3.Uniquename;
using Elrevia.Together.Model3.Uniquename.Registry;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Model3.Elements.Clipboard
{
	internal class CopyHelper : ICopyHelper
	{
		#region Constructors

		public CopyHelper(IModelEx model)
		{
			myModel = model;
		}

		#endregion Constructors

		#region ICopyHelper Members

		/// <summary>
		/// A ReferenceCollection container is recorded in the template under
		/// ReferenceCollectionAsContainer, and the check then runs against the collection's parent.
		/// </summary>
		public bool CanMoveTo(Element element, Entity container, Entity template)
		{
			bool result = false;
			if (container != null && !container.IsCut())
			{
				if (container is ReferenceCollection && template != null)
				{
					template.setObjectPropertyValue("ReferenceCollectionAsContainer", container);
					container = container.getParent();
				}
				EntityImpl entity = (EntityImpl)ModelSearchHelper.GetEntity(element);
				result = CanSetParent(entity, (EntityImpl)container, template);
			}
			return result;
		}

		public bool CanMoveTo(Element[] elements, Entity container, Entity template)
		{
			bool result = false;
			if (elements != null && container != null && !container.IsCut())
			{
				return myModel.Launcher.CanMove(elements, container, template);
			}
			return result;
		}

		/// <summary>
		/// Calling CanMoveTo first may already write ReferenceCollectionAsContainer into the
		/// template. Clearing CreatedReference and setting MovedReference lets MoveReference start
		/// from the dragged reference, or from null when the element is an entity.
		/// </summary>
		public Element MoveTo(Element element, Entity container, Entity template)
		{
			if (!CanMoveTo(element, container, template))
				return null;

			Element result = null;
			if (container != null && element != null)
			{
				if (template != null)
				{
					template.setObjectPropertyValue("CreatedReference", null);
					template.setObjectPropertyValue("MovedReference", element as Reference);
				}
				if (container is ReferenceCollection)
				{
					template.setObjectPropertyValue("ReferenceCollectionAsContainer", container);
					container = container.getParent();
				}
				EntityImpl entity = (EntityImpl)ModelSearchHelper.GetEntity(element);
				result = SetParent(entity, (EntityImpl)container, template, element as ReferenceImpl);
				// The cut mark is cleared once the move was attempted, whether or not SetParent
				// returned a result.
				if (entity.IsCut())
					entity.SetIsCut(false);
			}
			return result;
		}

		public Element[] MoveTo(Element[] elements, Entity container, Entity template)
		{
			Element[] result = null;
			if (container == null || elements == null)
				return result;
			
			// Each reference's collection is captured before the move because moving changes it,
			// and UpdateLinksForMovedReference needs the old one. Nothing is captured unless the
			// template has a ParentReference.
			Hashtable refsForCCs = new Hashtable();
			if (template != null)
			{
				Reference parentRef = template.getObjectPropertyValue("ParentReference") as Reference;
				if (parentRef != null)
				{
					foreach (Element el in elements)
					{
						ReferenceImpl refEl = el as ReferenceImpl;
						if (refEl != null)
						{
							refsForCCs[refEl] = refEl.getReferenceCollection();
						}
					}
				}
			}

			try
			{
				// While this flag is set, MoveReference skips its own link update, leaving it to
				// the loop below after the whole batch has moved.
				myBatchMoveFlag = true;
				myModel.BeginTransaction();
				result = myModel.Launcher.Move(elements, container, template);
				
				foreach (Element el in elements)
				{
					ReferenceImpl refEl = el as ReferenceImpl;
					if (refEl != null)
					{
						ReferenceCollectionImpl collection = refsForCCs[refEl] as ReferenceCollectionImpl;
						if (collection != null)
						{
							ReferenceCollectionImpl.MoveSupport.UpdateLinksForMovedReference(refEl, collection);
						}
					}
				}

				myModel.CommitTransaction();
			}
			catch (VetoException ex)
			{
				myModel.RollbackTransaction();
				throw ex;
			}
			catch (Exception ex)
			{
				// The caller gets whatever result was set before the failure, which is null if
				// Launcher.Move itself threw.
				myModel.RollbackTransaction();
				GlobalLog.Instance.TraceException("Model", this, ex);
			}
			finally
			{
				myBatchMoveFlag = false;
			}

			return result;
		}

		public bool CanCopyTo(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			bool result = false;
			if (element != null && container != null)
			{
				result = myModel.Launcher.CanCopyElement(element, container, buffer, template);
			}
			return result;
		}

		/// <summary>
		/// A fresh ClipboardBuffer is used, so the check sees no ids from earlier copies.
		/// </summary>
		public bool CanCopyTo(Element[] elements, Entity container, Entity template)
		{
			bool result = false;
			if (elements != null && container != null)
			{
				result = myModel.Launcher.CanCopy(elements, container, new ClipboardBuffer(), template);
			}
			return result;
		}

		/// <summary>
		/// Unlike the array overload, this opens no transaction of its own. The buffer collects the
		/// ids the copy creates and defaults to a new empty one.
		/// </summary>
		public Element CopyTo(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			if (buffer == null)
				buffer = new ClipboardBuffer();
			Element result = null;
			if (container != null && element != null)
			{
				result = myModel.Launcher.CopyElement(element, container, buffer, template);
			}
			return result;
		}

		public Element[] CopyTo(Element[] elements, Entity container, Entity template)
		{
			Element[] result = null;
			if (container == null || elements == null)
				return result;

			try
			{
				myModel.BeginTransaction();
				// The buffer lives only for this call, so its recorded ids are dropped on return.
				result = myModel.Launcher.Copy(elements, container, new ClipboardBuffer(), template);
				myModel.CommitTransaction();
			}
			catch (VetoException ex)
			{
				myModel.RollbackTransaction();
				throw ex;
			}
			catch (Exception ex)
			{
				myModel.RollbackTransaction();
				GlobalLog.Instance.TraceException("Model", this, ex);
			}
			return result;
		}

		/// <summary>
		/// The public overloads always pass copying as true.
		/// </summary>
		public bool CanPasteShortcut(Element[] elements, Entity container, Entity template)
		{
			return CanPasteShortcut(elements, container, true, template);
		}

		public bool PasteShortcut(Element[] elements, Entity container, Entity template)
		{
			return PasteShortcut(elements, container, true, template);
		}

		internal bool CanPasteShortcut(Element[] elements, Entity container, bool copying, Entity template)
		{
			bool result = false;
			if (elements != null && container != null)
			{
				result = myModel.Launcher.CanPasteShortcut(elements, container, copying, template);
			}
			return result;
		}

		internal bool PasteShortcut(Element[] elements, Entity container, bool copying, Entity template)
		{
			bool result = false;
			if (container != null && elements != null)
			{
				try
				{
					myModel.BeginTransaction();
					result = myModel.Launcher.PasteShortcut(elements, container, copying, template);
					myModel.CommitTransaction();
				}
				catch (VetoException ex)
				{
					myModel.RollbackTransaction();
					throw ex;
				}
				catch (Exception ex)
				{
					myModel.RollbackTransaction();
					GlobalLog.Instance.TraceException("Model", this, ex);
				}
			}
			return result;
		}

		/// <summary>
		/// Copies every property of oldRef onto newRef and skips any that the target vetoes. With
		/// recursive set, it also adds a child reference for each non-link, non-deleted child of
		/// oldRef and repeats the copy below it. SetParent calls it non-recursively.
		/// </summary>
		private void CopyDesignProperies(Reference newRef, Reference oldRef, bool recursive)
		{
			if (newRef != null && oldRef != null)
			{
				PropertyEnumeration prs = ((PropertyMap)oldRef).properties();
				while (prs.hasMoreElements())
				{
					Property pr = prs.next();
					try
					{
						((PropertyMap)newRef).setPropertyValue(pr.getName(), pr.getValue());
					}
					catch (VetoException)
					{
						// Just do not set the property
					}
				}
				if (recursive)
				{
					ReferenceEnumeration refs = oldRef.references();
					while (refs.hasMoreElements())
					{
						Reference rf = refs.next();
						if (!LinkHelper.IsLink(rf) && !rf.isDeleted())
						{
							Reference newRf = newRef.addReference(rf.getEntity(), null);
							CopyDesignProperies(newRf, rf, true);
						}
					}
				}
			}
		}

		#endregion ICopyHelper Members

		#region Service Methods

		/// <summary>
		/// Walks up from newParent and refuses the move if the element itself is met, since that
		/// would place it inside itself. For example, moving A into its child B visits B, then A,
		/// and returns false. Only after this check is the Launcher asked.
		/// </summary>
		private bool CanSetParent(EntityImpl entity, EntityImpl newParent, Entity template)
		{
			bool result = false;
			if (newParent != null)
			{
				Entity parent = newParent;
				result = true;
				while (parent != null)
				{
					if (parent == entity)
					{
						result = false;
						break;
					}
					parent = parent.getParent();
				}
				result = result && entity.ModelRef.Launcher.CanMoveElement(entity, newParent, template);
			}
			return result;
		}

		private Element SetParent(EntityImpl entity, EntityImpl newParent, Entity template, ReferenceImpl reference)
		{
			Element result = null;

			IModelEx model = entity.ModelRef;
			try
			{
				if (!model.BeginTransaction())
				{
					return null;
				}
				// When the parent is unchanged, the registry is left alone and only the diagram
				// reference may move.
				if (newParent.Equals(entity.getParent()))
				{
					result = entity;
					if (template != null)
					{
						result = MoveReference(reference, template, entity);
					}
					else
					{
						result = entity;
					}
				}
				else
				{
					// Diagram references to the entity are gathered before the move. Any that are
					// not kept as the moved reference are deleted at the end.
					ArrayList klinks = collectAutoReferences(entity);
					if (LinkHelper.IsLink(entity))
						model.LinkBooster.RemoveLink(entity);

					Entity dest = newParent;
					string oldUin = entity.getUniqueName().getUin();
					UINRegistryItem ritem = (UINRegistryItem)entity.RegistryItem;
					EntityImpl oldParent = (EntityImpl)entity.getParent();
					// This memento lets a refused move restore the old parent's registry after the
					// child item has already been removed.
					object uinHistory = ((UINRegistryItem)oldParent.RegistryItem).CreateMemento();

					oldParent.RegistryItem.RemoveChildItem(ritem);
					// The Launcher may replace dest, so the registry item is added under dest
					// rather than newParent. Empty descriptors mean the move was refused.
					DescriptorPerformerPair[] descs = model.Launcher.MoveElement(entity, ref dest, template);
					if (descs == null || descs.Length == 0)
					{
						((UINRegistryItem)oldParent.RegistryItem).SetMemento(uinHistory);
						model.RollbackTransaction();
						return null;
					}
					// The first descriptor's uin finds the element to keep. The aspect is marked
					// deleted, its diagram references and the dragged reference are deleted, and
					// the kept element's new reference takes over the old reference's properties.
					if (entity.getUniqueName().getMetaclass() == "AssociationClassLinkAspect" && entity.hasProperty("$isSourceCode"))
					{
						//This is an association class couple that is moved on the diagram. We want only the original class to be moved
						Entity theEntity = ((ModelImpl)model).findElement(descs[0].Descriptor.getUin(), true) as Entity;
						if (theEntity != null)
						{
							entity.MarkAsDeleted();
							result = MoveReference(null, template, theEntity);
							CopyDesignProperies((Reference)result, reference, false);

							foreach (Reference rf in klinks)
							{
								rf.delete();
							}
							if (reference != null)
								reference.delete();
							model.CommitTransaction();
							return result;
						}
					}
					UniqueNameDescriptor[] udescs = DescriptorPerformerPair.toDescriptorArray(descs);
					ritem.SetDescriptors(udescs);
					((EntityImpl)dest).RegistryItem.AddChildItem(ritem);
					
					entity.ClearPropertyCache(null, false);
					entity.ClearParticipantsCache(false);

					if (template != null)
					{
						// Removing the dragged reference from klinks stops deleteShortcuts from
						// deleting the reference that MoveReference reuses.
						klinks.Remove(reference);
						result = MoveReference(reference, template, entity);
					}
					else
					{
						result = entity;
					}
					model.TransactionHelper.EntityMoved(entity, oldParent);
					Reference parentReference = (template == null) ? null : template.getObjectPropertyValue("ParentReference") as Reference;
					// PostMoveElement gets the old uin and old parent after the registry already
					// holds the new descriptors.
					model.Launcher.PostMoveElement(entity, oldUin, oldParent, parentReference);


					// The element was removed from the link booster before the move. A link is
					// added back, while any other element only has its dependants updated.
					if (LinkHelper.IsLink(entity))
						model.LinkBooster.AddLink(entity);
					else
						model.LinkBooster.UpdateDependant(entity);

					deleteShortcuts(klinks);
				}
				model.CommitTransaction();
			}
			catch (VetoException ex)
			{
				model.RollbackTransaction();
				throw ex;
			}
			catch (Exception ex)
			{
				model.RollbackTransaction();
				GlobalLog.Instance.TraceException("Model", entity, ex);
			}
			return result;
		}

		/// <summary>
		/// References marked $imported are left out, so SetParent neither keeps nor deletes them.
		/// </summary>
		private ArrayList collectAutoReferences(Entity entity)
		{
			ArrayList result = new ArrayList();
			foreach (Reference rf in Elrevia.Together.Model3.Elements.Transaction.DeltaHelper.FindReferencesOnAllDiagrams(entity.getModel() as IModelEx, entity))
			{
				if (!((PropertyMap)rf).hasProperty("$imported"))
				{
					result.Add(rf);
				}
			}
			return result;
		}

		private void deleteShortcuts(ICollection refs)
		{
			foreach (Reference shortcut in refs)
			{
				shortcut.delete();
			}
		}

		/// <summary>
		/// Returns the reference showing the entity under the template's ParentReference. With both
		/// a dragged reference and a ParentReference, it keeps the reference if it is already
		/// there, reuses an existing child for the entity, or else moves the reference into the
		/// ParentReference's collection.
		/// </summary>
		private Reference MoveReference(ReferenceImpl reference, Entity template, Entity entity)
		{
			Reference createdRef = null;
			Reference parentRef = (template == null) ? null : template.getObjectPropertyValue("ParentReference") as Reference;
			if (parentRef != null && reference != null)
			{
				if (parentRef.Equals(reference.getParentReference()))
				{
					createdRef = reference;
				}
				else
				{
					ReferenceEnumeration en = parentRef.references();
					while (en.hasMoreElements())
					{
						Reference child = en.next();
						if (entity.Equals(child.getEntity()))
						{
							createdRef = child;
							break;
						}
					}
					if (createdRef == null)
					{
						ReferenceCollectionImpl oldCollection = reference.getReferenceCollection() as ReferenceCollectionImpl;
						ReferenceCollectionImpl newCollection = parentRef.getReferenceCollection() as ReferenceCollectionImpl;
						if (newCollection != null)
						{
							// Only a string value equal to True in ClearLocation wipes the stored
							// bounds, so the moved reference drops its old position.
							bool clearLocation = (template != null) && bool.TrueString.Equals(template.getObjectPropertyValue("ClearLocation"));
							if (clearLocation)
							{
								reference.setPropertyValue("bounds", null);
							}
							
							bool movingSucceeded = ReferenceCollectionImpl.MoveSupport.MoveReference(reference, parentRef);
							if (movingSucceeded)
							{
								// batch move is performed by MoveTo(Element[]).
								if (!myBatchMoveFlag)
								{
									ReferenceCollectionImpl.MoveSupport.UpdateLinksForMovedReference(reference, oldCollection);
								}
								createdRef = reference;
							}
						}
					}
					else if (createdRef != reference)
					{ // reference is same as inner reference after move.
						// Another child already shows the entity under parentRef, so the dragged
						// reference is deleted rather than showing the entity twice.
						reference.delete();
					}
				}
			}
			else
			{
				// Here it reuses CreatedReference, else an existing child for the entity, else
				// adds a new child. With no ParentReference, the dragged reference is simply
				// deleted.
				createdRef = template.getObjectPropertyValue("CreatedReference") as Reference;
				if (parentRef != null)
				{
					if (createdRef == null)
					{
						ReferenceEnumeration en = parentRef.references();
						while (en.hasMoreElements())
						{
							Reference child = en.next();
							if (entity.Equals(child.getEntity()))
							{
								createdRef = child;
								break;
							}
						}
					}
					if (createdRef == null)
					{
						createdRef = parentRef.addReference(entity, null);
					}
				}
				else
				{
					if (reference != null)
					{
						reference.delete();
					}
				}
			}
			return createdRef;
		}

		#endregion Service Methods

		#region Fields

		/// <summary>
		/// This model serves the Launcher and transaction calls, while SetParent works on the
		/// entity's own model.
		/// </summary>
		private IModelEx myModel;
		// Batch move flag is used for speeding up performance.
		private bool myBatchMoveFlag = false;

		#endregion Fields
	}
}
