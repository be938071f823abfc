using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.ModelPerformers
{
    /// <summary>
    /// Metadata of the UML 2.0 activity diagram: an activity holds its nodes and partitions; the
    /// nodes are joined by control flows, and object flows join the nodes that carry objects.
    /// </summary>
    internal class MDModelProvider : ModelExtensionProvider
    {
        /// <summary>The executable and control nodes: they take control flows.</summary>
        internal static readonly string[] CONTROL_NODES = new string[] {
            DiagramConstants.action20, DiagramConstants.acceptEventAction20, DiagramConstants.acceptTimeEventAction20,
            DiagramConstants.sendSignalAction20, DiagramConstants.initialNode20, DiagramConstants.activityFinalNode20,
            DiagramConstants.flowFinalNode20, DiagramConstants.decisionNode20, DiagramConstants.mergeNode20,
            DiagramConstants.forkNode20, DiagramConstants.joinNode20 };

        /// <summary>The nodes that carry objects: they take object flows.</summary>
        internal static readonly string[] OBJECT_NODES = new string[] {
            DiagramConstants.anonymousObjectNode20, DiagramConstants.centralBufferNode20, DiagramConstants.dataStoreNode20,
            DiagramConstants.activityParameterNode20, DiagramConstants.inputPin20, DiagramConstants.outputPin20,
            DiagramConstants.valuePin20, DiagramConstants.action20, DiagramConstants.decisionNode20,
            DiagramConstants.mergeNode20, DiagramConstants.forkNode20, DiagramConstants.joinNode20,
            DiagramConstants.activityFinalNode20, DiagramConstants.flowFinalNode20 };

        public MDModelProvider(string group) : base(group)
        {
            addMetaData(new ActivityDiagram20Data());
            addMetaData(new Activity20Data());
            addMetaData(new ActivityPartition20Data());
            foreach (string node in CONTROL_NODES)
            {
                addMetaData(new ActivityNode20Data(node));
            }
            foreach (string node in OBJECT_NODES)
            {
                if (System.Array.IndexOf(CONTROL_NODES, node) < 0)
                {
                    addMetaData(new ActivityNode20Data(node));
                }
            }
            addMetaData(new ActivityFlow20Data(DiagramConstants.controlFlow20));
            addMetaData(new ActivityFlow20Data(DiagramConstants.objectFlow20));
            addMetaData(new ProjectData());
            addMetaData(new DesignPackageData());
        }
    }

    internal class ActivityDiagram20Data : DiagramMetaData
    {
        public ActivityDiagram20Data() : base(DiagramConstants.ACTIVITYDIAGRAM20, DiagramConstants.ACTIVITYDIAGRAM20)
        {
            addChild(DiagramConstants.activity20);
            addChild(DiagramConstants.note);
        }
    }

    /// <summary>An activity: its nodes, its partitions and its parameters; it is a behavior.</summary>
    internal class Activity20Data : NodeMetaData
    {
        public Activity20Data() : base(DiagramConstants.activity20, DiagramConstants.activity20)
        {
            foreach (string node in MDModelProvider.CONTROL_NODES)
            {
                addChild(node);
            }
            foreach (string node in MDModelProvider.OBJECT_NODES)
            {
                addChild(node);
            }
            addChild(DiagramConstants.activityPartition);
            addChild(DiagramConstants.note);
            addOutgoing("Note Link", new string[] { DiagramConstants.note });
        }
    }

    /// <summary>A partition (swimlane) holds subpartitions; the nodes name it ("@inPartition").</summary>
    internal class ActivityPartition20Data : NodeMetaData
    {
        public ActivityPartition20Data() : base(DiagramConstants.activityPartition, DiagramConstants.activityPartition)
        {
            addChild(DiagramConstants.activityPartition);
        }
    }

    /// <summary>
    /// An activity node: a control node starts control flows to control nodes, an object node
    /// object flows to object nodes; an initial node is never a flow's target, a final node never
    /// its source.
    /// </summary>
    internal class ActivityNode20Data : NodeMetaData
    {
        public ActivityNode20Data(string metaclass) : base(metaclass, metaclass)
        {
            bool isFinal = metaclass == DiagramConstants.activityFinalNode20 || metaclass == DiagramConstants.flowFinalNode20;
            if (metaclass == DiagramConstants.action20 || metaclass == DiagramConstants.sendSignalAction20
                || metaclass == DiagramConstants.acceptEventAction20 || metaclass == DiagramConstants.acceptTimeEventAction20)
            {
                addChild(DiagramConstants.inputPin20);
                addChild(DiagramConstants.outputPin20);
                addChild(DiagramConstants.valuePin20);
            }
            if (!isFinal)
            {
                if (System.Array.IndexOf(MDModelProvider.CONTROL_NODES, metaclass) >= 0)
                {
                    addOutgoing(DiagramConstants.controlFlow20, Targets(MDModelProvider.CONTROL_NODES));
                }
                if (System.Array.IndexOf(MDModelProvider.OBJECT_NODES, metaclass) >= 0)
                {
                    addOutgoing(DiagramConstants.objectFlow20, Targets(MDModelProvider.OBJECT_NODES));
                }
            }
            addOutgoing("Note Link", new string[] { DiagramConstants.note });
        }

        private static string[] Targets(string[] nodes)
        {
            return System.Array.FindAll(nodes, n => n != DiagramConstants.initialNode20);
        }
    }

    internal class ActivityFlow20Data : LinkMetaData
    {
        public ActivityFlow20Data(string metaclass) : base(metaclass, metaclass)
        {
        }
    }

    internal class ProjectData : MetaData
    {
        public ProjectData() : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
        {
            addChild(DiagramConstants.activity20);
        }
    }

    internal class DesignPackageData : NodeMetaData
    {
        public DesignPackageData() : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace20")
        {
            addChild(DiagramConstants.activity20);
        }
    }
}
