using System;
using System.Collections;
using Elrevia.Together.ModelPerformers.Basics;
using SCI = Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using VetoException = Elrevia.Together.OpenAPI3.Model.Elements.VetoException;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	/// <summary>
	/// Base performer for copying and moving elements that are backed by SCI code elements
	/// </summary>
	public abstract class SciPastePerformer : BasicPasteElementPerformer
	{
		#region member variables

		/// <summary>
		/// Holds the chain of signatures from the copied root down to the current node while
		/// TraverseNode recurses, so each child's key includes its ancestors.
		/// </summary>
		private Stack myStack = new Stack();
		/// <summary>
		/// Maps old element ID to its full path signature, filled by the traversal of the source
		/// tree.
		/// </summary>
		private Hashtable myOldElements2Signatures = new Hashtable();
		/// <summary>
		/// Maps full path signature to new element ID, filled by the traversal of the pasted tree;
		/// the two maps are joined on the signature.
		/// </summary>
		private Hashtable mySignatures2NewElements = new Hashtable();

		#endregion

		#region creation & destruction

		/// <summary>
		/// Constructor of the SciPastePerformer
		/// </summary>
		public SciPastePerformer()
		{
		}

		#endregion

		#region implements ICopyPerformer
		/// <summary>
		/// Determines whether it is possible to copy a element.
		/// </summary>
		/// <param name="element">The element is subject to be copied.</param>
		/// <param name="container">The element is subject to be copied to.</param>
		/// <param name="buffer">The clipboard buffer which has the <code>element</code> 
		/// and other elements that it refers to.</param>
		/// <returns>true, if it is possible to copy the <code>element</code>; false, otherwise.</returns>
		protected override bool CanCopy(Element element, Entity container,
			IClipboardBuffer buffer, Entity template)
		{
			// Copying uses the same rules as pasting: no library elements, same language, and the
			// container must accept the metaclass.
			return CanPaste(element, container, template);
		}
		/// <summary>
		/// Copies a element.
		/// </summary>
		/// <param name="element">The element is subject to be copied.</param>
		/// <param name="container">The element is subject to be copied to.</param>
		/// <param name="buffer">The clipboard buffer which has the <code>element</code> 
		/// and other elements that it refers to.</param>
		/// <param name="template">The template element</param>
		/// <returns>The new created element. If it is null, copy element failed. 
		/// CAUTION: Its internal (child) elements are added to the <code>container</code> by recursion.</returns>
		protected override Element Copy(Element element, Entity container,
			IClipboardBuffer buffer, Entity template)
		{
			// this is the return value
			Element returnValue = null;

			// fields
			Entity resultEntity = null;					// this is the thing, which is the return value

			// locals
			Entity entitySubject = GetEntity(element);
			Reference subjectReference = element as Reference;	// not null if refence
			// A template carrying a ParentReference means the element was embedded through a
			// reference, so a reference is rebuilt at the target.
			Reference parentReference = (template==null)? null: template.getObjectPropertyValue("ParentReference") as Reference; // not null if embedded entity
            
			if (container != null)
			{
				SCI.SciContainer sciContainer = GetSciContainer(container, element);
				if (sciContainer != null)
				{
					SCI.SciElement sciSubject = SciUtils.FindCodeElement(entitySubject);
					if (sciSubject != null)
					{
						if (sciContainer.CanPaste(sciSubject, null, false))
						{
							// The code element is pasted first; the model node is bound to it
							// afterwards, so a failed SCI paste leaves the model unchanged and
							// returns null.
							SCI.SciElement insertedElement = sciContainer.Paste(sciSubject, null, false) as SCI.SciElement;
							if (insertedElement != null)
							{
                                string registrationClass = entitySubject.getPropertyValue("$registrationClass");
                                // Always bind new model element; don't reuse same one, otherwise we end
                                // up with two diagrams for the same namespace
								resultEntity = BindSciObject(container, insertedElement, registrationClass);

								// if originally a reference has been copied, create a reference of the
								// same type again.

								
								if (resultEntity != null)
								{
									// A veto on adding the reference is swallowed, and the bare
									// entity is returned in its place.
									if (parentReference != null) 
									{									
										try
										{
											Reference newReference = parentReference.addReference(resultEntity, GetTemplateForReference());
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
										catch (VetoException)
										{
										}
									}

									// fallback: new element
									if (returnValue == null)
									{
										returnValue = resultEntity;
									}

									// Runs only when a model node was bound, since
									// PostPasteElement dereferences the new entity.
									PostPasteElement(element, resultEntity, container, buffer);
								}
							}
						}
					}
				}
			}
			
			return returnValue;
		}

        /// <summary>
		/// creates a template for a reference that has been created on copying
		/// </summary>
		/// <returns></returns>
		protected virtual Reference GetTemplateForReference() 
		{
			return null;
		}

		#endregion
	
		#region implements IMovePerformer
		/// <summary>
		/// Determines whether it is possible to move a element into new container.
		/// </summary>
		/// <param name="element">The element is subject to be move.</param>
		/// <param name="container">The elements is subject to move to</param>
		/// <param name="template">not used here</param>
		/// <returns>true, if it is possible to move the <code>element</code> to another container; false, otherwise.</returns>
		protected override bool CanMove(Element element, Entity container, Entity template)
		{
			bool canMove = false;
            // Null element or container gives false rather than an exception.
            if (( element != null ) && ( container != null ) ) 
			{
				Entity newEntity = ModelSearchHelper.GetEntity(element);
				if (newEntity != null)
				{
					canMove = CanPaste(element, container, template);
				}
			}
			return canMove;
		}

		/// <summary>
		/// Determines whether it is possible to move a element into new container.
		/// 
		/// this method can only called from within 'CanMove()', if the caller is sure to have
		/// a null value in 'template' and ensures that the element is an Entity
		/// 
		/// </summary>
		/// <param name="element">The element is subject to be move.</param>
		/// <param name="container">The elements is subject to move to</param>
		/// <returns>true, if it is possible to move the <code>element</code> to another container; false, otherwise.</returns>
		protected bool SciCanMove(Element element, Entity container)
		{
			bool canMove = false;
			
			// get elements
			SCI.SciElement sciElement = SciHelper.FindSciElement(element);
			SCI.SciContainer sciContainer = null;
			// A project has no SCI element of its own, so its root namespace serves as the code
			// container.
			string regClass = container.getUniqueName().getMetaclass();

			// get container
			if ("Project" == regClass)
			{
				SCI.SciProject sciProject = SciHelper.FindSciProject(container);
				sciContainer = sciProject.RootNamespace;
			}
			else
			{
				sciContainer = SciHelper.FindSciElement(container) as SCI.SciContainer;
			}

			// evaluate
			if (sciContainer != null)
			{
				if (sciElement != null)
				{
					canMove = sciElement.CanMoveTo(sciContainer, null, false);
				}
			}
			
			return canMove;
		}

		/// <summary>
		/// Moves a element into new container.
		/// </summary>
		/// <param name="element">The element is subject to be move.</param>
		/// <param name="container">The element is subject to be move to.</param>
        /// <param name="template">The template element</param>
		/// <returns>the new created UniqueNameDescriptor describing the moved element</returns>
		protected override UniqueNameDescriptor Move(Element element, ref Entity container,
			Entity template)
		{
			UniqueNameDescriptor descriptor = null;
			try
			{
				// Keeps the container passed in, because the ref parameter is replaced below with
				// the entity that maps to the SCI container.
				Entity subject = container; // c.f. below
				Entity entity = ModelSearchHelper.GetEntity(element);
				if (entity != null)
				{
					SCI.SciContainer sciContainer = GetSciContainer(container, element);
					if (sciContainer == null)
					{
						return descriptor; 
					}
					// Writes back through ref, so the caller sees the real model container, for
					// example a package behind a reference collection.
					container = GetEntityContainer(sciContainer as SCI.SciObject, container);
				
					SCI.SciElement elem = SciUtils.FindCodeElement(element);
					if (elem == null)
					{
						return descriptor; 
					}
					SCI.SciElement resultSciElement = MoveSciElement(sciContainer, elem);
					if (resultSciElement == null)
					{
						return descriptor;
					}

					// Rebinds before the descriptor is built, since subclasses may read the new
					// SCI element through the model element.
					BindSciObject(element, resultSciElement);
					descriptor = CreateUniqueNameDescriptor(resultSciElement, element, container);

					PostMoveElement(element, entity, container, subject, template, descriptor);
				}
				
			}
			catch (Exception e)
			{
				// Any failure is logged and yields a null descriptor, which callers treat as a
				// failed move.
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			return descriptor;
		}

		/// <summary>
		/// Move an element in the model to a new container.
		/// As a subclass of <code>Move()</code>, the main purpose of this method is 
		/// to tell the subclass the real UniqueNameDescriptor of the new element with 
		/// the help of namespace mechanism(e.g. rename).
		/// </summary>
		protected abstract UniqueNameDescriptor CreateUniqueNameDescriptor(SCI.SciElement sciElement, Element element, Entity container);
		
		/// <summary>
		/// binds new create SCI element to the element
		/// </summary>
		protected abstract void BindSciObject(Element element, SCI.SciElement sciElement);
			
		/// <summary>
		/// customizable 'move' process
		/// </summary>
		protected SCI.SciElement MoveSciElement(SCI.SciContainer sciContainer, SCI.SciElement subject) 
		{
			try 
			{
				//try move as is
				if (subject.CanMoveTo(sciContainer, null, false))
				{
					// A direct move is preferred; cut and paste is only the fallback when the
					// element refuses a direct move.
					return subject.MoveTo(sciContainer, null, false);
				}
				else if (subject.CanCut() && sciContainer.CanPaste(subject, null, false))
				{
					//move is not posible as is, try cut and paste; the target is asked first, so
					//an element it refuses is not cut
					SCI.SciObject cutData = subject.Cut();
					if (cutData == null)
					{
						// After a cut that yields no data, the element may already be gone from
						// its old place; null is returned without restoring it.
						return null;
					}
					if (sciContainer.CanPaste(cutData, null, false))
					{
						return sciContainer.Paste(cutData, null, false) as SCI.SciElement;
					}
				}
			}
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			return null;

		}

		/// <summary>
		/// maps a sci container to an entity container
		/// </summary>
		protected virtual Entity GetEntityContainer(SCI.SciObject sciContainer, Entity container)
		{
			return SciHelper.FindModelNode(sciContainer) as Entity;
		}

		/// <summary>
		/// title says it all
		/// </summary>
		protected string getLocalizedMetaclassName(string regClass)
		{
			return ResManager.GetStringResource("MetaclassName", regClass);
		}
		#endregion

		#region subclassing
		/// <summary>
		/// Hook method, called after a copy (paste) operation.
		/// </summary>
		/// <param name="element">The element is copies.</param>
		/// <param name="newEntity">The new created element. If it is null, copy/paste element failed.</param>
		/// <param name="container">The element is subject to be copied to.</param>
		/// <param name="buffer">The clipboard buffer</param>
		protected virtual void PostPasteElement(Element element, Entity newEntity, 
			Entity container, IClipboardBuffer buffer)
		{
			Entity oldEntity = GetEntity(element);
			// The root mapping is registered before the children, so links that point at the
			// copied root can be redirected.
			buffer.setCreatedId(oldEntity.getUniqueName().getID(), 
				newEntity.getUniqueName().getID());
            
			// The maps are per-call scratch state; clearing them keeps entries from an earlier
			// paste from matching this one.
			myStack.Clear();
			myOldElements2Signatures.Clear();
			mySignatures2NewElements.Clear();

			string base_name = oldEntity.getPropertyValue("$qualified_name");
			// A qualified name without a dot means the source lives in the empty namespace, for
			// example "Foo" and not "pkg.Foo".
			bool sourceHasEmptyNamespace = ( base_name.LastIndexOf(".") == -1 );

			// The old tree must be traversed first, because the loop below reads both maps; the
			// empty-namespace variant is only needed on the new side.
			TraverseNode(oldEntity, true, buffer, false);
			TraverseNode(newEntity, false, buffer, sourceHasEmptyNamespace);

			IDictionaryEnumerator dicEnum = myOldElements2Signatures.GetEnumerator();
			while (dicEnum.MoveNext())
			{
				int oldID = (int)dicEnum.Key;
				string signature = dicEnum.Value as string;
				object obj = mySignatures2NewElements[signature];
				int newID = -1;
				if (obj != null)
				{
					newID = (int)obj;
				}
				// Old elements whose path has no match in the new tree keep no mapping; -1 and
				// other non-positive IDs are skipped.
				if (newID > 0)
				{
					buffer.setCreatedId(oldID, newID);
				}
			}

			// Dependency links are copied after the ID map is complete, so the buffer can resolve
			// their ends to new elements.
			CopyDependencyLinks(oldEntity, newEntity, buffer);
		}
		/// <summary>
		/// Hook method, called after a move operation.
		/// </summary>
		/// <param name="element">The moved element is subject to be copied.</param>
		/// <param name="entity">The new created entity. If it is null, move element failed.</param>
		/// <param name="container">The new element is subject to be moved to</param>
		/// <param name="target">The old element is subject to be moved to</param>
		/// <param name="template">The template element</param>
		/// <param name="descriptor">The new created UniqueNameDescriptor describing the moved element</param>
		protected virtual void PostMoveElement(
			Element element, 
			Entity entity, 
			Entity container, 
			Entity target, 
			Entity template,
			UniqueNameDescriptor descriptor)
		{
		}

		/// <summary>
		/// Copy the dependency links in oldEntity to newEntity
		/// </summary>
		protected void CopyDependencyLinks(Entity oldEntity, Entity newEntity, IClipboardBuffer buffer) 
		{
			EntityEnumeration enumeration = oldEntity.childEntities();
			while (enumeration.hasMoreElements()) 
			{
				Entity ent = enumeration.next();
				// Auto dependency links are skipped, presumably because they are derived from code
				// and would appear twice.
				if ("Dependency Link".Equals(ent.getUniqueName().getMetaclass()) == true &&
					!SciUtils.IsAutoDependencyLink(ent))  
				{
					try 
					{
						// A veto on one link only drops that link; the other links are still
						// copied.
						ModelAccess.getInstance().getCopyHelper().CopyTo(ent, newEntity, buffer, null);
					} 
					catch (VetoException )
					{
						
					}
				}
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// tries to map old model elements to new model elements, prerequisites are:
		/// 
		/// ! the element has been created at the new location !
		/// 
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="bIsOldEntity"></param>
		/// <param name="buffer"></param>
		/// <param name="sourceHasEmptyNamespace"></param>
		private void TraverseNode(Entity entity, bool bIsOldEntity, IClipboardBuffer buffer, bool sourceHasEmptyNamespace)
		{
			// get direct ChildEntities
			EntityEnumeration enumeration = entity.childEntities();
			while (enumeration.hasMoreElements()) 
			{
				Entity childEntity = enumeration.next();

				int id = childEntity.getUniqueName().getID();
				string[] signatures = GetSignatures(childEntity, (bIsOldEntity) ? false : sourceHasEmptyNamespace);
				foreach(string sig in signatures)
				{
					// A child's key is its parent's signature plus "//" plus its own, for example
					// "@Pkg//@Foo//@bar(int)"; only the direct parent is on top, and it is already
					// a full path.
					string fullSignature = (myStack.Count>0) ? (string)myStack.Peek()+"//"+sig: sig;
					myStack.Push(fullSignature);
									
					if(bIsOldEntity)
					{
						if(LinkHelper.IsLink(childEntity))
						{
							// Links inside the copied tree are recorded as outgoing links while
							// the old tree is walked.
							buffer.addOutgoingLink(id);
						}
						// When a node yields two signatures, the later one overwrites the earlier
						// for the same old ID.
						myOldElements2Signatures[id] = fullSignature;
					}
					else
					{
						mySignatures2NewElements[fullSignature] = id;
					}
					// The push and pop around the recursion keep the stack equal to the current
					// depth; a missing pop would corrupt every later key.
					TraverseNode(childEntity, bIsOldEntity, buffer, sourceHasEmptyNamespace);
					myStack.Pop();
				}
			}
		}

		/// <summary>
		/// returns the ancestor's name that is used for building de signature,
		/// additionally if supportEmptyNamespace is set to true, generalization and 
		/// implementation links will return a second signature that assumes the source model had an
		/// empty namespace...
		/// </summary>
		private string[] GetSignatures(Entity entity, bool supportEmptyNamespace)
		{
			string metaClassName = entity.getUniqueName().getMetaclass();

			string name = null;
			string nameWithoutNamespace = null;

			if("Operation".Equals(metaClassName))
			{
				SCI.SciMethod method = SciUtils.FindCodeElement(entity) as SCI.SciMethod;
				if(method!=null)
				{
					// Operations are keyed by their code signature, so overloads with the same
					// name stay apart.
					name = method.Signature;
				}
			}
			else
			{
				name = entity.getPropertyValue("$name");
				// WORKAROUND TO SUPPORT MODELS WITH AN EMPTY NAMESPACE
				if (supportEmptyNamespace) 
				{
					if (metaClassName == "Generalization Link" || metaClassName == "Implementation Link")
					{
						if (((Link)entity).Destination != null) 
						{ // dependency could be missing
							if (ModelSearchHelper.FindParentPackage(entity) == ModelSearchHelper.FindParentPackage((Entity)((Link)entity).Destination)) 
							{
								// ok, we've a link (generalization or implementation link)
								// within the same (possibly empty) namespace, 
								// try to get the name without namespace
								int pos = name.LastIndexOf(".");
								// Requires a dot that is neither the first nor the last character,
								// so "a.B" gives "B" while ".B" and "a." give no second name.
								if ((pos > 0) && (pos < name.Length - 1)) 
								{
									nameWithoutNamespace = name.Substring(pos + 1);
								}
							}
						}
					}
				}
				// END OF WORKAROUND TO SUPPORT MODELS WITH AN EMPTY NAMESPACE
			}
			string myORB = "@";
			if (nameWithoutNamespace == null) 
			{
				// A null name still becomes "@" followed by nothing, so unnamed siblings share one
				// key.
				return new string[] { myORB + name };
			} 
			else 
			{
				return new string[] { myORB + name, myORB + nameWithoutNamespace };
			}
		}
		
		#endregion

		#region helper methods
		private Entity BindSciObject(Entity sciContainer, SCI.SciElement objSciElement, string metaclass)
		{
			// Reuses a model node already bound to the SCI element; otherwise a new child of the
			// given metaclass is created.
			Element entity = SciHelper.FindModelNode(objSciElement);
			if (entity == null) 
			{
				Entity owner = GetContainer(sciContainer);
				if (owner != null) 
				{
					Entity newProperties = owner.getModel().createEntityTemplate();
					newProperties.setObjectPropertyValue("SciElement", objSciElement);
					try 
					{
						// A veto leaves the entity null, and the caller then returns null from
						// Copy.
						entity = owner.createChildEntity(metaclass, newProperties);
					}
					catch (VetoException )
					{
						// never veto
						
					}
				}
			}
			return entity as Entity;
		}

		/// <summary>
		/// maps virtual containers like REferenceCollection to real containers like Packages
		/// </summary>
		protected Entity GetContainer(Entity entity)
		{
			Entity container = null;

			if (entity != null) 
			{
				// A reference collection resolves only to an owning Package or Project; any other
				// owner gives null.
				if (entity is ReferenceCollection) 
				{
					Entity owner = entity.getParent();
					if (owner!=null)
					{
						string metaClassName = owner.getUniqueName().getMetaclass();
				
						if ("Package".Equals(metaClassName) || "Project".Equals(metaClassName)) 
						{
							container = owner;
						}
					}
				}
				else
				{
					container = entity;
				}
			}

			return container;
		}
		
		/// <summary>
		/// accepts both SciContainers and Model container (ref collections)
		/// </summary>
		protected virtual SCI.SciContainer GetSciContainer(Entity entity, Element pastedElement)
		{
			SCI.SciContainer sciContainer = null;
			if (entity == null) 
			{
				return sciContainer;
			}

			Entity bestContainer = null;

			if (entity is ReferenceCollection) 
			{
				Entity owner = entity.getParent();
				if (owner != null) 
				{
					string regClass = owner.getUniqueName().getMetaclass();
					if ("Package".Equals(regClass)) 
					{
						bestContainer = owner;
					} 
					else if ("Project".Equals(regClass)) 
					{
						// Pasting into a project's reference collection targets the project's root
						// package.
						sciContainer = SciUtils.GetProjectRootPackage(owner);
					}
				}
			}
			else // pasting to package or project
			{
                if (entity.getUniqueName().getMetaclass() == "Project")
                {
                    sciContainer = SciUtils.GetProjectRootPackage(entity);
                }
                else
                {
                    bestContainer = entity;
                }
			}
			
			if (sciContainer == null && bestContainer != null) 
			{
                // A Package owner is resolved to its code element only when no project root was
                // found.
                sciContainer = SciUtils.FindCodeElement(bestContainer) as SCI.SciContainer;
			}
							
			return sciContainer;
		}

		/// <summary>
		/// This method will return <code>true</code> if the <code>element</code> has the same
		/// language as the <code>container</code>.
		/// </summary>
		protected bool CheckForLanguages(Element element, Entity container)
		{
			bool isSameLanguage = false;
			Entity owner = GetContainer(container);
			if (owner != null)
			{
				string containerLanguage = owner.getPropertyValue("$language");
				// An element without a language never matches, even if the container has none
				// either.
				string elementLanguage = ModelSearchHelper.GetEntity(element).getPropertyValue("$language");
				if (elementLanguage != null && elementLanguage.Equals(containerLanguage))
				{
					isSameLanguage = true;
				}
			}
			return isSameLanguage;
		}
		
		/// <summary>
		/// This method will return <code>true</code> if the <code>element</code> does not belong 
		/// to a library.
		/// </summary>
		protected bool CheckForLibraryElement(Element element, 
			Entity container)
		{
			bool isMyLibraryElement = true;

			if ( LibraryUtils.IsLibraryElement( element ) 
				|| LibraryUtils.IsLibraryElement( container ) )
			{
				isMyLibraryElement = false;
			}
			return isMyLibraryElement;
		}

		/// <summary>
		/// returns true if the element can be pasted into the container
		/// </summary>
		protected virtual bool CanPaste(Element element, Entity container, Entity template)
		{
			bool canPaste = false;
			if (CheckForLibraryElement(element, container) && 
				CheckForLanguages(element, container)) 
			{
				// a project is not allowed to be moved/copied
				if(element.getUniqueName().getMetaclass() == "Project")
				{
					return false;
				}
			
				MetaInfo containerInfo = ModelAccess.getInstance().getMetaInfo(container);
				Entity subject = ModelSearchHelper.GetEntity(element);
				MetaInfo subjectInfo = ModelAccess.getInstance().getMetaInfo(subject);

				bool tryCreateChildEntity = true;
				// An extern element is never accepted into an interface container.
				if (containerInfo.TheMetaType == "mt:Interface" && 
					subject.getPropertyValue("$Extern") == Boolean.TrueString)
				{
					tryCreateChildEntity = false;
				}
				if (tryCreateChildEntity)
				{
					canPaste = container.canCreateChildEntity(subjectInfo.TheRegistrationClass, null);
				}
			}
			return canPaste;
		}

		/// <summary>
		/// detect cycles
		/// </summary>
		protected bool CheckPackages(Entity subject, Entity parent)
		{
			bool ok = false;
			if ((subject !=null) && (parent != null)) 
			{
				ok = true;
				while (parent != null) 
				{
					// Walks up from parent; finding subject there means the move would put a
					// package inside itself.
					if (parent.getUniqueName().getID() == subject.getUniqueName().getID()) 
					{
						ok = false;
						break;
					}
					parent = parent.getParent();
				}
			}
			return ok;
		}
		#endregion
	}
}
