namespace Elrevia.Together.Diagram.Basics.Actions
{
    using System.Collections;
    using Diagram=Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.OpenAPI3.Actions;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Actions.Utils;
    using Elrevia.Together.OpenAPI3.ModelView;
    using ModelElements=Elrevia.Together.OpenAPI3.Model.Elements;
    using ModelEnums=Elrevia.Together.OpenAPI3.Model.Enums;
    using ModelViewElements=Elrevia.Together.OpenAPI3.Model.Elements;
    using OpenAPI3Utils=Elrevia.Together.OpenAPI3.Model.Utils;

    /// <summary>
    /// Creates a model element of the given metaclass under the resolved parent, optionally stamps
    /// a stereotype and optionally creates a link between the new element's reference and a source
    /// or destination, then opens in-place name editing.
    /// </summary>
    public class BaseCreateNodeAction :
        BaseCreateAction,
        ICreateElementAction
    {
        public BaseCreateNodeAction(ActionInitializer initializer, string metaclassToCreate) : 
            this(initializer, metaclassToCreate, null, null)
        {
        }

        string myStereotype = null;
        string myLinkCreateActionID = null;
        private bool invokeInplace = true;
        /// <summary>
        /// A null stereotype or link action id disables that part; a non-null link action id makes
        /// this action reject contexts that already carry their own LINK_CREATE_ACTION.
        /// </summary>
        public BaseCreateNodeAction(ActionInitializer initializer, string metaclassToCreate, string stereotype, string linkActionId) 
            : base(initializer, metaclassToCreate)
        {
            this.myStereotype = stereotype;
            this.myLinkCreateActionID = linkActionId;
        }

        public override bool IsApplicable(IActionContext context)
        {
            // IsEnableNode will calls will be reseted if we do not clear these fields
            this.CreatedEntity = null;
            this.CreatedReference = null;

            // Only when the base check passes do the link rules below apply; a palette entry with
            // no link action at all is never applicable.
            bool result = base.IsApplicable(context);
            if (result)
            {
                // if there is link creation action specified,
                // check whether this action is applicable on the diagram
                bool fromContext = false;
                ICreateElementAction linkAction = GetLinkCreateAction(context, out fromContext);
                string metaclassToCreate = (linkAction != null) ? linkAction.ElementRegistrationClass : null;
                // A LINK_CREATE_ACTION supplied by the context belongs to some other link action,
                // so an action that defines its own link action steps aside rather than pairing
                // with a foreign one.
                if (fromContext && this.myLinkCreateActionID != null)
                {
                    // this action has its own defined link create action
                    // and the LINK_CREATE_ACTION created by context is from another link-create-action
                    // e.g.'CreateForwardAssociationRoleOnSequenceAction', 'CreateRevertAssociationRoleOnSequenceAction' 
                    // will give them self to context via LINK_CREATE_ACTION parameter
                    return false;
                }
                else if (metaclassToCreate != null)
                {
                    result = this.IsLinkCreationApplicable(context);
                }
                else if (context.UseArea == ActionUseArea.DIAGRAM_PALETTE)
                {
                    // With no link action, the palette is not a valid place for this action; other
                    // use areas keep the base result.
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Precondition: a link action must resolve, since it is dereferenced without a null check;
        /// callers reach this only after GetLinkCreateAction returned non-null.
        /// </summary>
        protected virtual bool IsLinkCreationApplicable(IActionContext context)
        {
            Reference source;
            Reference destination;
            // pass in falls to make sure it gets the source and dest. for context menues on elements in diagrams 
            // (when there are no selected diagram elements).
            this.ResolveSourceAndDest(context, out source, out destination, false);
            bool fromContext = false;
            ICreateElementAction linkAction = this.GetLinkCreateAction(context, out fromContext);
            // The link context is built with the same source and destination that are tested
            // below, so both checks see one consistent template and subject.
            IActionContext linkContext = this.CreateLinkContext(context, source, destination);
            return linkAction.CanAcceptSource(linkContext, source) && linkAction.CanAcceptDestination(linkContext, destination);
        }

        public override bool CanApply(IActionContext context)
        {
            bool result = false;
            IActionContext contextToApply = context;
            Entity realParent = GetRealParent(contextToApply);
            if (realParent != null)
            {
                if (myStereotype != null)
                {
                    // The stereotype goes into the context before canCreateChildEntity so the
                    // parent judges the element as it will actually be created.
                    AddElementPropertyToContext(contextToApply, "@stereotype", myStereotype);
                }
                try
                {
                    // A veto from the parent is treated as "cannot apply" and leaves the result
                    // false.
                    result = realParent.canCreateChildEntity(this.ElementRegistrationClass, contextToApply.Template);
                }
                catch (VetoException)
                {
                }
            }
            return result;
        }

        public override bool Apply(IActionContext context)
        {
            IActionContext contextToApply = context;
            bool result = false;
            // Both results are cleared first so a failed creation never leaves an element from an
            // earlier run for PostApply to show.
            this.CreatedEntity = null;
            this.CreatedReference = null;
            Entity realParent = this.GetRealParent(contextToApply);
            if (realParent != null)
            {
                if (myStereotype != null)
                {
                    AddElementPropertyToContext(contextToApply, "@stereotype", myStereotype);
                }
                result = this.CreateNode(realParent, contextToApply);
            }
            return result;
        }

        public override void PostApply(IActionContext context)
        {
            IActionContext contextToPostApply = context;
            base.PostApply(contextToPostApply);
            // Show inplace for newly created elements - if CreatedReference not null.
            // After show inplace for created element - show inplace for others elements
            // (create for it but not draw).
            ReferenceCollection diagram = contextToPostApply.Diagram;
            // CreatedEntity != null check should prevent problems in the case when
            // created location is not appropriate for the element
            if (CreatedEntity != null)
            {
                // On diagram surfaces the new reference is revealed and edited in place; in the
                // model view the tree node is edited instead.
                if ((contextToPostApply.UseArea == ActionUseArea.DIAGRAM) ||
                    (contextToPostApply.UseArea == ActionUseArea.DIAGRAM_WORKING_AREA) ||
                    (contextToPostApply.UseArea == ActionUseArea.DIAGRAM_PALETTE))
                {
                    // Only a reference that landed on the current diagram is shown; one placed on
                    // another collection, such as a default class diagram, is left alone.
                    if ((CreatedReference != null) && (diagram != null) &&
                        (CreatedReference.getReferenceCollection() == diagram))
                    {
                        Elrevia.Together.Diagram.Basics.Diagram.IDiagramDrawing diagramDrawing = Diagram.DiagramDrawingManagerAccess.Manager.getDiagram(diagram);
                        // A reference hidden by the diagram's filter stays invisible and gets no
                        // in-place editor.
                        if (!IsFilteredOnDiagram(diagramDrawing, this.CreatedReference))
                        {
                            // Unhide reference - during create reference created as invisible to do not draw in intermediate location
                            Diagram.DiagramDrawingManagerAccess.Manager.showElementOnDiagram(CreatedReference, false);
                            if (invokeInplace)
                                Diagram.DiagramDrawingManagerAccess.Manager.InplaceEditorManager.ShowInplaceEditor(CreatedReference, getShapeInplaceAdapter(contextToPostApply));
                        }
                    }
                }
                else if (contextToPostApply.UseArea == ActionUseArea.MODEL_VIEW)
                {
                    if (invokeInplace) 
                    {
                        // When the tree shows diagram content, the reference's node is edited;
                        // otherwise, or with no reference, the entity's node is edited.
                        int nodeID = ModelViewAccess.GetInstance().ModelViewTree.ShowDiagramContent && (CreatedReference != null) ?
                        CreatedReference.getUniqueName().getID() : CreatedEntity.getUniqueName().getID();
                        ModelViewAccess.GetInstance().ModelViewTree.EditNode(nodeID, getEditNodeHandler());
                    }

                }
            }

        }

        /// <summary>
        /// Null means the drawing manager's default in-place adapter; derived actions may supply
        /// one.
        /// </summary>
        protected virtual Diagram.ShapeInplaceAdapter getShapeInplaceAdapter(IActionContext context)
        {
            return null;
        }

        protected virtual EditNodeHandler getEditNodeHandler()
        {
            return null;
        }

        #region helper methods

        /// <summary>Finds parent where element should be created or null
        ///	in the case when element can't be created with any parent</summary>
        protected virtual Entity GetRealParent(IActionContext context)
        {
            Entity parent = GetRealSubject(context);
            if (parent == null)
                return null;
            //
            // From point of view of the UML semantic, such elements like
            // behavioral feature should be added in the Namespace, which is
            // classifier, but create actions are visible on diagrams as well, and we
            // can't create elements directly there - we should go up by main parent
            // in the case when diagram is subject
            Entity result = null;
            ModelElements.MetaInfo mi = parent.getModel().getMetaInfo(parent);
            // Diagrams cannot own model elements, so when the subject is a diagram the element is
            // created under the diagram's parent instead.
            if (mi != null && "Category_Diagram" == mi.TheMetaCategory)
            {
                result = parent.getParent();
            }
            else
            {
                result = parent;
            }
            return result;
        }

        /// <summary>Finds LINK_CREATE_ACTION to use with node.
        /// If LINK CREATE ACTION is not specified from context - looking for
        /// one defined in this action (myLinkCreateActionID).</summary>
        protected virtual ICreateElementAction GetLinkCreateAction(IActionContext context, out bool fromContext)
        {
            // A context-supplied link action takes precedence over the one named by this action's
            // own id.
            ICreateElementAction parameter = (ICreateElementAction)context.GetParameter("LINK_CREATE_ACTION");
            fromContext = (parameter != null);
            if (parameter == null && this.myLinkCreateActionID != null)
            {
                // An id that does not resolve to an ICreateElementAction yields null, meaning no
                // link is created.
                parameter = ActionsAccess.ActionRegistry.GetAction(this.myLinkCreateActionID) as ICreateElementAction;
            }
            return parameter;
        }

        /// <summary>Creates node with LINK from source, if source is defined</summary>
        /// <returns>if node created</returns>
        protected bool CreateNode(Entity parent, IActionContext context)
        {
            Entity template = context.Template;
            if (template == null)
            {
                template = ModelAccess.getInstance().createEntityTemplate();
            }
            // Marks the template so the model knows the entity comes from a create action.
            template.setObjectPropertyValue("CreateAction", bool.TrueString);
            this.CreatedEntity = this.CreateEntity(parent, this.ElementRegistrationClass, template, context);
            ReferenceCollection diagram = context.Diagram;
            // CreatedEntity != null check should prevent problems in the case when
            // created location is not appropriate for the element
            if (CreatedEntity != null && diagram != null)
            {
                // Reference creation, bounds and properties happen only when there is a diagram;
                // without one only the entity is created.
                bool skipLocation = false;
                Reference parentReference = ResolveParentReference(context, ref skipLocation);
                CreatedReference = CreateReference(CreatedEntity, parentReference);
                // Bounds are set before properties and before the link is made so later steps see
                // the final location.
                if (!skipLocation)
                {
                    // Set correct bounds to result reference before other actions - default
                    // bounds and setting LOCATION should do before
                    SetBoundsForCreatedReference(CreatedReference, context);
                }

                SetPropertiesForCreatedReference(CreatedReference, context);

                Elrevia.Together.OpenAPI3.Model.Elements.Reference reference = context.Subject as Elrevia.Together.OpenAPI3.Model.Elements.Reference;
                if(reference != null)
                {
                    Elrevia.Together.OpenAPI3.Model.Elements.Entity subjectEntity = reference.getEntity();
                    string metaclass = subjectEntity.getUniqueName().getMetaclass();
                    // Creating under a package or project subject also places the element on that
                    // container's default class diagram, if it has one.
                    if (metaclass == "Package" ||
                        metaclass == "Project")
                    {
                        Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection defaultDiagram = Elrevia.Together.OpenAPI3.Model.Utils.
                            ModelSearchHelper.FindDefaultClassDiagram(subjectEntity);
                        if (defaultDiagram != null)
                            CreateReference(CreatedEntity, defaultDiagram);
                    }
                }

                // Create link only after elements are created on diagrams - for cases, when target element
                // for after create link is not visible on the diagram and must be created.

                // If this is not action for link creation - create link and continue action execution pipeline.
                bool fromContext = false;
                // The link is created after all references exist, because the link's ends must
                // already be present on the diagram.
                ICreateElementAction linkAction = GetLinkCreateAction(context, out fromContext);
                if (linkAction != null)
                {
                    Elrevia.Together.OpenAPI3.Model.Elements.Reference source = null;
                    Elrevia.Together.OpenAPI3.Model.Elements.Reference destination = null;
                    ResolveSourceAndDest(context, out source, out destination, false);

                    IActionContext linkContext = CreateLinkContext(context, source, destination);
                    try
                    {
                        // A failing link must not undo the node creation, so every exception from
                        // the link action is swallowed.
                        linkAction.Apply(linkContext);
                    }
                    catch
                    {
                        //
                        // Ignore any exceptions
                    }
                }
            }
            // Success means an entity was created, even when no reference could be placed on a
            // diagram.
            return CreatedReference != null || CreatedEntity != null;
        }
        // Creates context for create link action, context fills with correct
        // filling for link context 
        private IActionContext CreateLinkContext(IActionContext context, Reference source, Reference destination)
        {
            Entity template = ModelAccess.getInstance().createEntityTemplate();
            // The link template is filled only when both ends are known; otherwise the link action
            // gets an empty template.
            if (source != null && destination != null)
            {
                Elrevia.Together.OpenAPI3.Model.Utils.TemplateHelper.CreateTemplateForLink(ref template, source.getEntity(), destination.getEntity());
            }

            Elrevia.Together.OpenAPI3.Model.Elements.Reference subject = ResolveLinkParent(source, destination);

            IActionContext linkContext = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext(context.UseArea, false);
            Hashtable parameters = new Hashtable();
            parameters["$diagram"] = context.Diagram;
            parameters["$diagramRegistrationClass"] = context.DiagramRegistrationClass;
            parameters["$subject"] = subject;
            parameters["Source"] = source;
            // A missing end is described by this action's own registration class, since that end
            // is the node being created.
            parameters["Sourceregclass"] = (source != null) ? source.getMetaInfo().TheRegistrationClass : this.ElementRegistrationClass;
            parameters["Destination"] = destination;
            parameters["DestinationRegClass"] = (destination != null) ? destination.getMetaInfo().TheRegistrationClass : this.ElementRegistrationClass;
            parameters["LINK_OUTGOING"] = context.GetParameter("LINK_OUTGOING");
            // Tells the link action which node action invoked it.
            parameters["NODE_CREATE_ACTION"] = this.Id;
            parameters["$template"] = template;
            ActionsAccess.ContextCreator.AddContextParameters(linkContext, parameters);
            return linkContext;
        }

        /// <summary>Resolves source and dest for link that must be created with node.</summary>
        /// <param name="onlyFromContext">If true - source or dest resolved only from
        /// context (selected diagram elements)</param>
        protected virtual void ResolveSourceAndDest(IActionContext context, out Reference source, out Reference destination, bool onlyFromContext)
        {
            source = (Reference)context.GetParameter("Source");
            destination = (Reference)context.GetParameter("Destination");
            if (!onlyFromContext)
            {            
            // LINK_OUTGOING is unboxed directly, so it must be present as a bool whenever
            // onlyFromContext is false.
            bool linkOutgoing = (bool)context.GetParameter("LINK_OUTGOING");
                if (linkOutgoing)
                {
                    // Outgoing means the link runs from the context's source to the new element.
                    destination = CreatedReference;
                }
                else
                {
                        source = CreatedReference;
                }
                
            }
        }

        /// <summary>Resolves parent for located link</summary>
        protected virtual Elrevia.Together.OpenAPI3.Model.Elements.Reference ResolveLinkParent(Reference source, Reference destination)
        {
            // The link is owned by its source reference; derived actions may choose another owner.
            return source;
        }

        #region  Entity operations

        // Can be overrided in descendant class to create multiple entity for one type or to
        // change any settings on created entity
        protected virtual Entity CreateEntity(Entity parent, string metaclass, Entity template, IActionContext context)
        {
            try
            {
                return parent.createChildEntity(metaclass, template);
            }
            catch(VetoException)
            {
                // Some old elements are not allwed under new package - but menu can be created
                // for them - create method can return null.
                return null;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Lets derived actions turn off in-place editing after creation; it is on by default.
        /// </summary>
        protected bool InvokeInplace
        {
            set { invokeInplace = value; } 
        }
    }
}
