using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramCompositeStructure.ModelPerformers
{
    /// <summary>
    /// Metadata of the UML 2.0 composite structure diagram: classes and collaborations with their
    /// parts and ports, joined by connectors.
    /// </summary>
    internal class MDModelProvider : ModelExtensionProvider
    {
        internal static readonly string[] CONNECTABLE = new string[] { "Part20", "Port20", "rc:design:Class20", "rc:design:Interface20", "Component20", "rc:design:AssociationClass20" };

        public MDModelProvider(string group) : base(group)
        {
            addMetaData(new CompositeStructureDiagram20Data());
            addMetaData(new Collaboration20Data());
            addMetaData(new Part20Data());
            addMetaData(new CollaborationOccurrence20Data());
            addMetaData(new Connector20Data());
            addMetaData(new ProjectData());
            addMetaData(new DesignPackageData());
        }
    }

    internal class CompositeStructureDiagram20Data : DiagramMetaData
    {
        public CompositeStructureDiagram20Data() : base("CompositeStructureDiagram20", "CompositeStructureDiagram20")
        {
            addChild("rc:design:Class20");
            addChild("rc:design:Interface20");
            addChild("Collaboration20");
            addChild("CollaborationOccurrence20");
            addChild("Note");
        }
    }

    /// <summary>A collaboration: its roles are parts.</summary>
    internal class Collaboration20Data : NodeMetaData
    {
        public Collaboration20Data() : base("Collaboration20", "Collaboration20")
        {
            addChild("Part20");
            addChild("CollaborationOccurrence20");
            addOutgoing("Note Link", new string[] { "Note" });
        }
    }

    /// <summary>A part of a structured classifier; connectors join it to the other parts and ports.</summary>
    internal class Part20Data : NodeMetaData
    {
        public Part20Data() : base("Part20", "Part20")
        {
            addChild("Port20");
            addOutgoing("rc:connector20", MDModelProvider.CONNECTABLE);
            addOutgoing("Note Link", new string[] { "Note" });
        }
    }

    /// <summary>The use of a collaboration; its role bindings go to the parts.</summary>
    internal class CollaborationOccurrence20Data : NodeMetaData
    {
        public CollaborationOccurrence20Data() : base("CollaborationOccurrence20", "CollaborationOccurrence20")
        {
            addOutgoing("RoleBindingLink20", new string[] { "Part20" });
            addOutgoing("CollaborationRoleLink20", new string[] { "Collaboration20" });
        }
    }

    /// <summary>The connector: one metaclass, "Connector20", registered by its kind (assembly here).</summary>
    internal class Connector20Data : LinkMetaData
    {
        public Connector20Data() : base("Connector20", "rc:connector20")
        {
        }
    }

    internal class ProjectData : MetaData
    {
        public ProjectData() : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
        {
            addChild("Collaboration20");
        }
    }

    internal class DesignPackageData : NodeMetaData
    {
        public DesignPackageData() : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace20")
        {
            addChild("Collaboration20");
        }
    }
}
