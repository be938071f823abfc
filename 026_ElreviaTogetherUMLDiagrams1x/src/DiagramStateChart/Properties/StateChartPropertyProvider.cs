/*
 * Registers the state-chart property set with the base provider. The constructor first adds one
 * property factory for each "$property.statechart.*" id, then gives each diagram element kind its
 * ordered list of property ids. Each factory binds an id to a model property key, a category, and
 * display-name and description resource keys, all read through one resource provider. The kind
 * strings passed to AddPropertyInfo, such as "Deferred Event" and "Internal Transition", are the
 * same metaclass names that StateViewmap and StateShape use. Ids are matched only by string, so
 * renaming one means changing its factory and every list that names it.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Properties
{
    using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
    using Elrevia.Together.OpenAPI3.Inspector.Basics;
    using Elrevia.Together.OpenAPI3.Resources;

    public class StateChartPropertyProvider : PropertyExtensionProvider
    {
        public StateChartPropertyProvider( string group )
            : base( group )
        {
            // Factories are added before any list, so every "$property.statechart.*" id that a
            // list names is already registered when that list is added.
            this.AddPropertyFactories();
            this.AddStartProperties();
            this.AddStateProperties();
            this.AddHistoryProperties();
            this.AddForkProperties();
            this.AddTransitionProperties();
            this.AddDeferredEventProperties();
            this.AddInternalTransitionProperties();
            this.AddStateChartDiagramProperties();
        }

        private void AddPropertyFactories()
        {
            // One provider from CallerResourceProvider is shared by every factory below. The
            // DisplayName and Description strings are passed to the factory with it as resource
            // keys, not as finished text.
            IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();

            // In the six-argument form the arguments are the id, the model property key, the
            // category, the display-name key, the description key and the provider. This id is
            // written identically in AddForkProperties, and the two must stay matched.
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.synchroniztionCondition",
                    "@syncCondition",
                    "$property.category.general",
                    "Property.Statechart.Sync.DisplayName",
                    "Property.Statechart.Sync.Description",
                    resProvider ) );

            // The seven-argument form puts one more string, here "$editor.boolean", between the
            // model key and the category. Only this factory and the target-class factory use that
            // form. History is the only list that uses this id.
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.deep",
                    "$deep",
                    "$editor.boolean",
                    "$property.category.general",
                    "Property.Statechart.Deep.DisplayName",
                    "Property.Statechart.Deep.Description",
                    resProvider ) );

            // The plain id and its "itran_" twin below both map to "$action_expression" and share
            // resource keys. Transition lists the plain id and Internal Transition lists the twin,
            // so both edit the value that InternalTransitionShape shows after "/".
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.action_expression",
                    "$action_expression",
                    "$property.category.general",
                    "Property.Statechart.AExpression.DisplayName",
                    "Property.Statechart.AExpression.Description",
                    resProvider ) );

            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.itran_action_expression",
                    "$action_expression",
                    "$property.category.general",
                    "Property.Statechart.AExpression.DisplayName",
                    "Property.Statechart.AExpression.Description",
                    resProvider ) );

            // This id and def_event_args both map to "$event_arguments". Both shapes read that key
            // for the part of their label in parentheses.
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.event_args",
                    "$event_arguments",
                    "$property.category.general",
                    "Property.Statechart.EArg.DisplayName",
                    "Property.Statechart.EArg.Description",
                    resProvider ) );

            // A transition's event name is stored under "$event_name". In contrast, def_event_name
            // maps to the plain "$name" key.
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.event_name",
                    "$event_name",
                    "$property.category.general",
                    "Property.Statechart.EName.DisplayName",
                    "Property.Statechart.EName.Description",
                    resProvider ) );

            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.def_event_args",
                    "$event_arguments",
                    "$property.category.general",
                    "Property.Statechart.EArg.DisplayName",
                    "Property.Statechart.EArg.Description",
                    resProvider ) );

            // Because this id maps to "$name", editing it changes the text that starts
            // DefferedEventShape's label.
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.def_event_name",
                    "$name",
                    "$property.category.general",
                    "Property.Statechart.EName.DisplayName",
                    "Property.Statechart.EName.Description",
                    resProvider ) );

            // The guard id and its itran_ twin both map to "$guard_condition".
            // InternalTransitionShape shows that value in square brackets.
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.guard_condition",
                    "$guard_condition",
                    "$property.category.general",
                    "Property.Statechart.Guard.DisplayName",
                    "Property.Statechart.Guard.Description",
                    resProvider ) );

            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.itran_guard_condition",
                    "$guard_condition",
                    "$property.category.general",
                    "Property.Statechart.Guard.DisplayName",
                    "Property.Statechart.Guard.Description",
                    resProvider ) );

            // The send-clause id and its itran_ twin both map to "$send_clause".
            // InternalTransitionShape shows that value after "^".
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.send_clause",
                    "$send_clause",
                    "$property.category.general",
                    "Property.Statechart.SendClause.DisplayName",
                    "Property.Statechart.SendClause.Description",
                    resProvider ) );

            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.itran_send_clause",
                    "$send_clause",
                    "$property.category.general",
                    "Property.Statechart.SendClause.DisplayName",
                    "Property.Statechart.SendClause.Description",
                    resProvider ) );

            // This is the second factory with an extra editor string, "$editor.class.chooser".
            // Only the State Diagram list uses this id.
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.target_class",
                    "$target_class",
                    "$editor.class.chooser",
                    "$property.category.general",
                    "Property.Statechart.TargetClass.DisplayName",
                    "Property.Statechart.TargetClass.Description",
                    resProvider ) );

            // "$condition" is the value that DefferedEventShape puts between square brackets.
            base.AddPropertyFactory( new PropertyFactory(
                    "$property.statechart.condition",
                    "$condition",
                    "$property.category.general",
                    "Property.Statechart.Condition.DisplayName",
                    "Property.Statechart.Condition.Description",
                    resProvider ) );
        }

        /// <summary>
        /// Start and End states receive the same array, so a change here changes both kinds.
        /// </summary>
        private void AddStartProperties()
        {
            string[] properties = new string[]
                {
                    "$property.common.name",
                    "$property.common.foregroundcolor",
                    "$property.common.backgroundcolor",
                    "$property.common.stereotype",
                    "$property.common.custom_property",
                    "$property.common.description",
                };
            base.AddPropertyInfo( properties, "Start State" );
            base.AddPropertyInfo( properties, "End State" );
        }

        /// <summary>
        /// State is the only kind here that gets the gradient entries and
        /// "$property.common.explanation".
        /// </summary>
        private void AddStateProperties()
        {
            string[] properties = new string[]
                {
                    "$property.common.name",
                    "$property.common.foregroundcolor",
                    "$property.common.backgroundcolor",
                    "$property.common.gradient_on",
                    "$property.common.gradient_colorone",
                    "$property.common.gradient_colortwo",
                    "$property.common.gradient_mode",
                    "$property.common.gradient_area",
                    "$property.common.stereotype",
                    "$property.common.explanation",
                    "$property.common.custom_property",
                    "$property.common.description",
                };
            base.AddPropertyInfo( properties, "State" );
        }

        private void AddHistoryProperties()
        {
            string[] properties = new string[]
                {
                    "$property.common.name",
                    "$property.common.foregroundcolor",
                    "$property.common.backgroundcolor",
                    "$property.common.stereotype",
                    "$property.statechart.deep",
                    "$property.common.custom_property",
                    "$property.common.description",
                };
            // History is the only kind that lists the boolean "deep" property.
            base.AddPropertyInfo( properties, "History" );
        }

        private void AddForkProperties()
        {
            string[] properties = new string[]
                {
                    "$property.common.name",
                    "$property.common.foregroundcolor",
                    "$property.common.backgroundcolor",
                    "$property.common.stereotype",
                    "$property.common.custom_property",
                    "$property.statechart.synchroniztionCondition",
                    "$property.common.description",
                };
            // The fork list is registered under the kind name "Synchronization Bar" and is the
            // only one with the synchronization condition.
            base.AddPropertyInfo( properties, "Synchronization Bar" );
        }

        private void AddTransitionProperties()
        {
            // Transition is the only list with client, supplier, constraint, receive time and send
            // time. It uses the plain, non-itran ids.
            string[] properties = new string[]
                {
                    "$property.common.name", 
                    "$property.common.client", 
                    "$property.common.supplier", 
                    "$property.common.constraint", 
                    "$property.common.receive_time", 
                    "$property.common.send_time",
                    "$property.common.stereotype",
                    "$property.common.custom_property", 
                    "$property.statechart.action_expression", 
                    "$property.statechart.event_args", 
                    "$property.statechart.event_name", 
                    "$property.statechart.guard_condition", 
                    "$property.statechart.send_clause",
                    "$property.common.description",
                };
            base.AddPropertyInfo( properties, "Transition" );
        }

        private void AddDeferredEventProperties()
        {
            // Deferred Event has no "$property.common.name" entry. Its name is edited through
            // def_event_name, which maps to "$name".
            string[] properties = new string[]
                {
                    "$property.common.stereotype",
                    "$property.common.custom_property",
                    "$property.statechart.def_event_args",
                    "$property.statechart.def_event_name",
                    "$property.statechart.condition",
                    "$property.common.description",
                };
            base.AddPropertyInfo( properties, "Deferred Event" );
        }

        private void AddInternalTransitionProperties()
        {
            // Internal Transition uses the itran_ ids and reuses def_event_args for its arguments.
            // It has the common name entry but no separate event-name entry.
            string[] properties = new string[]
                {
                    "$property.common.name", 
                    "$property.common.stereotype",
                    "$property.common.custom_property",
                    "$property.statechart.itran_action_expression", 
                    "$property.statechart.itran_guard_condition", 
                    "$property.statechart.itran_send_clause", 
                    "$property.statechart.def_event_args",
                    "$property.common.description",
                };
            base.AddPropertyInfo( properties, "Internal Transition" );
        }

        private void AddStateChartDiagramProperties()
        {
            // The diagram itself is the only kind given an alias, a diagram stereotype and a
            // target class.
            string[] properties = new string[]
                {
                    "$property.common.alias",
                    "$property.common.name",
                    "$property.common.custom_property",
                    "$property.common.diagram_stereotype",
                    "$property.statechart.target_class",
                    "$property.common.description",
                };
            base.AddPropertyInfo( properties, "State Diagram" );
        }
    }
}
