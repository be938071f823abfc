using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers
{
    /// <summary>
    /// Targets a transition may end at: states, final states and every pseudostate kind but the
    /// initial one, and the connection point references.
    /// </summary>
    internal static class StateChartTypes
    {
        internal static readonly string[] TRANSITION_TARGETS = new string[]
        {
            "State20", "FinalState20",
            "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory", "rc:pseudostate:join",
            "rc:pseudostate:fork", "rc:pseudostate:junction", "rc:pseudostate:choice",
            "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint", "rc:pseudostate:terminate",
            "rc:cpreference:entryPoint", "rc:cpreference:exitPoint"
        };

        /// <summary>Children of a region: the vertices of a state machine.</summary>
        internal static readonly string[] REGION_CHILDREN = new string[]
        {
            "State20", "FinalState20",
            "rc:pseudostate:initial", "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
            "rc:pseudostate:join", "rc:pseudostate:fork", "rc:pseudostate:junction",
            "rc:pseudostate:choice", "rc:pseudostate:terminate", "Note"
        };

    }

    /// <summary>A state chart node: note and image links, and transitions where it starts them.</summary>
    internal abstract class StateChartNodeData : NodeMetaData
    {
        protected StateChartNodeData(string metaclass, string regClass, bool startsTransitions) : base(metaclass, regClass)
        {
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] { "Image Point", "Image Node" });
            if (startsTransitions)
            {
                addOutgoing("TransitionLink20", StateChartTypes.TRANSITION_TARGETS);
            }
        }
    }

    /// <summary>The state machine diagram: it holds state machines and notes.</summary>
    internal class DiagramStateChart20Data : DiagramMetaData
    {
        public DiagramStateChart20Data() : base("StateDiagram20", "StateDiagram20")
        {
            addChild("StateMachine");
            addChild("Note");
        }
    }

    /// <summary>
    /// A state machine holds regions and its entry and exit points; it links to the classifier it
    /// is the behavior of (context) and to the operation it specifies.
    /// </summary>
    internal class StateMachine20Data : StateChartNodeData
    {
        public StateMachine20Data() : base("StateMachine", null, false)
        {
            addChild("Region20");
            addChild("rc:pseudostate:entryPoint");
            addChild("rc:pseudostate:exitPoint");
            addChild("Note");
            addOutgoing("SD20_Interaction_LinkToContext", Types20.BEHAVIOR_CLASSIFIERS);
            addOutgoing("SD20_Interaction_LinkToSpecification", new string[] { "rc:design:Operation20" });
        }
    }

    /// <summary>
    /// A state holds regions (composite), internal transitions, its entry and exit points and the
    /// connection point references of a submachine state. Its activities and submachine are links.
    /// </summary>
    internal class State20Data : StateChartNodeData
    {
        public State20Data() : base("State20", null, true)
        {
            addChild("Region20");
            addChild("InternalTransition20");
            addChild("rc:pseudostate:entryPoint");
            addChild("rc:pseudostate:exitPoint");
            addChild("rc:cpreference:entryPoint");
            addChild("rc:cpreference:exitPoint");
            addOutgoing("DoActivityLink", Types20.BEHAVIORS);
            addOutgoing("EntryActivityLink", Types20.BEHAVIORS);
            addOutgoing("ExitActivityLink", Types20.BEHAVIORS);
            addOutgoing("submachine", new string[] { "StateMachine" });
            addSelfLink("TransitionLink20");
        }
    }

    /// <summary>A region holds the vertices; it is not a link end.</summary>
    internal class Region20Data : NodeMetaData
    {
        public Region20Data() : base("Region20")
        {
            foreach (string child in StateChartTypes.REGION_CHILDREN)
            {
                addChild(child);
            }
        }
    }

    /// <summary>A final state ends its region: no transition leaves it.</summary>
    internal class Final20Data : StateChartNodeData
    {
        public Final20Data() : base("FinalState20", null, false)
        {
        }
    }

    /// <summary>An internal transition of a state; its effect is a link to a behavior.</summary>
    internal class InternalTransition20Data : NodeMetaData
    {
        public InternalTransition20Data() : base("InternalTransition20")
        {
            addOutgoing("effect", Types20.BEHAVIORS);
        }
    }

    /// <summary>
    /// A pseudostate: one metaclass, "PseudoState20", registered per kind
    /// (PseudoStateRegPropertyPerformer). Every kind but terminate starts transitions.
    /// </summary>
    internal abstract class PseudoState20Data : StateChartNodeData
    {
        protected PseudoState20Data(string regClass, bool startsTransitions) : base("PseudoState20", regClass, startsTransitions)
        {
        }
    }

    internal class PseudoStateInitial20Data : PseudoState20Data
    {
        public PseudoStateInitial20Data() : base("rc:pseudostate:initial", true) { }
    }

    internal class PseudoStateDeepHistory20Data : PseudoState20Data
    {
        public PseudoStateDeepHistory20Data() : base("rc:pseudostate:deephistory", true) { }
    }

    internal class PseudoStateShallowHistory20Data : PseudoState20Data
    {
        public PseudoStateShallowHistory20Data() : base("rc:pseudostate:shallowhistory", true) { }
    }

    internal class PseudoStateJoin20Data : PseudoState20Data
    {
        public PseudoStateJoin20Data() : base("rc:pseudostate:join", true) { }
    }

    internal class PseudoStateFork20Data : PseudoState20Data
    {
        public PseudoStateFork20Data() : base("rc:pseudostate:fork", true) { }
    }

    internal class PseudoStateJunction20Data : PseudoState20Data
    {
        public PseudoStateJunction20Data() : base("rc:pseudostate:junction", true) { }
    }

    internal class PseudoStateChoice20Data : PseudoState20Data
    {
        public PseudoStateChoice20Data() : base("rc:pseudostate:choice", true) { }
    }

    internal class PseudoStateEntryPoint20Data : PseudoState20Data
    {
        public PseudoStateEntryPoint20Data() : base("rc:pseudostate:entryPoint", true) { }
    }

    internal class PseudoStateExitPoint20Data : PseudoState20Data
    {
        public PseudoStateExitPoint20Data() : base("rc:pseudostate:exitPoint", true) { }
    }

    internal class PseudoStateTerminate20Data : PseudoState20Data
    {
        public PseudoStateTerminate20Data() : base("rc:pseudostate:terminate", false) { }
    }

    /// <summary>
    /// A connection point reference of a submachine state: one metaclass,
    /// "ConnectionPointReference", registered per kind; it links to the entry (exit) points it
    /// stands for and starts transitions.
    /// </summary>
    internal class EntryPointReference20Data : StateChartNodeData
    {
        public EntryPointReference20Data() : base("ConnectionPointReference", "rc:cpreference:entryPoint", true)
        {
            addOutgoing("entry", new string[] { "rc:pseudostate:entryPoint" });
        }
    }

    internal class ExitPointReference20Data : StateChartNodeData
    {
        public ExitPointReference20Data() : base("ConnectionPointReference", "rc:cpreference:exitPoint", true)
        {
            addOutgoing("exit", new string[] { "rc:pseudostate:exitPoint" });
        }
    }

    /// <summary>A transition; its guard is a child Constraint, its effect a link to a behavior.</summary>
    internal class TransitionLink20Data : LinkMetaData
    {
        public TransitionLink20Data() : base("TransitionLink20")
        {
            addChild("Constraint");
            addOutgoing("effect", Types20.BEHAVIORS);
        }
    }

    internal class EffectLink20Data : LinkMetaData
    {
        public EffectLink20Data() : base("effect") { }
    }

    internal class DoActivityLink20Data : LinkMetaData
    {
        public DoActivityLink20Data() : base("DoActivityLink") { }
    }

    internal class EntryActivityLink20Data : LinkMetaData
    {
        public EntryActivityLink20Data() : base("EntryActivityLink") { }
    }

    internal class ExitActivityLink20Data : LinkMetaData
    {
        public ExitActivityLink20Data() : base("ExitActivityLink") { }
    }

    internal class SubmachineLinkData : LinkMetaData
    {
        public SubmachineLinkData() : base("submachine") { }
    }

    internal class StatemachineContextLinkData : LinkMetaData
    {
        public StatemachineContextLinkData() : base("SD20_Interaction_LinkToContext") { }
    }

    internal class StateMachineSpecificationLinkData : LinkMetaData
    {
        public StateMachineSpecificationLinkData() : base("SD20_Interaction_LinkToSpecification") { }
    }

    internal class EntryLinkData : LinkMetaData
    {
        public EntryLinkData() : base("entry") { }
    }

    internal class ExitLinkData : LinkMetaData
    {
        public ExitLinkData() : base("exit") { }
    }

    /// <summary>State machines may stand in the project and in design packages.</summary>
    internal class ProjectData : MetaData
    {
        public ProjectData() : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
        {
            addChild("StateMachine");
            addChild("Note");
        }
    }

    internal class DesignPackageData : NodeMetaData
    {
        public DesignPackageData() : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace20")
        {
            addChild("StateMachine");
            addChild("Note");
        }
    }
}
