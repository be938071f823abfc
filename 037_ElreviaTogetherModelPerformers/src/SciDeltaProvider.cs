/*
 * Listens for change events from the SCI model and records the affected elements in one reusable
 * SciDeltaImpl, which the update framework collects through startSavingChanges and
 * finishSavingChanges. attach registers the handler and marks the provider initialized, and
 * release undoes this and clears the delta and caches. A frozen delta marks a finished batch, so
 * the first change after freezing resets and clears it before recording. Changes arriving before
 * attach, or flagged as having no delta, trigger a total-update notification instead of delta
 * recording. Element-level deltas go through ProcessDelta, whole-project events through
 * ProcessProjectChange, and both also register parents so that containers are refreshed.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.SCI;

using Elrevia.SCI;

using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelPerformers
{
	public class SciDeltaProvider : DeltaProvider
	{
		/// <summary>
		/// Kept so release can unsubscribe the same delegate instance that registerChanged added.
		/// </summary>
		private SciChangeHandler mySciChangeHandler = null;
		private SciDeltaImpl mySciDelta = null;
		/// <summary>
		/// True only between attach and release; while false, changes request a total update and
		/// finishSavingChanges does nothing.
		/// </summary>
		private bool myInitializedFlag = false;

		public SciDeltaProvider()
		{
			mySciDelta = new SciDeltaImpl();
			// Starting frozen makes the first recorded change begin from a reset, empty delta.
			mySciDelta.freeze();
		}

        public int Priority
        {
            get
            {
                return 1;
            }
        }

		/// <summary>
		/// The flag is set even when no SCI model exists and no handler could be registered.
		/// </summary>
		public void attach()
		{
			registerChangeHandler();
			myInitializedFlag = true;
			mySciDelta.freeze();
		}

		public void release()
		{
            // fix for memory leak since SciModel is static now and the provider instance is always alive
            if (null != SciModelAccess.Model)
            {
                // The handler is removed before the event fires, so this provider is not among its
                // receivers.
                SciModelAccess.Model.Changed -= mySciChangeHandler;

                SciModelAccess.Model.FireChangeEvent();
            }

			mySciDelta.reset();

			mySciDelta.clear();

			// Cached project UINs and autodependencies are dropped together with the delta, so a
			// later attach starts without stale entries.
			ProjectUinCache.clearAll();
			AutodependencyCache.clearAll();

			mySciChangeHandler = null;

			myInitializedFlag = false;
		}

		public void clear()
		{
			mySciDelta.clear();
		}

		public ExternalDelta startSavingChanges()
		{
			if (mySciDelta == null) mySciDelta = new SciDeltaImpl();

			// A frozen delta holds a finished batch and is emptied before being handed out; an
			// unfrozen one is returned with the entries recorded since the last freeze.
			if( mySciDelta.isFrozen() )
			{
				mySciDelta.reset();    
				mySciDelta.clear();
			}

			return mySciDelta;
		}

		public void finishSavingChanges(ExternalDelta delta)
		{
			if (false == isInitialized())
				return; 

			// The cast assumes the delta came from startSavingChanges; freezing it makes the next
			// change or save start a fresh batch.
			SciModelAccess.Model.FireChangeEvent();
			((SciDeltaImpl)delta).freeze();
		}

		private void registerChangeHandler()
		{
			GlobalLog.Instance.Trace(
				5, 
				"Info", 
				"SciDeltaProvider", 
				this, 
				"Registering SciChangeHandler",
				"Registering SciChangeHandler");

			// Without a model, nothing is registered and the failure is logged at level 80 instead
			// of 5.
			if (SciModelAccess.Model != null)
			{
				mySciChangeHandler = new SciChangeHandler(SciChangeModelHandler);
				SciModelAccess.Model.Changed += mySciChangeHandler;

				GlobalLog.Instance.Trace(
					5, 
					"Info", 
					"SciDeltaProvider", 
					this, 
					"SciChangeHandler registered succesfully");
			}
			else
			{
				GlobalLog.Instance.Trace(
					80, 
					"Logic error", 
					"SciDeltaProvider", 
					this, 
					"Failed to register SciChangeHandler",
					"No SCI Model found, failed to register");
			}
		}

		private bool isInitialized()
		{
			return myInitializedFlag;
		}

		private void SciChangeModelHandler(IEnumerable projects)
		{
			GlobalLog.Instance.Trace(
				5, 
				"Info", 
				"SciDeltaProvider", 
				this, 
				"SciChangeModelHandler: Enter", 
				" (IEnumerable) projects = " + projects);

			if( false == isInitialized() )
			{
				requestTotalUpdate();
				
				return;
			}
            
			if( mySciDelta.isFrozen() )
			{
				// Reset and clear run under a lock on the delta so they happen as one step for any
				// other code that locks it.
				lock (mySciDelta)
				{
					mySciDelta.reset();
					mySciDelta.clear();
				}
			}

            // Set by any SciChangeNoDelta entry; the finally block then sends one total update per
            // call, even when processing of another entry throws.
            bool requestTotalUpdateOnException = false;

			try
			{
				IEnumerator projectsEnumerator = null;

				if (projects != null)
				{
					projectsEnumerator = projects.GetEnumerator();
				}
				else
				{
					GlobalLog.Instance.Trace(
						5, 
						"Info", 
						"SciDeltaProvider", 
						this, 
						"SciChangeModelHandler: (IEnumerable) projects==null");

					// The finally block still runs here, but the flag is false, so no total update
					// is sent.
					return;
				}

				if (null == projectsEnumerator)
				{
					GlobalLog.Instance.Trace(
						5, 
						"Info", 
						"SciDeltaProvider", 
						this, 
						"SciChangeModelHandler: projects.GetEnumerator() returned null");
					return;
				}

				while (projectsEnumerator.MoveNext())
				{
					SciProjectChange change = (SciProjectChange) projectsEnumerator.Current;
				
					switch (change.Kind)
					{
  						case SciChangeKind.SciChangeAdded :
  						case SciChangeKind.SciChangeRenamed :
  						case SciChangeKind.SciChangeDeleted :
						case SciChangeKind.SciChangeChanged :

							// A change with a delta is handled element by element; one without a
							// delta is handled as a whole-project event. Other kinds are ignored.
							if (null != change.Delta)
								ProcessDelta(change.Delta, change.Project);
							else
								ProcessProjectChange(change);
							break;
  						case SciChangeKind.SciChangeNoDelta :
  							requestTotalUpdateOnException = true;
							break;
					}
				}
			}
			finally
			{
                if (requestTotalUpdateOnException)
					requestTotalUpdate();
			}

			// The delta dump is logged only when the loop finishes without an exception.
			GlobalLog.Instance.Trace(
				5, 
				"Info", 
				"SciDeltaProvider", 
				this,
				"SciDeltaProvider processed the change, ok; see details.",
				mySciDelta.Dump());
		}

		private void requestTotalUpdate()
		{
			NotificationEventArgs e = new NotificationEventArgs(
				EVENT_CATEGORY.EXTERNAL_CHANGE_CATEGORY,
				MODEL_EVENTS.TOTAL_UPDATE,
				null);

			NotificationDispatcher.Instance.SendNotification(e);
		}

		/// <summary>
		/// True only for a library project with at least one dependant source project that the
		/// project manager supports; other kinds always yield false.
		/// </summary>
		private bool IsLibraryForSupportedProjects(SciProject project)
		{
			bool retVal = false;

			if (project.Kind == SciProjectKind.SciProjectKind_Library)
			{
				IEnumerator iEn = SciModelAccess.Model.GetDependants(project).GetEnumerator(); 

				while (iEn.MoveNext())
				{
					SciProject p = (SciProject)iEn.Current;

					if ((p.Kind == SciProjectKind.SciProjectKind_Source) &&
						ProjectManagerAccess.Instance.IsSupported(p.Name))
					{
						retVal = true;
						break;
					}
				}
			}

			return retVal;
		}

		private void ProcessProjectChange(SciProjectChange change)
		{
			// Deletions pass this filter even for unsupported projects, so model elements of any
			// removed project can be registered as deleted.
			if (
				ProjectManagerAccess.Instance.IsSupported(change.Project.Name) ||
				IsLibraryForSupportedProjects(change.Project) ||
				change.Kind == SciChangeKind.SciChangeDeleted
			)
			{
				switch (change.Kind)
				{
					case SciChangeKind.SciChangeAdded :
					{
						string projectUin = SciHelperAccess.SciHelper.getUin((SciElement)change.Project.RootNamespace);
						// The root namespace UIN identifies the project; dropping a pending
						// deletion first keeps a delete followed by a re-add from recording both.
						mySciDelta.unregisterDeleted(projectUin);
						mySciDelta.registerAdded(projectUin);
						if (change.Project.Kind == SciProjectKind.SciProjectKind_Library)
						{
							// A library gets a design-model package only when none with its UIN
							// exists yet, so repeated add events create no duplicates.
							bool isDesignModelLibrary = (null != DesignModelAccess.Model.FindByUid(projectUin));
							if (!isDesignModelLibrary)
							{
								DesignModelAccess.Model.CreatePackage(null, change.Project.Name, projectUin, change.Project.Name, true);
							}
						}

						break;
					}
					case SciChangeKind.SciChangeDeleted :
					{
						string packageUIN = Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.buildProjectPUIN(change.Project);

						Element orphanElement = null;
                        try
                        {
                            // The lookup runs with FindSciProjectPerformer blocked, and the
                            // finally block unblocks it even if findElement throws.
                            FindSciProjectPerformer.block();
                            orphanElement = ModelAccess.getInstance().findElement(packageUIN);
                        }
                        finally
                        {
                            FindSciProjectPerformer.unblock();
                        }

                        if (null != orphanElement)
                        {
                            // A project added earlier in the same batch is not also marked as
                            // deleted.
                            if (!mySciDelta.AddedContains(packageUIN))
                            {
							    mySciDelta.registerDeleted(packageUIN);
                            }
                        }
                        else
                        {
                            //this is leteral namespace
                            string pUIN;
                            // When no model element exists for the project's own UIN, the UIN of
                            // the other project kind is registered: a source project uses the
                            // library form, any other kind the source form.
                            if( change.Project.Kind == SciProjectKind.SciProjectKind_Source )
  							    pUIN = UniqueNameUtil.buildProjectPUIN_Library( change.Project.Name );
  						    else
  							    pUIN = UniqueNameUtil.buildProjectPUIN_Source( change.Project.Name );
						    //
						    // see Bugzilla 39496, 66520
						    //
						    if (!mySciDelta.AddedContains(pUIN))
						    {
							    mySciDelta.registerDeleted(pUIN);
						    }
                        }
						break;
					}
					case SciChangeKind.SciChangeChanged :
					{
						mySciDelta.registerChanged(change.Delta, (SciElement) change.Project.RootNamespace);
						break;
					}
					case SciChangeKind.SciChangeRenamed :
					{
						// The cached UIN is read before the cache entry is released, so the UIN
						// registered as changed is the one known before the rename.
						string projectPUIN = ProjectUinCache.getProjectUin(change.Project, change.Project.Kind);

						ProjectUinCache.releaseProject(change.Project, change.Project.Kind);
                        mySciDelta.registerChanged(projectPUIN);

						break;
					}
				}
			}
		}

		/// <summary>
		/// Makes three passes over changed, added and deleted elements; each element is wrapped in
		/// its own try, so one failure is logged and the rest are still processed.
		/// </summary>
		private void ProcessDelta(SciDelta delta, SciProject project)
        {
			//
			// register changed, new elements must be registered unconditionally! not only supported elements
			// otherwise, in containment-tree adapter, a newly added class would not show up
			//
			IEnumerator iEn = delta.Changed(SciDeltaObjectKind.SciElements).GetEnumerator();

			while (iEn.MoveNext())
			{
				try	{
					SciElement el = (SciElement) iEn.Current;

					if (false == el.Deleted)
					{
						if (el is SciParameter)
						{
							// A parameter is recorded through its owning element; an owner that is
							// not a SciElement is skipped.
							el = ((SciParameter) el).Owner as SciElement;

							//If Owner is not SciElement, then this is temporary parameter (for example Global scope function 'main (...)') and we simply skip it.
							if (null == el)
								continue;
						}
						
						delta.GetOldQualifiedName(el);

						mySciDelta.registerChanged(delta, el);
					
						if (el is SciMember)
						{
                            // Protect properties are now treated as class properties by suchannel
                            // so whenever a protect property acces:x is changed we needs to update class
							// Update "$interfaceConstructor" of the parent in case of del/add on interface bodies
							mySciDelta.registerChanged(delta, ((SciMember) el).ContainingClass);                            
						}
						else if (el is SciTypeDef)
						{
							mySciDelta.registerChanged(delta, el);
						}
						else if (el is SciClass)
						{
                            // Add class to change set so typedefs can be added to packages whose only content is a typedef
						    SciClass containingClass = ((SciClass) el).ContainingClass;
                            if (containingClass != null)
						        mySciDelta.registerChanged(delta, containingClass);

							bool elIsAssociationClass = SciUtils.IsAssociationClass((SciClass)el);
							bool itemHasStereotypeAssociationClass = false;
							// The SCI association-class state is compared with the metaclass of
							// the existing model node; with no node found, the model side counts
							// as not an association class.
							Entity item = SciHelperAccess.SciHelper.FindModelNode((SciObject)el) as Entity;

							if (null != item)
							{
								if ( "AssociationClass" == item.getUniqueName().getMetaclass() )
								    itemHasStereotypeAssociationClass = true;
							}

							// A mismatch is recorded as delete plus add, so the model node is
							// rebuilt with the other metaclass.
							if ((elIsAssociationClass) && (!itemHasStereotypeAssociationClass))
							{
								// class has become an asso class, del/add
								mySciDelta.registerDeleted(el);
								mySciDelta.registerAdded(el);
							}
							else if ( (!elIsAssociationClass) && itemHasStereotypeAssociationClass )
							{
								// asso class becomes class
                                mySciDelta.registerDeleted(el);
								((SciHelperEx)SciHelperAccess.SciHelper).setLinkedDescriptor(el, null);
								// Before re-adding, the linked descriptor is cleared and the
								// element is rebound with -1.
								SciHelperAccess.SciHelper.BindSciObjectAsLink((SciObject)el, -1);
								mySciDelta.registerAdded(el);
							}
						}
						else if (el is SciInheritance)
						{
							mySciDelta.registerChanged(delta, ((SciInheritance) el).Inheritor);
						}
					}
				}
				catch (Exception ex) {
					GlobalLog.Instance.TraceException("SciDeltaProvider", this, ex);
				}
			}

			iEn = delta.Added(SciDeltaObjectKind.SciElements).GetEnumerator();

			while (iEn.MoveNext())
			{
				try
				{
					SciElement el = (SciElement) iEn.Current;

					//
					// skip elements from other libs/projects
					//
					if ((el == null) || el.Deleted)
					{
					    continue;
					}

					switch (el.Kind)
					{
						case SciElementKind.OperationDef:
						case SciElementKind.SciField:
						case SciElementKind.SciMethod:
						case SciElementKind.SciCompoundMember:
						case SciElementKind.SciEnumMember:
						case SciElementKind.SciAttribute:
						case SciElementKind.SciReception:
						case SciElementKind.SciEvent:
							mySciDelta.registerAdded(el);
							// Adding a member also marks its containing class as changed, with the
							// extra true argument.
							mySciDelta.registerChanged(delta, ((SciMember)el).ContainingClass, true);
							break;
						case SciElementKind.OperationRealization:
							mySciDelta.registerAdded(el);
							mySciDelta.registerChanged(delta, ((SciInheritance) el).Inheritor);
							break;
                        //typedef must be handled same as classifiers
						case SciElementKind.SciClass:
						case SciElementKind.SciInterface:
						case SciElementKind.SciStruct:
						case SciElementKind.SciEnum:
						case SciElementKind.SciDelegate:
						case SciElementKind.SciAssociation:
						case SciElementKind.SciPackage:  // "nested" package
						case SciElementKind.SciNamespace:
						case SciElementKind.SciTypeDef:
						case SciElementKind.SciUnionTypedef:
						case SciElementKind.SciReference:
                        {
							SciElement pElement = null;

							int id = -1;
							
							// Climbs from the new element toward the nearest ancestor that already
							// has a model node: a class goes to its containing class or namespace,
							// a namespace to its parent or to the project at the root, and a
							// typedef to the namespace of its declaration. For example, new class
							// B inside new namespace N inside existing namespace M moves el to N,
							// finds M's id, and registers N as the added subtree root.
							while ((id < 0) && (null != el))
							{
								if (el is SciClass) {
									pElement = ((SciClass)el).ContainingClass;

									if (null == pElement) {
										pElement = ((SciClass)el).ContainingNamespace;
									}
								}
								else if (el is SciNamespace) {
									pElement = ((SciNamespace)el).ParentNamespace();

									if (null == pElement) {
										SciProject sciProject = ((SciNamespace)el).Project;
										id = getModelProjectId(sciProject);
										pElement = null;
									}
								}
								else if (el is SciTypeDef)
								{
									SciScope scope = ((SciTypeDef) el).ContainingScope;

									if (scope is SciNamespaceDeclaration)
									{
										pElement = ((SciNamespaceDeclaration) scope).Namespace;
									}
								}
								
								// When pElement stays null, id remains negative and el becomes
								// null, which ends the loop with nothing registered.
								if (null != pElement)
								{
									id = getModelNodeId(pElement);
								} 

								if (id < 0) {
									el = pElement;
								}
							}

							if (-1 != id)
							{
								mySciDelta.registerAdded(el);
							}
							break;
						}
						default:
                            break;
					} // switch
				}
				catch (Exception ex) {
					GlobalLog.Instance.TraceException("SciDeltaProvider", this, ex);
				}
			}

			iEn = delta.Deleted(SciDeltaObjectKind.SciElements).GetEnumerator();

			while (iEn.MoveNext())
			{
				try {
					SciElement el = (SciElement) iEn.Current;

					// An element with the same qualified name may still exist in the project, and
					// it is registered as added next to the deletion.
					SciElement aElement = FindNotdeletedInstance(el);

					if ((null != aElement) && (false == aElement.Deleted))
					{
						mySciDelta.registerAdded(aElement);
					}
	
					mySciDelta.registerDeleted(el);

					// A deleted member marks the unique name of its model node's parent as
					// changed, provided the member still has a model node.
					if (el is SciMember || el is SciCompoundMember) {
						Element modelNode = SciHelperAccess.SciHelper.FindModelNode((SciObject)el);
						if (null != modelNode) {
							Element parent = modelNode.getParent();
							mySciDelta.registerChanged(parent.getUniqueName().getUin());
						}
					} else if ((el is SciClass) || (el is SciTypeDef)) {
						// The containing namespace comes from the qualified name: "A.B.C" gives
						// "A.B", while a top-level "C" (no dot) gives "".
						String qName = el.QualifiedName;
						String containingNS = "";
						int index = qName.LastIndexOf(".");
						if (index > 0) containingNS = qName.Substring(0, index);
						SciNamespace nsNode = project.FindNamespace(containingNS);
						mySciDelta.registerChanged(delta, nsNode);
					}
				}
				catch (Exception ex) {
					GlobalLog.Instance.TraceException("SciDeltaProvider", this, ex);
				}
			}
		}

		/// <summary>
		/// Looks up the same qualified name with the finder for the element's kind; any other kind
		/// returns null.
		/// </summary>
		private SciElement FindNotdeletedInstance(SciElement deleted)
		{
			SciElement result = null;
			if ((deleted is SciMember) || (deleted is SciCompoundMember))
			{
				result = deleted.Project.FindMember(deleted.QualifiedName);
			}
			else if (deleted is SciClass)
			{
				result = deleted.Project.FindClass(deleted.QualifiedName);
			}
			else if (deleted is SciTypeDef)
			{
				result = deleted.Project.FindElement(deleted.QualifiedName);
			}

			return result;
		}

    
    /// <summary>
    /// These wrappers cast the shared SciHelper to SciHelperEx; a negative id is treated by
    /// ProcessDelta as having no model counterpart.
    /// </summary>
    int getModelNodeId(SciObject sciObject) {
      return ((SciHelperEx)SciHelperAccess.SciHelper).getModelNodeId(sciObject);
    }

    int getModelLinkId(SciObject sciObject) {
      return ((SciHelperEx)SciHelperAccess.SciHelper).getModelLinkId(sciObject);
    }

    int getModelProjectId(SciProject sciProject) {
      return ((SciHelperEx)SciHelperAccess.SciHelper).getModelProjectId(sciProject);
    }
	}
}
