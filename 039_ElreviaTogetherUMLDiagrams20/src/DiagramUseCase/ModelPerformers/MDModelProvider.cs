using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramUseCase.ModelPerformers
{
    /// <summary>
    /// Metadata of the UML 2.0 use case diagram: actors and use cases, in a subject or not; actors
    /// are associated with use cases, a use case includes or extends another.
    /// </summary>
    internal class MDModelProvider : ModelExtensionProvider
    {
        public MDModelProvider(string group) : base(group)
        {
            addMetaData(new UseCaseDiagram20Data());
            addMetaData(new Actor20Data());
            addMetaData(new UseCase20Data());
            addMetaData(new UseCaseClassifier20Data());
            addMetaData(new UseCaseLink20Data("Include20"));
            addMetaData(new UseCaseLink20Data("Extend20"));
            addMetaData(new ProjectData());
            addMetaData(new DesignPackageData());
        }
    }

    internal class UseCaseDiagram20Data : DiagramMetaData
    {
        public UseCaseDiagram20Data() : base("UseCaseDiagram20", "UseCaseDiagram20")
        {
            addChild("Actor20");
            addChild("UseCase20");
            addChild("UseCaseClassifier20");
            addChild("Note");
        }
    }

    internal class Actor20Data : NodeMetaData
    {
        public Actor20Data() : base("Actor20", "Actor20")
        {
            addOutgoing("KernelAssociation20", new string[] { "UseCase20" });
            addOutgoing("Generalization20", new string[] { "Actor20" });
            addOutgoing("Note Link", new string[] { "Note" });
        }
    }

    /// <summary>A use case: it holds extension points; it may not include or extend itself.</summary>
    internal class UseCase20Data : NodeMetaData
    {
        public UseCase20Data() : base("UseCase20", "UseCase20")
        {
            addChild("ExtensionPoint20");
            addOutgoing("Include20", new string[] { "UseCase20" });
            addOutgoing("Extend20", new string[] { "UseCase20" });
            addOutgoing("Generalization20", new string[] { "UseCase20" });
            addOutgoing("KernelAssociation20", new string[] { "Actor20" });
            addOutgoing("Note Link", new string[] { "Note" });
        }
    }

    /// <summary>The subject (system boundary) the use cases belong to.</summary>
    internal class UseCaseClassifier20Data : NodeMetaData
    {
        public UseCaseClassifier20Data() : base("UseCaseClassifier20", "UseCaseClassifier20")
        {
            addChild("UseCase20");
            addChild("Note");
        }
    }

    internal class UseCaseLink20Data : LinkMetaData
    {
        public UseCaseLink20Data(string metaclass) : base(metaclass, metaclass)
        {
        }
    }

    internal class ProjectData : MetaData
    {
        public ProjectData() : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
        {
            addChild("Actor20");
            addChild("UseCase20");
            addChild("UseCaseClassifier20");
        }
    }

    internal class DesignPackageData : NodeMetaData
    {
        public DesignPackageData() : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace20")
        {
            addChild("Actor20");
            addChild("UseCase20");
            addChild("UseCaseClassifier20");
        }
    }
}
