/*
 * Describes the default design diagram, shown as a class diagram but registered under the package
 * diagram class. It may hold namespaces and classifier nodes directly, plus the design class
 * diagram and diagrams of several other kinds.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	public class DefaultDesignDiagramClassData : DiagramMetaData
	{
        public DefaultDesignDiagramClassData() :
            base("mf:defaultDiagram", "mt:DefaultDesignClassDiagram", "Class Diagram", "rc:Design Package Diagram")
        {
            // Classifier children mirror those a package accepts, minus objects, constraints,
            // notes and images.
            addChild("rc:design:Namespace");
            addChild("rc:design:Class");
            addChild("rc:design:Interface");
            addChild("rc:design:AssociationClass");
            addChild("rc:design:AssociationClassLinkAspect");
            // Listing diagram kinds as children lets those diagrams sit inside the default
            // diagram.
            addChild("rc:Design Class Diagram");
            addChild("Activity Diagram");
            addChild("Component Diagram");
            addChild("Deployment Diagram");
            addChild("State Diagram");
            addChild("Use Case Diagram");
            addChild("rc:Sequence Diagram");
            addChild("rc:Collaboration Diagram");
        }
    }
}
