using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Properties
{
    /// <summary>The kinds of a transition: external, internal and local.</summary>
    internal class TransitionKindEditor : ComboBoxEditor
    {
        public TransitionKindEditor()
            : base("$property.statechart20.transition_kind_editor", true)
        {
        }

        protected override string[,] GetData()
        {
            return new string[,] {
                { "external", "transition_kind_external" },
                { "internal", "transition_kind_internal" },
                { "local", "transition_kind_local" } };
        }

        protected override IResProvider GetResourceProvider()
        {
            return ResourcesAccess.ResManager.CallerResourceProvider();
        }
    }

    /// <summary>
    /// Picks one element of the given registration classes from the design model; projects,
    /// packages and diagrams are shown only to walk down to them.
    /// </summary>
    internal abstract class StateChartElementChooser : ChooseSingleElementEditor
    {
        private readonly Hashset myVisible = new Hashset();
        private readonly Hashset mySelectable = new Hashset();

        protected StateChartElementChooser(string id, Element element, string titleKey, params string[] selectable)
            : base(id, element, titleKey, 15038)
        {
            mySelectable.AddRange(selectable);
            myVisible.AddRange(selectable);
            myVisible.AddRange(new string[] { "Project", "rc:design:Namespace20", "Category_Diagram" });
        }

        protected override Hashset getVisibleRegClasses()
        {
            return myVisible;
        }

        protected override Hashset getSelectableRegClasses()
        {
            return mySelectable;
        }
    }

    /// <summary>A behavior (activity, interaction, state machine) for an effect or a state's activities.</summary>
    internal class BehaviorChooser : StateChartElementChooser
    {
        public BehaviorChooser(Element element)
            : base("$property.editor.common20.behavior", element, "property.editor.behavior.title", Types20.BEHAVIORS)
        {
        }
    }

    /// <summary>The state machine a submachine state stands for.</summary>
    internal class StatemachineChooser : StateChartElementChooser
    {
        public StatemachineChooser(Element element)
            : base("$property.editor.statechart20.submachine", element, "property.editor.statemachine.title", "StateMachine")
        {
        }
    }

    /// <summary>The classifier a state machine is the behavior of.</summary>
    internal class StatemachineContextEditor : StateChartElementChooser
    {
        public StatemachineContextEditor(Element element)
            : base("$property.editor.statechart20.context", element, "property.editor.context.title", Types20.BEHAVIOR_CLASSIFIERS)
        {
        }
    }

    /// <summary>The operation a state machine specifies.</summary>
    internal class StateMachineSpecificationEditor : StateChartElementChooser
    {
        public StateMachineSpecificationEditor(Element element)
            : base("$property.editor.statechart20.specification", element, "property.editor.specification.title",
                   "rc:design:Operation20", "rc:design:Class20", "rc:design:Interface20")
        {
        }

        protected override bool CanSelectElement(Element element)
        {
            return "rc:design:Operation20" == ModelSearchHelper.GetEntity(element).getPropertyValue("$registrationClass")
                && base.CanSelectElement(element);
        }
    }

    /// <summary>The entry point a connection point reference stands for.</summary>
    internal class EntryEditor : StateChartElementChooser
    {
        public EntryEditor(Element element)
            : base("$property.editor.statechart20.entry", element, "property.editor.entry.title", "rc:pseudostate:entryPoint", "StateMachine")
        {
        }

        protected override bool CanSelectElement(Element element)
        {
            return "rc:pseudostate:entryPoint" == ModelSearchHelper.GetEntity(element).getPropertyValue("$registrationClass")
                && base.CanSelectElement(element);
        }
    }

    /// <summary>The exit point a connection point reference stands for.</summary>
    internal class ExitEditor : StateChartElementChooser
    {
        public ExitEditor(Element element)
            : base("$property.editor.statechart20.exit", element, "property.editor.exit.title", "rc:pseudostate:exitPoint", "StateMachine")
        {
        }

        protected override bool CanSelectElement(Element element)
        {
            return "rc:pseudostate:exitPoint" == ModelSearchHelper.GetEntity(element).getPropertyValue("$registrationClass")
                && base.CanSelectElement(element);
        }
    }

    /// <summary>The state machines a state machine generalizes (its "Generalization20" links).</summary>
    internal class StatemachineAncestorEditor : ChooseLinkDestinationsEditor
    {
        private readonly Hashset myVisible = new Hashset();
        private readonly Hashset mySelectable = new Hashset();

        public StatemachineAncestorEditor(Element element)
            : base("$property.statechart20.statemachine_extends_editor", element, "property.editor.statemachine.title", 15038, "Generalization20")
        {
            mySelectable.Add("StateMachine");
            myVisible.AddRange(new string[] { "StateMachine", "Project", "rc:design:Namespace20", "Category_Diagram" });
        }

        protected override Hashset getVisibleRegClasses()
        {
            return myVisible;
        }

        protected override Hashset getSelectableRegClasses()
        {
            return mySelectable;
        }
    }

    /// <summary>The state machine's specification ("@specification"), chosen among operations.</summary>
    internal class StateMachineSpecificationPropertyFactory : CustomEditorPropertyFactory
    {
        public StateMachineSpecificationPropertyFactory(string displayName, string description, IResProvider resProvider)
            : base("$property.statechart20.specification", "@specification", displayName, description, resProvider,
                   typeof(StateMachineSpecificationEditor))
        {
        }
    }
}
