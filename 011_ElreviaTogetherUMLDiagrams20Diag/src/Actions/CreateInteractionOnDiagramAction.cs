using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.DiagramExtensions;
using System;
using System.Windows.Forms;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
    // The reason of having this class is that the behaviour of SD diagrams 
    // is not the same as the defaut one: the reference/entity is aggregated 
    // to the Interaction but it should not be used in model analysis 
    // (otherwise, it will appear in the model tree)
    internal class CreateInteractionOnDiagramAction : BaseCreateNodeAction
    {
        public CreateInteractionOnDiagramAction(AbstractAction.ActionInitializer initializer)
           : base(initializer, "SD20_Interaction")
        {
        }

        public override bool CanApply(IActionContext context)
        {
            Entity interaction = InteractionModelHelper.GetInteraction(context.Diagram);

            // there is only one interaction on a diagram
            return (interaction == null && base.CanApply(context));
        }

        public override bool Apply(IActionContext context)
        {
            // create the interaction entity
            bool result = base.Apply(context);

            // Linking runs only when the base created an entity. The base result is returned
            // unchanged in both cases.
            if (CreatedEntity != null)
            {
                // add it to the interaction
                InteractionModelHelper.LinkReferenceCollectionToInteraction(context.Diagram, CreatedEntity);
                // Receive executions are linked to send invocations only after the reference
                // collection is attached to the new interaction.
                InteractionModelHelper.LinkReceiveExecutionsToSendInvocations(CreatedEntity);
            }
            return result;
        }
    }

    // The action used for ActionExecutionSpecification creation
    // this class has been overriden since the operator is Communication Diagram
    // and a new Action should be created
    class CreateActionExecutionSpecificationAction : BaseCreateNodeAction
    {
        public CreateActionExecutionSpecificationAction(AbstractAction.ActionInitializer initializer)
           : base(initializer, "SD20_ActionExecutionSpecification")
        {
        }

        /// <summary>
        /// This is hidden on communication diagrams only for geometric placement. Other use areas
        /// stay applicable there.
        /// </summary>
        public override bool IsApplicable(IActionContext objContext)
        {
            return base.IsApplicable(objContext) &&
                   (objContext.UseArea != ActionUseArea.GEOMETRICALLAY || !"CommunicationDiagram20".Equals(objContext.DiagramRegistrationClass));
        }

    }

    /// <summary>
    /// Overriden DiagramAction for this type of diagram.
    /// The basic reason is because we need to create the Interaction and an owned package
    /// </summary>
    class CreateInteractionDiagramAction : BaseCreateDiagramAction
    {
        /// <summary>
        /// The literal "uml20" must match the value of DiagramProperties.TopicId.
        /// </summary>
        public CreateInteractionDiagramAction(AbstractAction.ActionInitializer initializer, String metaclass)
            : base(initializer, metaclass, "uml20")// from DiagramProperties.TopicId, cannot do this from here
        {
        }

        public override bool Apply(IActionContext context)
        {
            // create the root folder
            Entity sdInteraction = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().createEntityTemplate();
            // The "create_interaction" flag travels in the "$template" context parameter. It is
            // added before base.Apply so the creation sees it.
            sdInteraction.setObjectPropertyValue("create_interaction", "yes");
            Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.AddContextParameter(context, "$template", sdInteraction);
            bool created = base.Apply(context);
            return created;
        }
    }

    class CreateFrameAction : BaseCreateNodeAction
    {
        public CreateFrameAction(AbstractAction.ActionInitializer initializer, String regClass)
            : base(initializer, regClass)
        {
        }

        public override bool IsApplicable(IActionContext objContext)
        {
            return base.IsApplicable(objContext) &&
                   (objContext.UseArea != ActionUseArea.GEOMETRICALLAY || !"CommunicationDiagram20".Equals(objContext.DiagramRegistrationClass));
        }

        /// <summary>
        /// Two checks apply. The clicked element must accept a mounting region, and the owner
        /// chosen by getApplicableParent must accept this frame's registration class. A veto from
        /// either disables the action.
        /// </summary>
        public override bool CanApply(IActionContext context)
        {
            Entity objSelected = GetRealParent(context);
            try
            {
                if (objSelected == null || !objSelected.canCreateChildEntity("SD20_Int_MountingRegion", null))
                {
                    return false; // n.b. We need to be able to create a child entity with which the selected item could be true
                }
                Entity parentEntity = getApplicableParent(objSelected);
                return parentEntity != null && parentEntity.canCreateChildEntity(ElementRegistrationClass, null);
            }
            catch (VetoException ve)
            {
                // Can never create child
                return false;
            }
        }
        /// <summary>
        /// This maps the clicked element to where a frame may live. A lifeline maps to its
        /// interaction, a mounting region to its frame, and an execution or invocation
        /// specification to the frame of its enclosing mounting region, or to the interaction when
        /// there is none. Any other metaclass gives null.
        /// </summary>
        protected Entity getApplicableParent(Entity parent)
        {
            string uniqueStr = parent.getUniqueName().getMetaclass();
            Entity result = null;
            if ("SD20_Lifeline".Equals(uniqueStr))
            {
                result = ModelSearchHelper.FindParentByMetaclass(parent, "SD20_Interaction", false);
            }
            else if ("SD20_Int_MountingRegion".Equals(uniqueStr))
            {
                result = InteractionModelHelper.GetFrameForMountingRegion(parent);
                // Frames nest only inside an operand. A mounting region whose frame is anything
                // else gives null, which disables creation.
                if (!"SD20_InteractionOperand".Equals(result.getUniqueName().getMetaclass()))
                {
                    return null;
                }
            }
            else if ("SD20_ExecutionSpecification".Equals(uniqueStr) ||
                "SD20_Int_InvocationSpecification".Equals(uniqueStr))
            {
                Entity mountingRegion = ModelSearchHelper.FindParentByMetaclass(parent, "SD20_Int_MountingRegion", false);
                if (mountingRegion != null)
                {
                    result = InteractionModelHelper.GetFrameForMountingRegion(mountingRegion);
                }
                else
                {
                    result = ModelSearchHelper.FindParentByMetaclass(parent, "SD20_Interaction", false);
                }
            }
            return result;
        }
        public override bool Apply(IActionContext context)
        {
            Entity parentWhereToCreateMR = GetRealParent(context);
            // This looks up the reference for the clicked element before "$subject" is replaced.
            // It becomes the parent of the mounting region reference created later.
            Reference parentRef = context.Diagram.FindReferenceForOrigin(parentWhereToCreateMR);

            Entity applicableParentEntity = getApplicableParent(parentWhereToCreateMR);
            if (applicableParentEntity == null)
            {
                return false;
            }
            Reference realParentRef = context.Diagram.FindReferenceForOrigin(applicableParentEntity);
            // Replacing "$subject" makes base.Apply create the frame under the interaction or
            // operand rather than under the clicked element.
            Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.AddContextParameter(context, "$subject", realParentRef);
            Entity newEntityTemplate = context.Template;
            if (newEntityTemplate == null)
            {
                // A template is made when none was supplied, so "original_parent" and the
                // post-create flag have somewhere to go.
                newEntityTemplate = parentWhereToCreateMR.getModel().createEntityTemplate();
                Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.AddContextParameter(context, "$template", newEntityTemplate);
            }

            // This records the clicked element on the template so the post-create step can tell
            // where the frame was really requested.
            newEntityTemplate.setObjectPropertyValue("original_parent", parentWhereToCreateMR);

            // post create performer: this will be called AFTER the frame is created, in CreateInteractionSimpleAction
            // this is useful to remove the mounting region which would be created somewhere randomly in the interaction (because of where the cursor is)
            // by the dialog of choosing under what to create it
            newEntityTemplate.setObjectPropertyValue("call_post_create_performer", "yes");

            bool result = base.Apply(context);
            if (!result)
            {
                return result;
            }
            // This runs only after the frame exists, because the mounting region is found from the
            // new frame.
            Reference mountingRegionReference = CreateMountingRegionReference(CreatedEntity, parentWhereToCreateMR, parentRef);

            // set the bounds on the reference of the mounting region. 
            // - If the mounting region reference is within an execution specification, the parentRef is not null and it should be empty
            // - otherwise, the mounting region is under the lifeline so the parentRef is null and we need to set runtime bounds form the context.
            if (mountingRegionReference != null)
            {
                object objBounds = context.GetParameter("$bounds");
                // A missing "$bounds" gives Rectangle.Empty, meaning location 0,0 and size 0x0.
                System.Drawing.Rectangle newBounds = objBounds != null ? (System.Drawing.Rectangle)objBounds : System.Drawing.Rectangle.Empty;
                SetBoundsForCreatedReference(mountingRegionReference, newBounds);
            }
            // This returns true once the frame exists, even if no mounting region reference was
            // made.
            return true;
        }
        protected Reference CreateMountingRegionReference(Entity frame, Entity origParent, Reference mrParentRef)
        {
            // The mounting region is the frame's region on the lifeline that encloses the clicked
            // element.
            Entity mountingRegionForFrame = InteractionModelHelper.GetMountingRegionForFrame(frame, ModelSearchHelper.FindParentByMetaclass(origParent, "SD20_Lifeline", true));
            return CreateReference(mountingRegionForFrame, mrParentRef);
        }
    }

    // the basic reason to override CombinedFragment is the extra question 'what type of combined fragment'
    // this applies for CommunicationDiagram as well since it will be held in an InteractionOperand, i.e. in a SequenceDiagram
    class CreateCombinedFragmentAction : CreateFrameAction
    {
        public CreateCombinedFragmentAction(AbstractAction.ActionInitializer initializer)
            : base(initializer, "SD20_CombinedFragment")
        {
        }

        public override bool Apply(IActionContext context)
        {
            // ask what type of combined fragment (operator)
            OperatorHolderTypeChooser dlg = new OperatorHolderTypeChooser();
            // "seq" is preselected.
            dlg.setValue("seq"); // default
            // On cancel, nothing has been created yet, so returning false leaves the model
            // untouched.
            if (dlg.ShowDialog(Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.MainIDEWindow) != DialogResult.OK)
            {
                return false;
            }

            if (!base.Apply(context))
            {
                return false;
            }
            if (CreatedEntity != null)
            {
                // The operator is read from the dialog only after the fragment itself was created.
                string type = dlg.getValue();
                // create the Operand Holder
                Entity entityTemplate = CreatedEntity.getModel().createEntityTemplate();
                // One template is shared by every operand, so each one triggers the post-create
                // performer.
                entityTemplate.setObjectPropertyValue("call_post_create_performer", "yes");
                // The operator holder is created before any operand.
                Entity opratorHolder = createOperatorHolder(CreatedEntity, type);
                if (opratorHolder == null)
                {
                    return false;
                }

                // create the default InteractionOperand
                Entity operand = CreatedEntity.createChildEntity("SD20_InteractionOperand", entityTemplate);
                if (operand == null)
                {
                    return false;
                }

                // for determined sequencing operators one should add two operands
                if (type.Equals("seq") ||
                    type.Equals("par") ||
                    type.Equals("alt") ||
                    type.Equals("strict"))
                {
                    // This second operand gives seq, par, alt and strict two operands in total.
                    // Any other operator string keeps a single operand.
                    Entity operand1 = CreatedEntity.createChildEntity("SD20_InteractionOperand", entityTemplate);
                    if (operand1 == null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private Entity createOperatorHolder(Entity combinedFragment, String type)
        {
            System.Collections.Hashtable op = new System.Collections.Hashtable();
            // The operator travels as the "operator" entry of the ElementProperties table on the
            // holder's template.
            op["operator"] = type;
            Entity entityTemplate = combinedFragment.getModel().createEntityTemplate();
            entityTemplate.setObjectPropertyValue("ElementProperties", op);
            return combinedFragment.createChildEntity("SD20_Int_OperatorHolder", entityTemplate);
        }
    }
}
