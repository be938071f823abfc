using System;

using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.ModelPerformers
{
    /// <summary>
    /// Sets which activity-diagram elements may be placed directly in a project.
    /// </summary>
    class ProjectData : MetaData
    {
        public ProjectData()
            : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
        {
            // The same eleven child types are listed for Project, Package, Design Package and
            // Swimlane; adding a type means editing all four lists.
            addChild("Activity");
            addChild("Signal Receipt");
            addChild("Signal Sending");
            addChild("Decision");
            addChild("State");
            addChild("Start State");
            addChild("End State");
            addChild("Synchronization Bar");
            addChild("Object");
            addChild("Note");
            addChild("Swimlane");
        }
    }

    /// <summary>
    /// Package and Design Package repeat the project's child list under their own namespace keys.
    /// </summary>
    class PackageData : NodeMetaData
    {
        public PackageData()
            : base("mf:Namespace", "mt:Namespace", "Package", "rc:Namespace")
        {
            addChild("Activity");
            addChild("Signal Receipt");
            addChild("Signal Sending");
            addChild("Decision");
            addChild("State");
            addChild("Start State");
            addChild("End State");
            addChild("Synchronization Bar");
            addChild("Object");
            addChild("Note");
            addChild("Swimlane");
        }
    }

    class DesignPackageData : NodeMetaData
    {
        public DesignPackageData()
            : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace")
        {
            addChild("Activity");
            addChild("Signal Receipt");
            addChild("Signal Sending");
            addChild("Decision");
            addChild("State");
            addChild("Start State");
            addChild("End State");
            addChild("Synchronization Bar");
            addChild("Object");
            addChild("Note");
            addChild("Swimlane");
        }
    }

    /// <summary>We specify here what's allowed to have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class ActivityData : NodeMetaData
    {
        /// <summary>We specify here what's allowed to have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public ActivityData()
            : base("Activity", "Activity")
        {
            // These two child types are what the Activity shape's compartments show.
            addChild("Internal Transition");
            addChild("Deferred Event");

            // Every node type that sends Transitions uses the same eight allowed targets; a new
            // target type has to be added to each of these lists.
            addOutgoing("Transition", new String[] {"State","Activity",
                "Decision",
                "Signal Receipt",
                "Signal Sending",
                "History",
                "End State",
                "Synchronization Bar"});
            // Only Activity and Signal Sending may start an Object Flow, and only toward an
            // Object.
            addOutgoing("Object Flow", new string[] { "Object" });
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
            // A self Transition lets the node loop back to itself.
            addSelfLink("Transition");
        }
    }

    /// <summary>We specify here what's allowed to have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class DecisionData : NodeMetaData
    {
        /// <summary>We specify here what's allowed to have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public DecisionData()
            : base("Decision", "Decision")
        {
            addOutgoing("Transition", new String[] {"State",
                "Activity",
                "Decision",
                "Signal Receipt",
                "Signal Sending",
                "History",
                "End State",
                "Synchronization Bar"});
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
            addSelfLink("Transition");
        }
    }

    /// <summary>We specify here what's allowed to have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class SignalReceiptData : NodeMetaData
    {
        /// <summary>We specify here what's allowed to have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public SignalReceiptData()
            : base("Signal Receipt", "Signal Receipt")
        {
            addOutgoing("Transition", new String[] {"State",
                "Activity",
                "Decision",
                "Signal Receipt",
                "Signal Sending",
                "History",
                "End State",
                "Synchronization Bar"});
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
            addSelfLink("Transition");
        }
    }

    /// <summary>We specify here what's allowed to have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class SignalSendingData : NodeMetaData
    {
        /// <summary>We specify here what's allowed to have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public SignalSendingData()
            : base("Signal Sending", "Signal Sending")
        {
            addOutgoing("Transition", new String[] {"State",
                "Activity",
                "Decision",
                "Signal Receipt",
                "Signal Sending",
                "History",
                "End State",
                "Synchronization Bar"});
            addOutgoing("Object Flow", new String[] { "Object" });
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] { "Image Point", "Image Node" });
            addSelfLink("Transition");
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class ObjectData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public ObjectData()
            : base("Object", "Object")
        {
            // Object Flows may also run the other way, from an Object into a Signal Receipt, an
            // Activity or a Synchronization Bar.
            addOutgoing("Object Flow", new String[] {
                "Signal Receipt",
                "Activity",
                "Synchronization Bar"});
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class StateData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public StateData()
            : base("State", "State")
        {
            // A State may hold History, which the package-level lists do not allow.
            addChild("Activity");
            addChild("Signal Receipt");
            addChild("Signal Sending");
            addChild("Decision");
            addChild("State");
            addChild("Start State");
            addChild("End State");
            addChild("History");
            addChild("Synchronization Bar");
            addChild("Object");
            addChild("Note");
            addChild("Internal Transition");
            addChild("Deferred Event");
            addOutgoing("Transition", new String[] {"State",
                "Activity",
                "Decision",
                "Signal Receipt",
                "Signal Sending",
                "History",
                "End State",
                "Synchronization Bar"});
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
            addSelfLink("Transition");
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class InternalTransitionData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public InternalTransitionData()
            : base("Internal Transition", "Internal Transition")
        {
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class DeferredEventData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public DeferredEventData()
            : base("Deferred Event", "Deferred Event")
        {
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class HistoryData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public HistoryData()
            : base("History", "History")
        {
            addOutgoing("Transition", new String[] {"State",
                "Activity",
                "Decision",
                "Signal Receipt",
                "Signal Sending",
                "History",
                "End State",
                "Synchronization Bar"});
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
            addSelfLink("Transition");
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class StartData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public StartData()
            : base("Start State", "Start State")
        {
            // A Start State can send Transitions but registers no self link.
            addOutgoing("Transition", new String[] {"State",
                "Activity",
                "Decision",
                "Signal Receipt",
                "Signal Sending",
                "History",
                "End State",
                "Synchronization Bar"});
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class EndData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public EndData()
            : base("End State", "End State")
        {
            // An End State has no outgoing Transition, so it can only end a flow.
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class ForkJoinData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public ForkJoinData()
            : base("Synchronization Bar", "Synchronization Bar")
        {
            // A Synchronization Bar can send Transitions but has no self link.
            addOutgoing("Transition", new String[] {"State",
                "Activity",
                "Decision",
                "Signal Receipt",
                "Signal Sending",
                "History",
                "End State",
                "Synchronization Bar"});
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class SwimLaneData : NodeMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public SwimLaneData()
            : base("Swimlane", "Swimlane")
        {
            // A Swimlane may hold the package-level node types, but not History or another
            // Swimlane.
            addChild("Activity");
            addChild("Signal Receipt");
            addChild("Signal Sending");
            addChild("Decision");
            addChild("State");
            addChild("Start State");
            addChild("End State");
            addChild("Synchronization Bar");
            addChild("Object");
            addChild("Note");
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] {"Image Point", "Image Node"});
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class TransitionLinkData : LinkMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public TransitionLinkData()
            : base("Transition", "Transition")
        {
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class ObjectFlowLinkData : LinkMetaData
    {
        /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
        /// for outgoing links, etc.</summary>
        public ObjectFlowLinkData()
            : base("Object Flow", "Object Flow")
        {
        }
    }

    /// <summary>We specify here what it can have as children, or what nodes of what kind can be targets 
    /// for outgoing links, etc.</summary>
    public class DiagramActivityData : DiagramMetaData
    {
        /// <summary>We specify here which metaclasses can be mapped to diagramelements in this kind of diagram,
        /// and which can be children in the diagram structure</summary>
        public DiagramActivityData()
            : base("Activity Diagram", "Activity Diagram")
        {
        }
    }
}
