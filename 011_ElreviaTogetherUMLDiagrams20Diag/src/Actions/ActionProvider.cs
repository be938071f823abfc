/*
 * Registers the actions for the SequenceDiagram20 diagram type with the base action provider. The
 * constructor hands the diagram id and group to the base, then calls RegisterActions, which adds
 * menu groups and then concrete action objects, and RegisterActionInfos, which ties action ids to
 * lists of subject types. Each private factory builds an ActionUIDescriptor naming a parent group
 * plus a number, wraps it in an ActionInitializer with an action id, an optional kind, use areas,
 * diagrams and subject types, and returns a concrete action built from it. The static string
 * arrays are shared subject lists, and several fields are references to the same array rather than
 * copies.
 */
using System;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Add;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Choose;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Select;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
	/// <summary>
	/// Provides actions in the Together for all actions that are related to Sequence Diagram 20.
	/// </summary>
    internal class ActionProvider : BaseActionExtensionProvider {

        /// <summary>
        /// Diagram type id passed to the base constructor, added to the Diagrams list of many
        /// initializers, used as the subject of the diagram-level action infos, and handed to the
        /// interaction-diagram and open-with-sequence actions; the same literal also appears as the
        /// first entry of several subject arrays, so changing this constant alone would not update
        /// those arrays.
        /// </summary>
        private const string DIAGRAM_ID = "SequenceDiagram20";

        /// <summary>
        /// Seven subject types for the $copy info; SUBJECTS_HYPERLINKS points at this same array,
        /// so any edit here also changes the subjects of the three hyperlink infos.
        /// </summary>
        private static string [] SUBJECTS_COPY= {
            "SequenceDiagram20",
            "SD20_ExecutionSpecification",
            "SD20_Lifeline",
            "SD20_StateInvariant",
            "SD20_ActionExecutionSpecification",
            "SD20_Int_InvocationSpecification",
            "SD20_Interaction"
        };

        /// <summary>
        /// Subject types for $cut; a separate array holding the same seven entries in the same
        /// order as SUBJECTS_COPY, so an edit to one does not reach the other.
        /// </summary>
        private static string [] SUBJECTS_CUT = {
            "SequenceDiagram20",
            "SD20_ExecutionSpecification",
            "SD20_Lifeline",
            "SD20_StateInvariant",
            "SD20_ActionExecutionSpecification",
            "SD20_Int_InvocationSpecification",
            "SD20_Interaction"
        };

        /// <summary>
        /// The plain $paste info gets only these four types; lifelines, execution specifications,
        /// invocation specifications and mounting regions are instead subjects of the
        /// $paste_with_anchor action built in CreatePasteWithAnchorAction.
        /// </summary>
        private static string[] SUBJECTS_PASTE = {
            "SequenceDiagram20",
            "SD20_ActionExecutionSpecification", // needed for the anchored paste action
            "SD20_StateInvariant",               // needed for the anchored paste action
            "SD20_Interaction"                   // needed for the anchored paste action
        };

        /// <summary>
        /// Two-entry list for $delete_from_view; SUBJECTS_ADD_AS_SHORTCUT refers to this same array
        /// and feeds both $add_as_shortcut and $navigate_to_element, so all three infos change
        /// together.
        /// </summary>
        private static string [] SUBJECTS_DELETE_FROM_VIEW= {
            "SequenceDiagram20",
            "SD20_Interaction"
        };


        /// <summary>
        /// Thirteen subject types for $delete, covering messages, operands, mounting links,
        /// interaction uses and constraints as well as the diagram and interaction;
        /// SUBJECTS_SHOW_ELEMENT_INFO and SUBJECTS_SHOW_HIDE refer to this same array, so adding a
        /// type here also widens $show_hide.
        /// </summary>
        private static string [] SUBJECTS_DELETE= {
            "SequenceDiagram20",
            "SD20_Lifeline",
            "SD20_ExecutionSpecification",
            "SD20_CombinedFragment",
            "SD20_StateInvariant",
            "SD20_ActionExecutionSpecification",
            "SD20_Message",
            "SD20_InteractionOperand",
            "SD20_Int_MountingLink",
            "SD20_Int_InvocationSpecification",
            "SD20_InteractionUse",
            "SD20_InteractionConstraint",
            "SD20_Interaction"
        };


        /// <summary>
        /// Static field initializers run in declaration order, so this alias reads
        /// SUBJECTS_DELETE_FROM_VIEW after that array is built; moving the line above the array it
        /// names would make it capture null.
        /// </summary>
        private static string [] SUBJECTS_ADD_AS_SHORTCUT=SUBJECTS_DELETE_FROM_VIEW;
        /// <summary>
        /// Same reference to SUBJECTS_DELETE, with the same ordering requirement as the alias
        /// above.
        /// </summary>
        private static string [] SUBJECTS_SHOW_ELEMENT_INFO=SUBJECTS_DELETE;

        /// <summary>
        /// Eleven element types for $hide; the diagram itself and SD20_Interaction are not listed,
        /// while SD20_Int_MountingRegion is, although it is absent from the delete list.
        /// </summary>
        private static string [] SUBJECTS_HIDE= {
            "SD20_Lifeline",
            "SD20_ExecutionSpecification",
            "SD20_CombinedFragment",
            "SD20_StateInvariant",
            "SD20_ActionExecutionSpecification",
            "SD20_Message",
            "SD20_InteractionOperand",
            "SD20_Int_MountingRegion",
            "SD20_Int_MountingLink",
            "SD20_InteractionUse",
            "SD20_InteractionConstraint"
        };

        /// <summary>
        /// Twelve types for $select_element_in_model_view; it matches SUBJECTS_DELETE except that
        /// SD20_Int_MountingLink is left out.
        /// </summary>
        private static string [] SUBJECTS_SELECT_IN_MODEL_VIEW= {
            "SequenceDiagram20",
            "SD20_Lifeline",
            "SD20_ExecutionSpecification",
            "SD20_CombinedFragment",
            "SD20_StateInvariant",
            "SD20_ActionExecutionSpecification",
            "SD20_Message",
            "SD20_InteractionOperand",
            "SD20_Int_InvocationSpecification",
            "SD20_InteractionUse",
            "SD20_InteractionConstraint",
            "SD20_Interaction"
        };

        /// <summary>
        /// Only the diagram type itself is a subject of $open_diagram.
        /// </summary>
        private static string [] SUBJECTS_OPEN_DIAGRAM= {
            "SequenceDiagram20"
        };

        /// <summary>
        /// Another reference to SUBJECTS_DELETE, declared after it so the initializer sees the
        /// built array rather than null.
        /// </summary>
        private static string [] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;

        /// <summary>
        /// Twelve types for $edit_custom_properties; it matches SUBJECTS_DELETE except that
        /// SD20_Message is left out.
        /// </summary>
        private static string [] SUBJECTS_EDIT_CUSTOM_PROPERTIES = {
            "SequenceDiagram20",
            "SD20_Lifeline",
            "SD20_ExecutionSpecification",
            "SD20_CombinedFragment",
            "SD20_StateInvariant",
            "SD20_ActionExecutionSpecification",
            "SD20_InteractionOperand",
            "SD20_Int_MountingLink",
            "SD20_Int_InvocationSpecification",
            "SD20_InteractionUse",
            "SD20_InteractionConstraint",
            "SD20_Interaction"
        };


        /// <summary>
        /// Holds the same eleven entries in the same order as SUBJECTS_HIDE but is its own array,
        /// so $show_elements_on_diagram and $hide can drift apart if only one is edited.
        /// </summary>
        private static string [] SUBJECTS_SHOW_ON_DIAGRAM= {
            "SD20_Lifeline",
            "SD20_ExecutionSpecification",
            "SD20_CombinedFragment",
            "SD20_StateInvariant",
            "SD20_ActionExecutionSpecification",
            "SD20_Message",
            "SD20_InteractionOperand",
            "SD20_Int_MountingRegion",
            "SD20_Int_MountingLink",
            "SD20_InteractionUse",
            "SD20_InteractionConstraint"
        };

        /// <summary>
        /// Thirteen element types for $rename_element; the diagram type is absent because renaming
        /// the diagram goes through the separate $rename_diagram info keyed on DIAGRAM_ID, and both
        /// mounting link and mounting region are included.
        /// </summary>
        private static string [] SUBJECTS_RENAME= {
            "SD20_Lifeline",
            "SD20_ExecutionSpecification",
            "SD20_CombinedFragment",
            "SD20_StateInvariant",
            "SD20_ActionExecutionSpecification",
            "SD20_Message",
            "SD20_InteractionOperand",
            "SD20_Int_MountingLink",
            "SD20_Int_MountingRegion",
            "SD20_Int_InvocationSpecification",
            "SD20_InteractionUse",
            "SD20_InteractionConstraint",
            "SD20_Interaction"
        };

        /// <summary>
        /// Reference to SUBJECTS_COPY used for $hyperlinks, $hyperlinks.dynamic and
        /// $hyperlink_to_new_diagram.
        /// </summary>
        private static string [] SUBJECTS_HYPERLINKS = SUBJECTS_COPY;
        /// <summary>
        /// Three types shared by the $create_message and $tie_frame infos; the $create_message
        /// action itself lists only lifeline and execution specification as subjects, so
        /// SD20_Int_InvocationSpecification appears only on the info side.
        /// </summary>
        private static string [] SUBJECTS_CREATE_MESSAGE_LINK = {
            "SD20_Lifeline","SD20_ExecutionSpecification", "SD20_Int_InvocationSpecification"
        };
        /// <summary>
        /// Nine types for both $create_note_link and $create_image_link; "Note" and "Image Node"
        /// are the only entries in the file without the SD20_ prefix.
        /// </summary>
        private static string [] SUBJECTS_CREATE_NOTE_LINK = {
            "SD20_Lifeline", "SD20_ExecutionSpecification","SD20_Int_InvocationSpecification","SD20_Int_MountingRegion","SD20_InteractionOperand","SD20_CombinedFragment","SD20_Message","Note","Image Node"
        };

        /// <summary>
        /// The base receives DIAGRAM_ID and the caller's group; groups and actions are registered
        /// before action infos, so by the time any info is added every group and action object of
        /// this provider already exists.
        /// </summary>
        public ActionProvider(string group) : base(DIAGRAM_ID,group) {
            this.RegisterActions();
            this.RegisterActionInfos();
        }


        /// <summary>
        /// Adds the six menu groups first and then each action; descriptors built later refer to
        /// these group ids by string, so a renamed group id must be changed both here and in every
        /// factory that names it.
        /// </summary>
        private void RegisterActions() {

            // Parent of the two open-interaction actions, which sit at 90 and 100 inside it.
            this.AddActionGroup(new ActionGroup("$group.interaction.open_with", 1));
            // Parent of the six lifeline select actions numbered 101 to 106; its caption comes
            // from this extension's resource provider.
            this.AddActionGroup(new ActionGroup("$group.interaction.select", 10, true, ActionExtensionProvider.ResProvider.GetString("Action.Group.Select.Caption")));
            // Parent of the three choose actions numbered 107 to 109, captioned from the same
            // resource provider.
            this.AddActionGroup(new ActionGroup("$group.interaction.choose", 11, true, ActionExtensionProvider.ResProvider.GetString("Action.Group.Choose.Caption")));
            // Nested under $diagram.basic.create_new; holds the execution occurrence, combined
            // fragment, state invariant, action execution specification and interaction occurrence
            // creators.
            this.AddActionGroup(new ActionGroup("$group.interaction.add1_in_add", 12, "$diagram.basic.create_new"));
            // Also under $diagram.basic.create_new; holds the add-lifeline-class,
            // add-message-operation and add-message-constructor actions at 110, 120 and 130.
            this.AddActionGroup(new ActionGroup("$group.interaction.add2_in_add", 13, "$diagram.basic.create_new"));
            // This group id is the same string as the message action id and its action info, and
            // it is passed to CreateLifelineWithLinkAction below, so the lifeline-with-link
            // descriptor lands in this group under the parent $create.
            this.AddActionGroup(new ActionGroup("$create_message", 2110, true, ActionExtensionProvider.ResProvider.GetString("menu_text_create_message20"), "$create"));
            // The anchored paste is added before the creation actions; its subjects differ from
            // those of the plain $paste info.
            this.AddAction(CreatePasteWithAnchorAction());
            this.AddAction(this.CreateInteractionDiagramAction());
            this.AddAction(CreateInteractionAction());
            this.AddAction(this.CreateLifelineAction());
            this.AddAction(this.CreateExecutionOccurenceAction());
            this.AddAction(this.CreateCombinedFragmentAction());
            this.AddAction(this.CreateInteractionOperandAction());
            this.AddAction(this.CreateStateInvariantAction());
            this.AddAction(this.CreateActionExecutionSpecificationAction());
            this.AddAction(this.CreateMessageAction());
            this.AddAction(this.CreateInteractionOccurenceAction());
            // Tie-frame action works on combined fragments and interaction uses.
            this.AddAction(this.TieFrameAction());
            // The two open-with actions share one action class and differ only in the target
            // diagram type passed in.
            this.AddAction(OpenInteractionWithSequenceDiagramAction());
            this.AddAction(OpenInteractionWithCommunicationDiagramAction());
            // Six select actions, all HELPER kind and all limited to SD20_Lifeline.
            this.AddAction(SelectLifelinePartOnDiagramAction());
            this.AddAction(SelectLifelinePartInModelViewAction());
            this.AddAction(SelectLifelineTypeOnDiagramAction());
            this.AddAction(SelectLifelineTypeInModelViewAction());
            this.AddAction(SelectLifelineDecompositionOnDiagramAction());
            this.AddAction(SelectLifelineDecompositionInModelViewAction());
            // Three choose actions: two on lifelines and one on messages and invocation
            // specifications.
            this.AddAction(ChooseLifelinePartAction());
            this.AddAction(ChooseLifelineClassAction());
            this.AddAction(ChooseMessageOperationAction());
            // The add-operation and add-constructor actions reuse one class and are told apart by
            // a boolean flag.
            this.AddAction(AddLifelineClassAction());
            this.AddAction(AddMessageOperationAction());
            this.AddAction(AddMessageConstructorAction());
            // Toolbox variants use the same action classes as the context-menu creators above but
            // with $create as parent and toolbar and association-link use areas.
            this.AddAction(CreateLifelineFromToolboxAction());
            this.AddAction(CreateExecutionOccurenceFromToolboxAction());
            this.AddAction(CreateCombinedFragmentFromToolboxAction());
            this.AddAction(CreateStateInvariantFromToolboxAction());
            this.AddAction(CreateActionExecutionSpecificationFromToolboxAction());
            this.AddAction(CreateInteractionOccurenceFromToolboxAction());
            // The argument must equal the $create_message group id registered above; it becomes
            // both the descriptor parent and the prefix of the resulting action id.
            this.AddAction(CreateLifelineWithLinkAction("$create_message"));
        }

        /// <summary>
        /// Each ActionInfo pairs an action id with subject types, given either as one id string or
        /// as an array, with some calls adding a third argument of null or DIAGRAM_ID; the ids here
        /// name actions that are mostly not built in this file, such as cut, copy, delete and
        /// rename.
        /// </summary>
        private void RegisterActionInfos() {
            // register action infos
            this.AddActionInfo(new ActionInfo("$cut",
                                              SUBJECTS_CUT, null));
            this.AddActionInfo(new ActionInfo("$copy",
                                              SUBJECTS_COPY, null));
            this.AddActionInfo(new ActionInfo("$paste",
                                              SUBJECTS_PASTE, null));
            this.AddActionInfo(new ActionInfo("$delete",
                                              SUBJECTS_DELETE, null));
            this.AddActionInfo(new ActionInfo("$delete_from_view",
                                              SUBJECTS_DELETE_FROM_VIEW, null));
            // Pasting a shortcut is offered only with the diagram itself as subject.
            this.AddActionInfo(new ActionInfo("$paste_shortcut",DIAGRAM_ID));
            // Note creation passes DIAGRAM_ID as both the subject and the third argument, as do
            // the toolbox and image-node variants below.
            this.AddActionInfo(new ActionInfo("$create_note",DIAGRAM_ID,DIAGRAM_ID));
            this.AddActionInfo(new ActionInfo("$create_note_toolbox",DIAGRAM_ID,DIAGRAM_ID));
            // The cast to string picks the single-string constructor overload, since a bare null
            // would fit both the string and the array overloads; a second $create_note_link info
            // with element subjects is added near the end.
            this.AddActionInfo(new ActionInfo("$create_note_link",(string)null,DIAGRAM_ID));
            this.AddActionInfo(new ActionInfo("$create_image_node", DIAGRAM_ID, DIAGRAM_ID));
            this.AddActionInfo(new ActionInfo("$create_image_node_toolbox", DIAGRAM_ID, DIAGRAM_ID));
            // Same overload selection by cast as the note link above; $create_image_link is also
            // registered again later with SUBJECTS_CREATE_NOTE_LINK.
            this.AddActionInfo(new ActionInfo("$create_image_link", (string)null, DIAGRAM_ID));
            this.AddActionInfo(new ActionInfo("$add_as_shortcut",
                                              SUBJECTS_ADD_AS_SHORTCUT, null));
            // Navigation reuses the shortcut subject list, which is itself the delete-from-view
            // array.
            this.AddActionInfo(new ActionInfo("$navigate_to_element",
                                              SUBJECTS_ADD_AS_SHORTCUT, null));
            this.AddActionInfo(new ActionInfo("$open_diagram",
                                              SUBJECTS_OPEN_DIAGRAM, null));
            this.AddActionInfo(new ActionInfo("$show_elements_on_diagram",
                                              SUBJECTS_SHOW_ON_DIAGRAM, null));
            this.AddActionInfo(new ActionInfo("$rename_element",
                                              SUBJECTS_RENAME, null));
            // Diagram rename and update are offered only for the diagram type itself.
            this.AddActionInfo(new ActionInfo("$rename_diagram",DIAGRAM_ID));
            this.AddActionInfo(new ActionInfo("$update_diagram",DIAGRAM_ID));
            this.AddActionInfo(new ActionInfo("$select_element_in_model_view",
                                              SUBJECTS_SELECT_IN_MODEL_VIEW, null));
            this.AddActionInfo(new ActionInfo("$select_all",DIAGRAM_ID));
            // Hide and show-hide are registered with subjects only, without the trailing null the
            // neighbouring calls pass.
            this.AddActionInfo(new ActionInfo("$hide",
                                              SUBJECTS_HIDE));
            this.AddActionInfo(new ActionInfo("$show_hide",
                                              SUBJECTS_SHOW_HIDE));
            // All three hyperlink infos share the SUBJECTS_COPY array through SUBJECTS_HYPERLINKS.
            this.AddActionInfo(new ActionInfo("$hyperlinks",
                                              SUBJECTS_HYPERLINKS, null));
            this.AddActionInfo(new ActionInfo("$hyperlinks.dynamic",
                                              SUBJECTS_HYPERLINKS, null));

            this.AddActionInfo(new ActionInfo("$hyperlink_to_new_diagram",
                                              SUBJECTS_HYPERLINKS, null));
            this.AddActionInfo(new ActionInfo("$edit_custom_properties",
                                              SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));

            // Info for the message-drawing action; its subject list includes
            // SD20_Int_InvocationSpecification in addition to the action's own two subjects.
            this.AddActionInfo(new ActionInfo("$create_message",
                                              SUBJECTS_CREATE_MESSAGE_LINK));

            // Tie frame gets the message-link subjects here, while the TieFrameAction initializer
            // lists combined fragment and interaction use.
            this.AddActionInfo(new ActionInfo("$tie_frame",
                                              SUBJECTS_CREATE_MESSAGE_LINK));

            // Element subjects for note links and image links come from one shared nine-entry
            // array.
            this.AddActionInfo(new ActionInfo("$create_note_link",
                                              SUBJECTS_CREATE_NOTE_LINK));
            this.AddActionInfo(new ActionInfo("$create_image_link",
                                              SUBJECTS_CREATE_NOTE_LINK));
            // Composite ids join a link action id and a target action id, the same pattern
            // CreateLifelineWithLinkAction uses; for example $create_note_link plus $create_note
            // gives $create_note_link$create_note, registered for the diagram only.
            this.AddActionInfo(new ActionInfo("$create_note_link$create_note",
                                              DIAGRAM_ID));
            this.AddActionInfo(new ActionInfo("$create_image_link$create_image_node",
                                              DIAGRAM_ID));
        }

        /// <summary>
        /// Builds the paste-with-anchor action under the $edit parent; its caption and large icon
        /// come from the core resource provider and its description from this extension's provider,
        /// and the third descriptor argument is passed through as given.
        /// </summary>
        private IAction CreatePasteWithAnchorAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$edit", 30, 131158);
            d.SetUIResourceText(ActionUIResource.CAPTION, "menu_text_paste", ResManager.CoreResourceProvider());
            d.SetUIResourceText(ActionUIResource.DESCRIPTION, "Action.Description.Paste", ActionExtensionProvider.ResProvider);
            d.SetUIResourceImage(ActionUIResource.ICON_LARGE, "mn_paste", ResManager.CoreResourceProvider());

            // This initializer is built without an ActionKind argument, unlike the creation,
            // select and choose actions.
            AbstractAction.ActionInitializer pai = new AbstractAction.ActionInitializer("$paste_with_anchor", d);
            // Offered on the drawing surface, on the diagram and in the EXECUTE_END area.
            pai.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            pai.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            pai.UseAreas.Add(ActionUseArea.EXECUTE_END);

            // Limited to this diagram and to four anchor element types, none of which are in
            // SUBJECTS_PASTE apart from the shared diagram id.
            pai.Diagrams.Add(DIAGRAM_ID);
            pai.Subjects.Add("SD20_ExecutionSpecification");
            pai.Subjects.Add("SD20_Int_InvocationSpecification");
            pai.Subjects.Add("SD20_Lifeline");
            pai.Subjects.Add("SD20_Int_MountingRegion");
            return new PasteWithAnchorAction(pai);
        }

        /// <summary>
        /// Creates the action that makes a new sequence diagram, placed under
        /// $diagram.basic.create_other_diagram at 110.
        /// </summary>
        private IAction CreateInteractionDiagramAction() {

            ActionUIDescriptor d = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 110);
            AbstractAction.ActionInitializer cdi = new AbstractAction.ActionInitializer("$create_sequence_diagram_20", Elrevia.Together.OpenAPI3.Actions.ActionKind.USER, d);

            // Offered in the navigation area and in the new-diagram dialog.
            cdi.UseAreas.Add(ActionUseArea.NAVIGATION);
            cdi.UseAreas.Add(ActionUseArea.InNewDiagramDialog);

            // Subjects are a namespace type and the project, not any SD20 element; no Diagrams
            // entry is added.
            cdi.Subjects.Add("rc:design:Namespace20");

            cdi.Subjects.Add("Project");

            // DIAGRAM_ID tells the action which diagram type to create.
            return new CreateInteractionDiagramAction(cdi, DIAGRAM_ID);
        }

        /// <summary>
        /// Creates an interaction on a diagram, under $diagram.basic.create_new at 167.
        /// </summary>
        private IAction CreateInteractionAction() {
            ActionUIDescriptor d = 
                new ActionUIDescriptor("$diagram.basic.create_new", 167);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_interaction_on_diagram", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            // This is the only factory here that lists CommunicationDiagram20 as a subject, and it
            // adds no Diagrams entry, so it is not limited to the sequence diagram.
            cta.Subjects.Add("SequenceDiagram20"); 
            cta.Subjects.Add("CommunicationDiagram20"); 
            return new CreateInteractionOnDiagramAction(cta);
        }

        /// <summary>
        /// Context-menu lifeline creation with the diagram itself as the only subject.
        /// </summary>
        private IAction CreateLifelineAction() {
            ActionUIDescriptor d = new ActionUIDescriptor(
                "$diagram.basic.create_new",10);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_lifeline", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add(DIAGRAM_ID);
            return new CreateLifelineAction(cta);
        }

        /// <summary>
        /// Builds a lifeline creator nested in a link action's group; with $create_message the
        /// descriptor parent is $create_message and the action id becomes
        /// $create_message$create_lifeline, and the same link id is handed to the action.
        /// </summary>
        private IAction CreateLifelineWithLinkAction(String createLinkActionId) {
            ActionUIDescriptor d = new ActionUIDescriptor(createLinkActionId, 10);
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer(createLinkActionId+"$create_lifeline", ActionKind.USER, d);
            // Offered only in the association-link area, with no Diagrams entry.
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Subjects.Add(DIAGRAM_ID);
            return new CreateLifelineAction(cta,createLinkActionId);
        }

        /// <summary>
        /// Toolbox lifeline creator, same action class as the context-menu one, differing only in
        /// parent, use areas and id suffix.
        /// </summary>
        private IAction CreateLifelineFromToolboxAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$create",10);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_lifeline_toolbox", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.TOOLBAR_ACTIONS);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add(DIAGRAM_ID);
            return new CreateLifelineAction(cta);
        }

        /// <summary>
        /// Execution occurrence creator in the add1_in_add group at 20, on lifelines and mounting
        /// regions.
        /// </summary>
        private IAction CreateExecutionOccurenceAction() {
            ActionUIDescriptor d = new ActionUIDescriptor(
                "$group.interaction.add1_in_add", 20);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_execution_occurence", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateExecutionOccurenceAction(cta);
        }

        /// <summary>
        /// Same link-nesting pattern as CreateLifelineWithLinkAction; with $create_message the id
        /// would be $create_message$create_execution_occurence, and the link id is handed to the
        /// action.
        /// </summary>
        private IAction CreateExecutionOccurenceWithLinkAction(String createLinkActionId) {
            ActionUIDescriptor d = new ActionUIDescriptor(createLinkActionId, 20);
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer(createLinkActionId+"$create_execution_occurence", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateExecutionOccurenceAction(cta,createLinkActionId);
        }

        /// <summary>
        /// Toolbox variant of the execution occurrence creator with the same two subjects.
        /// </summary>
        private IAction CreateExecutionOccurenceFromToolboxAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$create", 20);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_execution_occurence_toolbox", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.TOOLBAR_ACTIONS);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateExecutionOccurenceAction(cta);
        }

        /// <summary>
        /// Combined fragment creator at 30, on lifelines, mounting regions, execution
        /// specifications and invocation specifications.
        /// </summary>
        private IAction CreateCombinedFragmentAction() {
            ActionUIDescriptor d = new ActionUIDescriptor(
                "$group.interaction.add1_in_add", 30);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_combined_fragment", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            cta.Subjects.Add("SD20_Int_InvocationSpecification");
            return new CreateCombinedFragmentAction(cta);
        }

        /// <summary>
        /// Toolbox variant with the same four subjects.
        /// </summary>
        private IAction CreateCombinedFragmentFromToolboxAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$create", 30);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_combined_fragment_toolbox", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.TOOLBAR_ACTIONS);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            cta.Subjects.Add("SD20_Int_InvocationSpecification");
            return new CreateCombinedFragmentAction(cta);
        }

        /// <summary>
        /// Interaction operand creator placed directly under $diagram.basic.create_new at 40, with
        /// a combined fragment as its only subject and no Diagrams entry.
        /// </summary>
        private IAction CreateInteractionOperandAction() {
            ActionUIDescriptor d = new ActionUIDescriptor(
                "$diagram.basic.create_new", 40);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_interaction_operand", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.Subjects.Add("SD20_CombinedFragment");
            return new CreateInteractionOperandAction(cta);
        }

        /// <summary>
        /// State invariant creator at 50 in add1_in_add, on lifelines, execution specifications and
        /// mounting regions.
        /// </summary>
        private IAction CreateStateInvariantAction() {
            ActionUIDescriptor d = new ActionUIDescriptor(
                "$group.interaction.add1_in_add", 50);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_state_invariant", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateStateInvariantAction(cta);
        }

        /// <summary>
        /// Toolbox variant with the same three subjects.
        /// </summary>
        private IAction CreateStateInvariantFromToolboxAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$create", 50);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_state_invariant_toolbox", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.TOOLBAR_ACTIONS);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateStateInvariantAction(cta);
        }

        /// <summary>
        /// Uses the same group and the same number 50 as the state invariant creator, with the same
        /// three subjects.
        /// </summary>
        private IAction CreateActionExecutionSpecificationAction() {
            ActionUIDescriptor d = new ActionUIDescriptor(
                "$group.interaction.add1_in_add", 50);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_action_execution_specification", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateActionExecutionSpecificationAction(cta);
        }

        /// <summary>
        /// Toolbox variant of the action execution specification creator.
        /// </summary>
        private IAction CreateActionExecutionSpecificationFromToolboxAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$create", 50);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_action_execution_specification_toolbox", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.TOOLBAR_ACTIONS);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateActionExecutionSpecificationAction(cta);
        }

        /// <summary>
        /// Message creator uses ActionKind.DRAWING rather than USER and sits under $create at 60;
        /// its subjects are lifelines and execution specifications only.
        /// </summary>
        private IAction CreateMessageAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$create", 60);
            AbstractAction.ActionInitializer cta =
                new AbstractAction.ActionInitializer("$create_message", ActionKind.DRAWING, d);
            cta.UseAreas.Add(ActionUseArea.TOOLBAR_ACTIONS);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            return new CreateMessageAction(cta);
        }

        /// <summary>
        /// Interaction occurrence creator at 70, on lifelines, execution specifications, invocation
        /// specifications and mounting regions.
        /// </summary>
        private IAction CreateInteractionOccurenceAction() {
            ActionUIDescriptor d = new ActionUIDescriptor(
                "$group.interaction.add1_in_add", 70);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_interaction_occurence", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            cta.Subjects.Add("SD20_Int_InvocationSpecification");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateInteractionOccurenceAction(cta);
        }

        /// <summary>
        /// Toolbox variant with the same four subjects.
        /// </summary>
        private IAction CreateInteractionOccurenceFromToolboxAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$create", 70);
            AbstractAction.ActionInitializer cta = 
                new AbstractAction.ActionInitializer("$create_interaction_occurence_toolbox", ActionKind.USER, d);
            cta.UseAreas.Add(ActionUseArea.TOOLBAR_ACTIONS);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Diagrams.Add(DIAGRAM_ID);
            cta.Subjects.Add("SD20_Lifeline");
            cta.Subjects.Add("SD20_ExecutionSpecification");
            cta.Subjects.Add("SD20_Int_InvocationSpecification");
            cta.Subjects.Add("SD20_Int_MountingRegion");
            return new CreateInteractionOccurenceAction(cta);
        }

        /// <summary>
        /// Tie-frame action, DRAWING kind under $create at 80; the same resource key supplies both
        /// the caption and the short description, and a small icon is set.
        /// </summary>
        private IAction TieFrameAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$create", 80);
            d.SetUIResourceText(ActionUIResource.CAPTION, "Action.Caption.TieFrame", ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION_SHORT, "Action.Caption.TieFrame", ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION, "Action.Description.TieFrame", ActionExtensionProvider.ResProvider);
            d.SetUIResourceImage(ActionUIResource.ICON_SMALL, "tieframe", ActionExtensionProvider.ResProvider);
            AbstractAction.ActionInitializer cta =
                new AbstractAction.ActionInitializer("$tie_frame", ActionKind.DRAWING, d);
            cta.UseAreas.Add(ActionUseArea.TOOLBAR_ACTIONS);
            cta.UseAreas.Add(ActionUseArea.ASSOCIATION_LINK);
            cta.Diagrams.Add(DIAGRAM_ID);
            // Subjects are combined fragments and interaction uses.
            cta.Subjects.Add("SD20_CombinedFragment");
            cta.Subjects.Add("SD20_InteractionUse");
            return new TieFrameAction(cta);
        }

        /// <summary>
        /// Opens an interaction in a sequence diagram; the class receives DIAGRAM_ID as its target
        /// diagram type.
        /// </summary>
        private IAction OpenInteractionWithSequenceDiagramAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.open_with",90); 
            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.OpenInteractionWithSequenceDiagram",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.OpenInteractionWithSequenceDiagram" ,ActionExtensionProvider.ResProvider); 
            d.SetUIResourceImage(ActionUIResource.ICON_SMALL,"tran_sequence_diagram20_16",ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$open_interaction_with_sequence_diagram", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.USER,
                                                                                        d);

            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            // Offered only for SD20_Interaction elements.
            cta.Subjects.Add("SD20_Interaction"); 
            return new OpenInteractionWithRefCollAction(cta,DIAGRAM_ID);
        }

        /// <summary>
        /// Same action class as above, with CommunicationDiagram20 passed as the target type and
        /// its own caption, description and icon.
        /// </summary>
        private IAction OpenInteractionWithCommunicationDiagramAction() {
            ActionUIDescriptor d = new
                ActionUIDescriptor("$group.interaction.open_with",100); 
            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.OpenInteractionWithCommunicationDiagram",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.OpenInteractionWithCommunicationDiagram" ,ActionExtensionProvider.ResProvider);  
            d.SetUIResourceImage(ActionUIResource.ICON_SMALL,"tran_communication_diagram20_16",ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new 
                AbstractAction.ActionInitializer("$open_interaction_with_communication_diagram_toolbox", 
                                                 Elrevia.Together.OpenAPI3.Actions.ActionKind.USER,
                                                 d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL); 

            cta.Subjects.Add("SD20_Interaction"); 
            return new OpenInteractionWithRefCollAction(cta,"CommunicationDiagram20");
        }

        /// <summary>
        /// HELPER-kind action at 101 in the select group, offered on the drawing surface and
        /// diagram for lifelines.
        /// </summary>
        private IAction SelectLifelinePartOnDiagramAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.select",101);

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.SelectLifelinePartOnDiagram",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.SelectLifelinePartOnDiagram" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$select_lifeline_part_on_diagram", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,
                                                                                        d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Lifeline");
            return new SelectLifelinePartOnDiagramAction(cta);
        }

        /// <summary>
        /// Lifeline part selection in the model view, 102 in the select group.
        /// </summary>
        private IAction SelectLifelinePartInModelViewAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.select",102);

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.SelectLifelinePartInModelView",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.SelectLifelinePartInModelView" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$select_lifeline_part_in_model_view", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,
                                                                                        d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Lifeline"); 
            return new SelectLifelinePartInModelViewAction(cta);
        }

        /// <summary>
        /// Lifeline type selection on the diagram, 103.
        /// </summary>
        private IAction SelectLifelineTypeOnDiagramAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.select",103);

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.SelectLifelineTypeOnDiagram",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.SelectLifelineTypeOnDiagram" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$select_lifeline_type_on_diagram", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,
                                                                                        d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Lifeline"); 
            return new SelectLifelineTypeOnDiagramAction(cta);
        }

        /// <summary>
        /// Lifeline type selection in the model view, 104.
        /// </summary>
        private IAction SelectLifelineTypeInModelViewAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.select",104);

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.SelectLifelineTypeInModelView",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.SelectLifelineTypeInModelView" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$select_lifeline_type_in_model_view", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,
                                                                                        d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Lifeline"); 
            return new SelectLifelineTypeInModelViewAction(cta);
        }
        
        /// <summary>
        /// Lifeline decomposition selection on the diagram, 105.
        /// </summary>
        private IAction SelectLifelineDecompositionOnDiagramAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.select",105);

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.SelectLifelineDecompositionOnDiagram",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.SelectLifelineDecompositionOnDiagram" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$select_lifeline_decomposition_on_diagram", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,
                                                                                        d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Lifeline"); 
            return new SelectLifelineDecompositionOnDiagramAction(cta);
        }

        /// <summary>
        /// Lifeline decomposition selection in the model view, 106, the last entry of the select
        /// group.
        /// </summary>
        private IAction SelectLifelineDecompositionInModelViewAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.select",106);

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.SelectLifelineDecompositionInModelView",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.SelectLifelineDecompositionInModelView" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$select_lifeline_decomposition_in_model_view", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,
                                                                                        d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Lifeline"); 
            return new SelectLifelineDecompositionInModelViewAction(cta);
        }

        /// <summary>
        /// HELPER-kind choose action at 107 for lifelines.
        /// </summary>
        private IAction ChooseLifelinePartAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.choose",107); 
            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.ChooseLifelinePart",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.ChooseLifelinePart" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$choose_lifeline_part", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,
                                                                                        d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Lifeline"); 
            return new ChooseLifelinePartAction(cta);
        }

        /// <summary>
        /// Choose action at 108 for lifelines, with its own caption and description keys.
        /// </summary>
        private IAction ChooseLifelineClassAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.choose",108); 

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.ChooseLifelineClass",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.ChooseLifelineClass" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$choose_lifeline_class", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Lifeline"); 
            return new ChooseLifelineClassAction(cta);
        }

        /// <summary>
        /// Choose action at 109, the only choose entry whose subjects are invocation specifications
        /// and messages rather than lifelines.
        /// </summary>
        private IAction ChooseMessageOperationAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.choose",109); 

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.ChooseMessageOperation",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.ChooseMessageOperation" ,ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$choose_message_operation", 
                                                                                        Elrevia.Together.OpenAPI3.Actions.ActionKind.HELPER,
                                                                                        d);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.Subjects.Add("SD20_Int_InvocationSpecification"); 
            cta.Subjects.Add("SD20_Message"); 
            return new ChooseMessageOperationAction(cta);
        }

        /// <summary>
        /// Add action at 110 in add2_in_add for lifelines; the initializer has no ActionKind and
        /// the descriptor sets a large icon.
        /// </summary>
        private IAction AddLifelineClassAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.add2_in_add",110); 

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.AddLifelineType",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.AddLifelineType" ,ActionExtensionProvider.ResProvider);  
            d.SetUIResourceImage(ActionUIResource.ICON_LARGE,"tran_class20_16",ActionExtensionProvider.ResProvider);  
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$add_lifeline_class", d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL);
            cta.Subjects.Add("SD20_Lifeline"); 
            return new AddLifelineClassAction(cta);
        }

        /// <summary>
        /// Add action at 120 for messages and invocation specifications; the false flag is the only
        /// constructor argument that separates it from the constructor variant below.
        /// </summary>
        private IAction AddMessageOperationAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.add2_in_add",120); 

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.AddMessageOperation",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.AddMessageOperation" ,ActionExtensionProvider.ResProvider);  
            d.SetUIResourceImage(ActionUIResource.ICON_LARGE,"tran_operation20_16",ActionExtensionProvider.ResProvider); 
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$add_message_operation", d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL); 
            cta.Subjects.Add("SD20_Message");
            cta.Subjects.Add("SD20_Int_InvocationSpecification");
            return new AddMessageOperationAction(cta,false);
        }

        /// <summary>
        /// Same AddMessageOperationAction class and same icon as the operation variant, built with
        /// true and placed at 130.
        /// </summary>
        private IAction AddMessageConstructorAction() {
            ActionUIDescriptor d = new ActionUIDescriptor("$group.interaction.add2_in_add",130); 

            d.SetUIResourceText(ActionUIResource.CAPTION,"Action.Caption.AddMessageConstructor",ActionExtensionProvider.ResProvider);
            d.SetUIResourceText(ActionUIResource.DESCRIPTION,"Action.Description.AddMessageConstructor" ,ActionExtensionProvider.ResProvider);  
            d.SetUIResourceImage(ActionUIResource.ICON_LARGE,"tran_operation20_16",ActionExtensionProvider.ResProvider); 
            AbstractAction.ActionInitializer cta = new AbstractAction.ActionInitializer("$add_message_constructor", d);
            cta.UseAreas.Add(ActionUseArea.DIAGRAM_LOCAL);
            cta.UseAreas.Add(ActionUseArea.DRAWING_SURFACE_LOCAL); 
            cta.Subjects.Add("SD20_Message");
            cta.Subjects.Add("SD20_Int_InvocationSpecification");
            return new AddMessageOperationAction(cta,true);
        }
    }
}
