/*
 * Tells the property inspector which properties each activity-diagram element kind lists. The
 * constructor first adds two property factories, then lists property ids per metaclass. Activity
 * shows the element's $name under the action-expression entry, and Signal Sending and Signal
 * Receipt show it under the signal-signature entry. Decision and Swimlane use the common name
 * entry. Object Flow and Activity Diagram get shorter lists without color or gradient entries.
 */
using System;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Properties
{
    public class ActivityPropertyProvider : PropertyExtensionProvider
    {  
        /// <summary>
        /// Factories are added before any AddPropertyInfo call, so the two ids they define already
        /// exist when the Activity and signal lists name them.
        /// </summary>
        public ActivityPropertyProvider(String group) : base(group) {
            AddPropertyFactories();
            AddActivityProperties();
            AddSignalProperties();
            AddObjectFlowProperties();
            AddActivityDiagramProperties();
            AddOtherElementProperties();
        }

        private void AddPropertyFactories() {
            // The one resource provider obtained here is shared by both factories, whose
            // DisplayName and Description keys are resolved through it.
            IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();
            // Defines "$property.activity.action_expression" over the element's $name, in the
            // general category.
            AddPropertyFactory(new PropertyFactory("$property.activity.action_expression", "$name", "$property.category.general", "Property.Activity.ActionExpression.DisplayName", "Property.Activity.ActionExpression.Description", resProvider));
            // Same target property as above, but with its own id and resource keys, so signals get
            // a different label for $name.
            AddPropertyFactory(new PropertyFactory("$property.activity.signal_signature", "$name", "$property.category.general", "Property.Activity.SignalSignature.DisplayName", "Property.Activity.SignalSignature.Description", resProvider));
        }

        private void AddActivityProperties() {
            // Eleven ids. The action-expression entry stands where other kinds list
            // "$property.common.name"; the other ten match the signal and Decision/Swimlane lists.
            string[] propName_GeneralWithStereotype = new[] {
                "$property.activity.action_expression",
                "$property.common.foregroundcolor",
                "$property.common.backgroundcolor",
                "$property.common.gradient_on",
                "$property.common.gradient_colorone",
                "$property.common.gradient_colortwo",
                "$property.common.gradient_mode",
                "$property.common.gradient_area",
                "$property.common.stereotype",
                "$property.common.custom_property",
                "$property.common.description"
            };
            AddPropertyInfo(propName_GeneralWithStereotype, "Activity");
        }

        private void AddSignalProperties() {
            string[] propName_GeneralWithStereotype = new[] {
                "$property.activity.signal_signature",
                "$property.common.foregroundcolor",
                "$property.common.backgroundcolor",
                "$property.common.gradient_on",
                "$property.common.gradient_colorone",
                "$property.common.gradient_colortwo",
                "$property.common.gradient_mode",
                "$property.common.gradient_area",
                "$property.common.stereotype",
                "$property.common.custom_property",
                "$property.common.description"
            };
            // The same array instance is passed for both signal kinds.
            AddPropertyInfo(propName_GeneralWithStereotype, "Signal Sending");
            AddPropertyInfo(propName_GeneralWithStereotype, "Signal Receipt");
        }

        private void AddOtherElementProperties()
        {
            string[] propName_GeneralWithStereotype = new[] {
                "$property.common.name",
                "$property.common.foregroundcolor",
                "$property.common.backgroundcolor",
                "$property.common.gradient_on",
                "$property.common.gradient_colorone",
                "$property.common.gradient_colortwo",
                "$property.common.gradient_mode",
                "$property.common.gradient_area",
                "$property.common.stereotype",
                "$property.common.custom_property",
                "$property.common.description"
            };
            // Decision and Swimlane share this list, which uses the common name entry rather than
            // either factory id.
            AddPropertyInfo(propName_GeneralWithStereotype, "Decision");
            AddPropertyInfo(propName_GeneralWithStereotype, "Swimlane");
        }

        private void AddObjectFlowProperties() {
            // This link list has no color or gradient entries; client, supplier and
            // link_stereotype appear only here.
            string[] propName_GeneralWithStereotype = new[] {
                "$property.common.name",
                "$property.common.client",
                "$property.common.supplier",
                "$property.common.link_stereotype",
                "$property.common.label",
                "$property.common.custom_property",
                "$property.common.description"
            };

            AddPropertyInfo(propName_GeneralWithStereotype, "Object Flow");
        }

        private void AddActivityDiagramProperties() {
            // Though named propName_Statechart, this list is registered only for "Activity
            // Diagram", and target_class appears in no other list.
            string[] propName_Statechart = new[] {
                "$property.common.alias",
                "$property.common.name",
                "$property.common.diagram_stereotype",
                "$property.common.custom_property",
                "$property.statechart.target_class",
                "$property.common.description"
            };
            AddPropertyInfo(propName_Statechart, "Activity Diagram");
        }
    }
}
