using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Metadata of the UML 2.0 class and package diagrams of design projects and of the elements
    /// they hold. The members share the UML 1.x design meta types ("mt:design:Attribute", ...), so
    /// the performers registered for those types serve them as well.
    /// </summary>
    internal class MDModelProvider : ModelExtensionProvider
    {
        public MDModelProvider(string group) : base(group)
        {
            addMetaData(new Class20Data());
            addMetaData(new Interface20Data());
            addMetaData(new AssociationClass20Data());
            addMetaData(new Attribute20Data());
            addMetaData(new Operation20Data());
            addMetaData(new Constructor20Data());
            addMetaData(new ClassDiagram20Data());
            addMetaData(new PackageDiagram20Data());
            addMetaData(new ProjectData());
            addMetaData(new DesignPackageData());
        }
    }

    /// <summary>An association class: a class that is also an association.</summary>
    internal class AssociationClass20Data : Class20Data
    {
        public AssociationClass20Data()
            : base("mf:design:Classifier", "mt:design:AssociationClass", "AssociationClass20", "rc:design:AssociationClass20")
        {
        }
    }

    internal class Attribute20Data : NodeMetaData
    {
        public Attribute20Data() : base("mf:design:Attribute", "mt:design:Attribute", "Attribute20", "rc:design:Attribute20")
        {
        }
    }

    internal class Operation20Data : NodeMetaData
    {
        public Operation20Data() : base("mf::design:Operation", "mt:design:Operation", "Operation20", "rc:design:Operation20")
        {
            addChild("Parameter");
        }
    }

    internal class Constructor20Data : NodeMetaData
    {
        public Constructor20Data() : base("mf::design:Operation", "mt:design:Operation", "Operation20", "rc:design:Constructor20")
        {
            addChild("Parameter");
        }
    }

    /// <summary>The class diagram of a design project.</summary>
    internal class ClassDiagram20Data : DiagramMetaData
    {
        public ClassDiagram20Data() : base("mt:DesignClassDiagram", "ClassDiagram20", "rc:Design Class Diagram 20")
        {
            addChild("rc:design:Class20");
            addChild("rc:design:Interface20");
            addChild("rc:design:AssociationClass20");
            addChild("rc:design:Namespace20");
            addChild("Enumeration");
            addChild("DataType");
            addChild("InstanceSpecification20");
            addChild("Note");
        }
    }

    /// <summary>The package's default diagram: a class diagram shown for the package.</summary>
    internal class PackageDiagram20Data : DiagramMetaData
    {
        public PackageDiagram20Data() : base("mf:defaultDiagram", "mt:DefaultDesignClassDiagram", "ClassDiagram20", "rc:Design Package Diagram 20")
        {
            addChild("rc:design:Class20");
            addChild("rc:design:Interface20");
            addChild("rc:design:AssociationClass20");
            addChild("rc:design:Namespace20");
            addChild("Enumeration");
            addChild("DataType");
            addChild("InstanceSpecification20");
            addChild("Note");
        }
    }
}
