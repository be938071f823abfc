/*
 * Registers the property sheet setup for state chart 2.0 elements: one property editor, a set of
 * property factories, and an ordered list of property ids for each element key. The constructor
 * does all registration once, in a fixed order: first the editor and the factories, then the
 * per-element lists. The lists point to factories only through the shared id string. For example,
 * "$property.statechart20.kind" is built in AddPropertyFactories and then named in every
 * pseudostate list. All factories share one resource provider, fetched at the start of
 * AddPropertyFactories. The element keys, such as "State20" or "rc:pseudostate:choice", are the
 * same strings ResourceProvider uses for names and images.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Properties;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Properties
{
    /// <summary>
    /// Holds no fields of its own; every registration goes through the base class's Add methods
    /// during construction.
    /// </summary>
    internal class PropertyProvider : PropertyExtensionProvider
    {
        /// <summary>
        /// The group is handed to the base unchanged before any registration call runs.
        /// </summary>
        public PropertyProvider(string group)
            : base(group)
        {
            // Editor and factories are registered before the lists that name their ids.
            this.AddPropertyEditors();
            this.AddPropertyFactories();
            this.AddState20Properties();
            this.AddStateMachine20Properties();
            this.AddRegion20Properties();
            this.AddPseudoState20Properties();
            // AddChoiceProperties runs after AddPseudoState20Properties, so the choice key
            // receives its longer list second.
            this.AddChoiceProperties();
            this.AddFinal20Properties();
            this.AddTransition20Properties();
            this.AddInternalTransition20Properties();
            this.AddStateChartDiagram20Properties();
            this.AddEntryPointReference20Properties();
            this.AddExitPointReference20Properties();
        }

        private void AddPropertyEditors()
        {            
            // This is the only editor object registered here. The factories below name editors
            // either by id strings such as "$editor.boolean" or by a Type such as BehaviorChooser.
            base.AddPropertyEditor(new TransitionKindEditor());
        }
        private void AddPropertyFactories()
        {
            // Fetched once and passed to every factory below, together with the display-name and
            // description key strings.
            IResProvider provider = ResourcesAccess.ResManager.CallerResourceProvider();
            // Arguments in order: the id that the lists refer to, a value path prefixed with "@"
            // or "$" and passed through as is, an editor id, attributes, a category, the
            // display-name and description keys, and the provider. This factory, the four state
            // flags below and transition kind are the ones given READONLY.
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.kind", "@$kind", "$property.statechart20.kind_editor", PropertyAttributes.READONLY, "$property.category.general", "Property.Kind.DisplayName", "Property.Kind.Description", provider));
            // Composite, orthogonal, simple and submachine-state all use "$editor.boolean" and
            // differ only in id, value path and keys. State20 lists them in this same order.
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.composite", "$isCompositeState", "$editor.boolean", PropertyAttributes.READONLY, "$property.category.general", "Property.State.Composite.DisplayName", "Property.State.Composite.Description", provider));
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.orthogonal", "$isOrthogonalState", "$editor.boolean", PropertyAttributes.READONLY, "$property.category.general", "Property.State.Orthogonal.DisplayName", "Property.State.Orthogonal.Description", provider));
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.simple", "$isSimpleState", "$editor.boolean", PropertyAttributes.READONLY, "$property.category.general", "Property.State.Simple.DisplayName", "Property.State.Simple.Description", provider));
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.submachineState", "$isSubmachineState", "$editor.boolean", PropertyAttributes.READONLY, "$property.category.general", "Property.State.Submachine.DisplayName", "Property.State.Submachine.Description", provider));
            // CustomEditorPropertyFactory takes the editor as a Type instead of an editor id, and
            // gets no category or attributes argument. The effect, do, entry and exit activities
            // all use BehaviorChooser.
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.transition_effect", "@__effect", "Property.TransitionEffect.DisplayName", "Property.TransitionEffect.Description", provider, typeof(BehaviorChooser)));
            // This overload has no editor id or attributes. Trigger and deferrable trigger both
            // read "@__trigger", so two ids are bound to one value path.
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.trigger", "@__trigger", "$property.category.general", "Property.Trigger.DisplayName", "Property.Trigger.Description", provider));

            // Read-only like kind, but with its own editor id.
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.transition_kind", "@transitionKind", "$property.statechart20.transition_kind_editor", PropertyAttributes.READONLY, "$property.category.general", "Property.TransitionKind.DisplayName", "Property.TransitionKind.Description", provider));
            // Guard and state invariant use ConditionConstraintPropertyFactory, which takes no
            // value path. Its last string ("guard" or "State Invariant") is passed to it
            // unchanged.
            base.AddPropertyFactory(new ConditionConstraintPropertyFactory("$property.statechart20.guard", "Property.Guard.DisplayName", "Property.Guard.Description", provider, "guard"));
            
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.doActivity", "$doActivity", "Property.DoActivity.DisplayName", "Property.DoActivity.Description", provider, typeof(BehaviorChooser)));
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.entryActivity", "$entryActivity", "Property.EntryActivity.DisplayName", "Property.EntryActivity.Description", provider, typeof(BehaviorChooser)));
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.exitActivity", "$exitActivity", "Property.ExitActivity.DisplayName", "Property.ExitActivity.Description", provider, typeof(BehaviorChooser)));

            base.AddPropertyFactory(new ConditionConstraintPropertyFactory("$property.statechart20.stateInvariant", "Property.StateInvariant.DisplayName", "Property.StateInvariant.Description", provider, "State Invariant"));

            // The submachine reference uses StatemachineChooser as its editor type. State20 lists
            // it right after the read-only submachine-state flag.
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.submachine", "$Submachine", "Property.SubmachineState.DisplayName", "Property.SubmachineState.Description", provider, typeof(StatemachineChooser)));

            // Reentrant gets the boolean editor through the overload without an attributes
            // argument, so unlike the flags above it is not marked READONLY.
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.reentrant", "@isReentrant", "$editor.boolean", "$property.category.general", "Property.StateMachine.Reentrant.DisplayName", "Property.StateMachine.Reentrant.Description", provider));
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.deferrableTrigger", "@__trigger", "$property.category.general", "Property.DeferrableTrigger.DisplayName", "Property.DeferrableTrigger.Description", provider));

            // Context, extends, entry and exit each come with their own editor type instead of
            // BehaviorChooser.
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.statemachine_context", "@statemachineContext", "Property.StateMachine.Context.DisplayName", "Property.StateMachine.Context.Description", provider, typeof(StatemachineContextEditor)));
            // This factory receives only the resource keys and the provider, with no id or value
            // path passed here.
            base.AddPropertyFactory(new StateMachineSpecificationPropertyFactory("Property.StateMachine.Specification.DisplayName", "Property.StateMachine.Specification.Description", provider));
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.statemachine_extends", "$ExtendsText", "Property.Extends.DisplayName", "Property.Extends.Description", provider, typeof(StatemachineAncestorEditor)));
            base.AddPropertyFactory(new PropertyFactory("$property.statechart20.parameters", "@parameters", "$property.category.general", "Property.StateMachine.Parameters.DisplayName", "Property.StateMachine.Parameters.Description", provider));

            // Entry and exit close the two connection-point-reference lists; each of those lists
            // ends with one of these ids.
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.entry", "$Entry", "Property.Entry.DisplayName", "Property.Entry.Description", provider, typeof(EntryEditor)));
            base.AddPropertyFactory(new CustomEditorPropertyFactory("$property.statechart20.exit", "$Exit", "Property.Exit.DisplayName", "Property.Exit.Description", provider, typeof(ExitEditor)));
        }

        private void AddStateMachine20Properties()
        {
            // Ids reach AddPropertyInfo in array order, together with the element key. The state
            // machine adds precondition, postcondition, abstract and final to the common set, then
            // ends with its own machine-level ids.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.backgroundcolor",
                "$property.common.foregroundcolor",
                "$property.common.gradient_on",
                "$property.common.gradient_colorone",
                "$property.common.gradient_colortwo",
                "$property.common.gradient_mode",
                "$property.common.gradient_area",
                "$property.common.stereotype",
                "$property.common.custom_property",
                "$property.common.postcondition",
                "$property.common.precondition",
                "$property.common.qname",
                "$property.common.description",
                "$property.common.visibility",
                "$property.common20.abstract",
                "$property.common20.final",
                "$property.statechart20.statemachine_context",
                "$property.statechart20.specification", 
                "$property.statechart20.statemachine_extends",
                "$property.statechart20.reentrant",
                "$property.statechart20.parameters",
            };
            // "StateMachine" is the same key ResourceProvider uses for the state machine's images
            // and name.
            base.AddPropertyInfo(shapeOrder, "StateMachine");
        }

        private void AddState20Properties()
        {
            // States take the full colour and gradient set, then the four read-only flags, the
            // submachine reference and the three activities, with the invariant last.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.backgroundcolor",
                "$property.common.foregroundcolor",
                "$property.common.gradient_on",
                "$property.common.gradient_colorone",
                "$property.common.gradient_colortwo",
                "$property.common.gradient_mode",
                "$property.common.gradient_area",
                "$property.common.stereotype",
                "$property.common.custom_property",
                "$property.common.qname",
                "$property.common.description",
                "$property.common.visibility",
                "$property.statechart20.composite",
                "$property.statechart20.orthogonal",
                "$property.statechart20.simple",
                "$property.statechart20.submachineState",
                "$property.statechart20.submachine",
                "$property.statechart20.doActivity",
                "$property.statechart20.entryActivity",
                "$property.statechart20.exitActivity",
                "$property.statechart20.stateInvariant"
            };
            base.AddPropertyInfo(shapeOrder, "State20");
        }

        private void AddRegion20Properties()
        {
            // Regions get only name, colours and the general common entries: no gradients and no
            // statechart20 ids.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.backgroundcolor",
                "$property.common.foregroundcolor",
                "$property.common.qname",
                "$property.common.custom_property",
                "$property.common.visibility",
                "$property.common.description",
                "$property.common.stereotype",
            };
            base.AddPropertyInfo(shapeOrder, "Region20");
        }

        private void AddTransition20Properties()
        {
            // Transitions carry client and supplier, which the internal transition list drops.
            // Both lists end with effect, trigger and guard in the same order.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.client",
                "$property.common.supplier",
                "$property.common.stereotype",
                "$property.common.custom_property",
                "$property.common.description",
                "$property.common.qname",
                "$property.common.visibility",
                "$property.statechart20.transition_effect",
                "$property.statechart20.trigger",
                "$property.statechart20.guard"
            };
            base.AddPropertyInfo(shapeOrder, "TransitionLink20");
        }

        private void AddInternalTransition20Properties()
        {
            // Same as the transition list without client and supplier, so it has 9 entries against
            // the transition's 11.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.stereotype",
                "$property.common.custom_property",
                "$property.common.description",
                "$property.common.qname",
                "$property.common.visibility",
                "$property.statechart20.transition_effect",
                "$property.statechart20.trigger",
                "$property.statechart20.guard"
            };
            base.AddPropertyInfo(shapeOrder, "InternalTransition20");
        }

        private void AddPseudoState20Properties()
        {

            // One array serves all ten pseudostate keys below. Each key gets name, two colours,
            // the common entries and the read-only kind, 9 ids in all.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.backgroundcolor",
                "$property.common.foregroundcolor",
                "$property.common.qname",
                "$property.common.custom_property",
                "$property.common.description",
                "$property.common.visibility",
                "$property.common.stereotype",
                "$property.statechart20.kind"
            };
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:initial");
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:deephistory");
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:shallowhistory");
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:join");
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:fork");
            // AddChoiceProperties lists choice again with a longer list and is called after this
            // method. Which list takes effect depends on how AddPropertyInfo treats a key it has
            // already received.
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:choice");
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:junction");
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:entryPoint");
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:exitPoint");
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:terminate");
        }

        private void AddChoiceProperties()
        {
            // This is the pseudostate list with the five gradient ids inserted after the colours,
            // so it has 14 entries against 9.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.backgroundcolor",
                "$property.common.foregroundcolor",
                "$property.common.gradient_on",
                "$property.common.gradient_colorone",
                "$property.common.gradient_colortwo",
                "$property.common.gradient_mode",
                "$property.common.gradient_area",
                "$property.common.qname",
                "$property.common.custom_property",
                "$property.common.description",
                "$property.common.visibility",
                "$property.common.stereotype",
                "$property.statechart20.kind"
            };
            base.AddPropertyInfo(shapeOrder, "rc:pseudostate:choice");
        }

        private void AddEntryPointReference20Properties()
        {
            // Uses the pseudostate base set, but ends with the entry id handled by EntryEditor
            // instead of kind.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.backgroundcolor",
                "$property.common.foregroundcolor",
                "$property.common.qname",
                "$property.common.custom_property",
                "$property.common.description",
                "$property.common.visibility",
                "$property.common.stereotype",
                "$property.statechart20.entry"
            };
            base.AddPropertyInfo(shapeOrder, "rc:cpreference:entryPoint");
        }

        private void AddExitPointReference20Properties()
        {
            // Mirrors the entry point reference list, ending with the exit id handled by
            // ExitEditor.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.backgroundcolor",
                "$property.common.foregroundcolor",
                "$property.common.qname",
                "$property.common.custom_property",
                "$property.common.description",
                "$property.common.visibility",
                "$property.common.stereotype",
                "$property.statechart20.exit"
            };
            base.AddPropertyInfo(shapeOrder, "rc:cpreference:exitPoint");
        }

        private void AddFinal20Properties()
        {
            // Final states get only the common entries and none of the statechart20 ids.
            string[] shapeOrder = new string[]{
                "$property.common.name",
                "$property.common.backgroundcolor",
                "$property.common.foregroundcolor",
                "$property.common.qname",
                "$property.common.custom_property",
                "$property.common.stereotype",
                "$property.common.description",
                "$property.common.visibility"
            };
            base.AddPropertyInfo(shapeOrder, "FinalState20");
        }

        private void AddStateChartDiagram20Properties()
        {
            // The diagram starts with alias and includes package. It uses the diagram stereotype
            // id where elements use the plain stereotype.
            string[] shapeOrder = new string[]{
                "$property.common.alias",
                "$property.common.name",
                "$property.common.package",
                "$property.common.description",
                "$property.common.custom_property",
                "$property.common.diagram_stereotype"
            };
            base.AddPropertyInfo(shapeOrder, "StateDiagram20");

        }
    }
}
