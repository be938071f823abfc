/*
 * Builds the "go to hyperlink" menu entries for an element. The outer dynamic action asks the
 * hyperlink manager for the links of the real subject and wraps each link in a nested dynamic
 * action. That nested action finds the diagrams that reference the link target and offers a single
 * go-to entry or a group with one entry per diagram. A shared counter, reset on each Actions call
 * and advanced through a delegate, gives every generated action its priority and its "$hyperlinks"
 * id number, so entries keep the order in which they were built. Every leaf action is enabled only
 * when the "license.hyperlink" feature is allowed, and it navigates in PostApply rather than in
 * Apply.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.HyperLinks.Actions
{
	/// <summary>
	/// Container dynamic action whose own Apply does nothing; the menu it yields comes from
	/// Actions, capped at myMaxActionCount link entries plus one "more" entry.
	/// </summary>
	internal class HyperLinkGoToActions : BaseDiagramAction, IDynamicAction
	{
		#region private fields

		//~*~*~*
		//local delegate type declaration
		internal delegate int IncrementCounterDelegate();

		/// <summary>
		/// accociated with GOTO HYPERLINK 1st level UI entry action ('Go to HyperLink -->')
		/// </summary>
		private IncrementCounterDelegate myIncrementDelegate;

		/// <summary>
		/// max number of GOTO actions is equal to 20
		/// </summary>
		private int myMaxActionCount = 20;
		/// <summary>
		/// Running number for priorities and ids of generated actions; Actions sets it back to 0
		/// before building, so the starting value here does not carry into any menu built by
		/// Actions.
		/// </summary>
		private int myGlobalCounter = 10;
		#endregion

		#region Ctor
		public HyperLinkGoToActions(AbstractAction.ActionInitializer initializer) : base(initializer)
		{
			// The delegate is handed to each nested dynamic action so their priorities continue
			// from this instance's counter instead of restarting.
			myIncrementDelegate = new IncrementCounterDelegate(increment);
		}
		#endregion

		#region Methods

		#region IAction Implemetation
		/// <see cref="Elrevia.Together.OpenAPI3.Actions.IAction.Apply" />
		public override bool Apply(IActionContext context)
		{
			// Reports false; only the actions returned by Actions carry out navigation.
			return false;
		}

		#endregion IAction Implemetation

		#region Dynamic Action Implementation

		/// <see cref="IDynamicAction.Actions" />
		public IAction[] Actions(IActionContext context)
		{
			ArrayList arrGoToHyperLinkActions = new ArrayList();
			// Restarting at 0 gives the first link priority 0 and id "$hyperlinks0" on every
			// rebuild of the menu.
			myGlobalCounter = 0;
			int iActionsCount = 0;
			// With no resolvable subject, the loop is skipped and an empty array is returned.
			Elrevia.Together.OpenAPI3.Model.Elements.Element subject = GetRealSubject(context);
			if (subject != null)
			{
				#region Stage I —> Apply 'Goto Hyperlink Actions'.

				IUrlItemEnumeration enumUrlItems = HyperlinkManagerAccess.HyperlinkManager.GetHyperlinks(subject);
				while (enumUrlItems.hasMoreElements())
				{
					IUrlItem url = enumUrlItems.next();
					IAction action = CreateGoToHyperLinkAction(url);
					if (action != null)
					{
						iActionsCount++;
						// Only the first 20 non-null link actions are kept; when a 21st arrives it
						// is dropped and the "more" entry is added instead, then enumeration
						// stops.
						if (iActionsCount <= myMaxActionCount)
							arrGoToHyperLinkActions.Add(action);
						else
						{
							// The dropped 21st action has already consumed a counter value, so
							// with links numbered 0 to 20 the "more" entry gets priority 21 and id
							// "$hyperlinks22".
							arrGoToHyperLinkActions.Add(CreateGoToMoreAction());
							break;
						}
					}
				}

				#endregion
			}
							
			// Copies the list into a typed array of exactly the collected length; an empty list
			// gives a zero-length array.
			IAction[] retVal = new IAction[arrGoToHyperLinkActions.Count];
			arrGoToHyperLinkActions.CopyTo(0, retVal, 0, arrGoToHyperLinkActions.Count);
			return retVal;
		}
		#endregion

		private IAction CreateGoToHyperLinkAction(IUrlItem urlItem)
		{
			// Priority is the current counter value, read before the increment below, so priority
			// and id suffix match for the same link.
			ActionUIDescriptor descriptor = new ActionUIDescriptor(urlItem.ActionGroup, myGlobalCounter);
			
			//--------------------------				
			descriptor.SetUIResourceText(ActionUIResource.ACTION_UI_RESOURCE_TEXT, urlItem.Text, null);
			descriptor.SetUIResourceImage(ActionUIResource.ACTION_UI_RESOURCE_MENU_IMAGE, urlItem.Image, null);				
			//--------------------------

			string strId = "$hyperlinks" + myGlobalCounter++;
			// The id uses the pre-increment value, so the first link is "$hyperlinks0" and the
			// counter moves to 1.
			AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer(strId, descriptor);

			initializer.UseAreas.Add(ActionUseArea.USE_AREA_SUBJECT_BROWSER);
			initializer.UseAreas.Add(ActionUseArea.USE_AREA_DIAGRAM);
			//-------------------

			//------------------------
			StringEnumerator enumSubjMetaclasses = GetSubjectMetaclasses();
			//
			while (enumSubjMetaclasses.MoveNext())
				initializer.Subjects.Add(enumSubjMetaclasses.Current);

			// Navigation is not decided here; the returned dynamic action resolves the link target
			// each time its own Actions is called.
			return new HyperLinkGoToReferenceDynamicAction(initializer, urlItem, this.myIncrementDelegate);
		}
		//--------------------
		//
		private IAction CreateGoToMoreAction()
		{
			//--------------
			//
			string strActionId = "$hyperlink.more";
			// Post-increment: the descriptor takes the current value and the id below takes the
			// next one, so priority and id suffix differ by one.
			ActionUIDescriptor descrEntryAction = new ActionUIDescriptor(strActionId, myGlobalCounter++);
			
			descrEntryAction.SetUIResourceText(ActionUIResource.ACTION_UI_RESOURCE_TEXT, "dcm_text_hyperlinks_more", ResProvider);

			// The descriptor was built from the earlier string, so reassigning it here only
			// changes the id given to the initializer.
			strActionId = "$hyperlinks" + myGlobalCounter;

			AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer(strActionId, descrEntryAction);
			initializer.UseAreas.Add(ActionUseArea.USE_AREA_SUBJECT_BROWSER);
			initializer.UseAreas.Add(ActionUseArea.USE_AREA_DIAGRAM);

			//-------------------------
			return new HyperLinkGoToMoreAction(initializer);
		}

		#region Helper Routines				
		//-------------
		//
		private IResProvider ResProvider
		{
			get
			{
				// Evaluated on each access; the "more" text key is resolved through whatever
				// provider this call returns.
				return ResourcesAccess.ResManager.CallerResourceProvider();
			}
		}

		//--------------
		//
		private int increment()
		{
			// Returns the value before incrementing, so callers get 0, 1, 2 and so on after a
			// reset.
			return myGlobalCounter++;
		}
		#endregion

		#endregion Methods

		#region Nested Classes

	    /// <summary>
	    /// Leaf action for a link with no diagram to show; it hands navigation to the URL item
	    /// itself.
	    /// </summary>
	    internal class HyperLinkGoToAction : AbstractAction
	    {
	        private IUrlItem myUrl;

            public HyperLinkGoToAction(ActionInitializer initializer, IUrlItem url) : base(initializer)
	        {
	            myUrl = url;
	        }

	        #region IAction
	        /// <see cref="AbstractAction.CanApply" />
	        public override bool CanApply(IActionContext context)
	        {
	            bool bVal = false;

	            // The base check runs only when the license feature is allowed, so without it the
	            // action is never applicable.
	            if (LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.hyperlink"))
	            {
	                #region HYTEAY66821
	                //If license for Hyperlink available Make applicable even if subject is in units  (HYTEAY66821)
	                bVal = base.CanApply(context);
	                #endregion
	            }

	            return bVal;
	        }

			/// <see cref="AbstractAction.Apply" />
			public override bool Apply(IActionContext objContext)
			{
				// Reports false; the jump happens in PostApply.
				return false;
			}

			/// <see cref="AbstractAction.PostApply" />
			public override void PostApply(IActionContext context)
	        {
                // Delegates to the URL item, which decides how to open its target with the given
                // context.
                myUrl.GoTo(context);
	        }

	        #endregion
	    }

        /// <summary>
        /// Per-link submenu builder; it maps the link target to the reference collections
        /// (diagrams) that show it and caps the result at 25 entries.
        /// </summary>
        internal class HyperLinkGoToReferenceDynamicAction : ShowOnDiagramDynamicAction
	    {
	        #region private members

	        //~*~*~
	        //
            private const int MAX_ACTION_COUNT = 25;

	        /// <summary>
	        /// associated with URL item
	        /// </summary>
	        private IUrlItem myUrl;

	        /// <summary>
	        /// associated with URL item determined by URL
	        /// </summary>
            private Entity myGotoElement;

            /// <summary>
            /// Points at the outer action's increment method; each call advances the shared counter
            /// in that outer instance.
            /// </summary>
            private IncrementCounterDelegate myIncrementDelegate;
	        #endregion

	        #region Ctor

            public HyperLinkGoToReferenceDynamicAction(AbstractAction.ActionInitializer initializer, IUrlItem url, IncrementCounterDelegate counterDelegate)
	            : base(initializer, true)
	        {
	            myIncrementDelegate = counterDelegate;
	            myUrl = url;
	            // Resolved once here, but Actions resolves the target again on each call.
	            myGotoElement = HyperlinkManagerAccess.HyperlinkManager.GetElement(myUrl.Url) as Entity;
	        }
	        #endregion

            #region IDynamicAction Implementation

            /// <see cref="Elrevia.Together.OpenAPI3.Actions.IDynamicAction.Actions" />
	        public override IAction[] Actions(IActionContext context)
	        {
                // A URL that does not resolve to an Entity gives null here, which leads to the
                // plain go-to entry below.
                Entity subject = HyperlinkManagerAccess.HyperlinkManager.GetElement(myUrl.Url) as Entity;
	            Hashset setOfEntities = new Hashset();

	            if (subject != null)
	            {
	                // Gathering into a set means each collection appears at most once however many
	                // references it holds to the entity.
	                setOfEntities.AddRange(findExistingRCThatContainsEntityReference(subject));
	            }

                //------------------------------
                //
	            ArrayList arrEntities = new ArrayList();

	            // When the target is itself a diagram it goes first and is removed from the set,
	            // so it is listed once and ahead of the diagrams that reference it.
	            if (subject is ReferenceCollection)
	            {
	                arrEntities.Add(subject);
	                setOfEntities.Remove(subject);
	            }

	            arrEntities.AddRange(setOfEntities);

	            //------------------------------
	            //create Actions
	            ArrayList arrActionForDiagrams = new ArrayList();

	            // No diagram found, or no resolvable target: one entry passing null entity, which
	            // becomes a plain HyperLinkGoToAction. Example: outer counter at 3 gives priority
	            // 183.
	            if (arrEntities.Count == 0)
	            {
	                arrActionForDiagrams.Add(CreateGoToHyperLinkActions(myUrl, null, null, 180 + myIncrementDelegate()));
	            }
	            else if (arrEntities.Count == 1)
	            {
	                // Exactly one diagram: a single entry jumping straight to it, with no submenu.
	                arrActionForDiagrams.Add(CreateGoToHyperLinkActions(myUrl, subject, (ReferenceCollection)arrEntities[0], 180 + myIncrementDelegate()));
	            }
	            else
	            {
	                // Several diagrams: a group captioned with the link text holds one entry per
	                // diagram; the group uses 180 plus the counter while its members use the bare
	                // counter values.
	                ActionGroup group = new ActionGroup("dynamic_references:" + myUrl.Url, 180 + myIncrementDelegate(), true, myUrl.Text, "$hyperlink");

	                foreach (ReferenceCollection diagram in arrEntities)
	                {
	                    string strCaptionText = getDynamicActionCaption(diagram);
                        // Each member calls the delegate again, so ids and priorities stay
                        // distinct across all entries built from the same outer counter.
                        arrActionForDiagrams.Add(CreateAction(subject, diagram, strCaptionText, group, myIncrementDelegate()));
	                }
				}

	            // Takes the smaller of 25 and the number of built entries; with 30 diagrams only
	            // the first 25 are returned.
	            int countActionsMax = MAX_ACTION_COUNT > arrActionForDiagrams.Count ? arrActionForDiagrams.Count : MAX_ACTION_COUNT;
	            IAction[] retVal = new IAction[countActionsMax];
	            arrActionForDiagrams.CopyTo(0, retVal, 0, countActionsMax);

				
	            return retVal;
	        }

	        /// <summary>
	        /// A null entity selects the plain URL action; otherwise a diagram-navigating action is
	        /// built for entity and rc.
	        /// </summary>
	        private IAction CreateGoToHyperLinkActions(IUrlItem urlItem, Entity entity, ReferenceCollection rc,  int priority)
	        {
                ActionUIDescriptor descriptor = new ActionUIDescriptor(urlItem.ActionGroup, priority);
                //--------------------------
                descriptor.SetUIResourceText(ActionUIResource.ACTION_UI_RESOURCE_TEXT, urlItem.Text, null);
                descriptor.SetUIResourceImage(ActionUIResource.ACTION_UI_RESOURCE_MENU_IMAGE, urlItem.Image, null);

                //--------------------------
                string strId = "$hyperlinks" + priority;
                // The id reuses the priority, for example "$hyperlinks183" for priority 183.
                ActionInitializer initializer = new ActionInitializer(strId, descriptor);

                initializer.UseAreas.Add(ActionUseArea.USE_AREA_SUBJECT_BROWSER);
                initializer.UseAreas.Add(ActionUseArea.USE_AREA_DIAGRAM);

                //------------------------
                StringEnumerator enumSubjMetaclasses = GetSubjectMetaclasses();

                while (enumSubjMetaclasses.MoveNext())
                    initializer.Subjects.Add(enumSubjMetaclasses.Current);

                // The chosen type decides whether PostApply opens the URL or shows the entity on a
                // diagram.
                if (entity == null)
                    return new HyperLinkGoToAction(initializer, urlItem);
                else
                    return new HyperLinkGoToReferenceAction(initializer, entity, rc);
	        }

            /// <see cref="AbstractAction.CanApply" />
	        public override bool CanApply(IActionContext context)
	        {
	            bool bVal = false;

	            if (LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.hyperlink"))
	            {
	                bVal = base.CanApply(context);
	            }

	            return bVal;
	        }

			/// <see cref="AbstractAction.PostApply" />
			public override void PostApply(IActionContext context)
	        {
	        }
            #endregion

            #region Helper Methods

            /// <summary>
            /// get the action Caption for the GOTO composite 
            /// </summary>
            protected string getDynamicActionCaption(Reference reference)
            {
                string name;

                // The caption prefix comes from the element that owns the reference's collection,
                // not from the reference itself.
                Entity owner = ((Element)reference.getReferenceCollection()).getParent();

                // A project owner contributes only its "$name"; any other owner contributes its
                // "$qualified_name".
                if (((Element) owner).getMetaInfo().TheMetaType == "mt:Project")
                {
                    name = ((PropertyMap) owner).getPropertyValue("$name") + ".";
                }
                else
                {
                    name = ((PropertyMap) owner).getPropertyValue("$qualified_name") + ".";
                }

                // Example: owner qualified name "pkg.sub" and collection name "Main" give
                // "pkg.sub.Main".
                return name + ((PropertyMap) reference.getReferenceCollection()).getPropertyValue("$name");
            }

            /// <summary>
            /// create the action to be placed in the action composite
            /// </summary>
            protected IAction CreateAction(Entity entity, ReferenceCollection diagram, string caption, IActionGroup group, int priority)
            {
                //~*~*~
                //
                ActionUIDescriptor descriptor = new ActionUIDescriptor(group, priority);
                //
                descriptor.SetUIResourceText(ActionUIResource.ACTION_UI_RESOURCE_TEXT,
                    caption, null);
                //
                descriptor.SetUIResourceImage(ActionUIResource.ACTION_UI_RESOURCE_MENU_IMAGE,
                    myUrl.Image, null);
                //~*~
                //
                AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer(getDynamicActionsIdPrefix() + priority, ActionKind.ACTION_KIND_PERFORMING, descriptor);

                // Use areas come from the base class here, unlike the fixed browser and diagram
                // areas used in CreateGoToHyperLinkActions.
                foreach (ActionUseArea useArea in getDynamicActionsUseAreas())
                {
                    initializer.UseAreas.Add(useArea);
                }

                //------------------------
                StringEnumerator enumSubjMetaclasses = GetSubjectMetaclasses();
                //
                while (enumSubjMetaclasses.MoveNext())
                    initializer.Subjects.Add(enumSubjMetaclasses.Current);

                return new HyperLinkGoToReferenceAction(initializer, entity, diagram);
            }
            #endregion
        }

	    /// <summary>
	    /// class to goto the Hyperlink
	    /// </summary>
	    internal class HyperLinkGoToReferenceAction : AbstractAction
	    {
	        #region private members
	        /// <summary>
	        /// associated with MetaType for with the ReferenceCollection
	        /// </summary>
	        private ReferenceCollection myDiagram;

	        /// <summary>
	        /// associated with entity refrenNced by the ReferenceCollection
	        /// </summary>
	        private Entity myEntity;
	        #endregion

	        #region Ctor
	        /// <summary>
	        /// Stores the target diagram and the entity to locate in it; they are the same object
	        /// when the link points at the diagram itself.
	        /// </summary>
	        public HyperLinkGoToReferenceAction(ActionInitializer initializer, Entity entity, ReferenceCollection diagram)
	            : base(initializer)
	        {
	            myDiagram = diagram;
	            myEntity = entity;
	        }
	        #endregion

            #region IAction

	        /// <see cref="AbstractAction.CanApply" />
	        public override bool CanApply(IActionContext context)
	        {
	            bool bVal = false;

	            if (LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.hyperlink"))
	            {
	                bVal = base.CanApply(context);
	            }

	            return bVal;
	        }

			/// <see cref="AbstractAction.Apply" />
			public override bool Apply(IActionContext objContext)
			{
				return false;
			}
	        
            /// <see cref="AbstractAction.PostApply" />
            public override void PostApply(IActionContext context)
            {
				// Clears the selection on the diagram currently in focus, if it is open, before
				// navigating elsewhere.
				ReferenceCollection focussedDiagram = context.Diagram;

				if (focussedDiagram != null)
				{
					IDiagram diagram = DiagramManagerAccess.Manager.getDiagram(focussedDiagram);
				
					if (diagram != null)
					{
						diagram.clearSelection();
					}
				}

				// Loads the collection's references first so the origin lookup below can find the
				// entity.
				if (! myDiagram.IsInitialized)
                    myDiagram.references();

                // Identity comparison: a link to the diagram itself simply opens it.
                if (myDiagram == myEntity)
                {
                    DiagramManagerAccess.Manager.openDiagram(myDiagram);
                }
                else
                {
                    // Finds the reference in the diagram whose origin is the entity; if none
                    // exists, nothing is shown and no error is raised.
                    Reference reference = myDiagram.FindReferenceForOrigin(myEntity);

                    if (reference != null)
                    {
                        DiagramManagerAccess.Manager.showElementOnDiagram(reference, true);
                    }
                }
            }
            #endregion
	    }
		
		/// <summary>
		/// This action show the Hyperlink More dlg 
		/// </summary>
		internal class HyperLinkGoToMoreAction : BaseDiagramAction
		{
			/// <summary>
			/// Entry that opens a dialog listing the element's hyperlinks beyond those shown in the
			/// menu.
			/// </summary>
			public HyperLinkGoToMoreAction(AbstractAction.ActionInitializer initializer) : base(initializer)
	        {} 

            #region IAction

			/// <see cref="AbstractAction.CanApply" />
			public override bool CanApply(IActionContext context)
	        {
	            bool bVal = false;

	            if (LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.hyperlink"))
	            {
	                bVal = base.CanApply(context);
	            }

	            return bVal;
	        }

	        /// <see cref="AbstractAction.Apply" />
	        public override bool Apply(IActionContext context)
            {
                bool bDone = false;

                // With no subject, no dialog is shown and Apply returns false.
                Element subject = context.Subject;

                if (subject != null)
                {
                    Entity owner = null;

                    // A selected reference is mapped to the entity it refers to; for other
                    // subjects the owner is the subject itself when it is an Entity and null
                    // otherwise.
                    if (subject is Reference)
                    {
                        owner = ((Reference)subject).getEntity();
                    }
                    else
                    {
                        owner = subject as Entity;
                    }
                    
                    // The dialog is disposed when this block exits, whichever path leaves it.
                    using (HyperLinksMoreDlg dlg = new HyperLinksMoreDlg(owner))
                    {
                        // Modal over the IDE main window; only OK proceeds, Cancel leaves bDone
                        // false.
                        if (dlg.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
                        {
                            IUrlItem gotoUrl = dlg.GotoUrl;
                            if (gotoUrl != null)
                            {
                                gotoUrl.GoTo(context);
                            }
                            // OK counts as done even when no URL was picked in the dialog.
                            bDone = true;
                        }
                    }
                }

                return bDone;
            }

	        #endregion
		}

        #endregion
	}
}
