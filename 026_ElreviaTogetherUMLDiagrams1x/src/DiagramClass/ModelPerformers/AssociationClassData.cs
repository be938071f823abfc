/*
 * Describes the association class node as a class variant: it reuses the protected ClassData
 * constructor, so it gets all of a class's children and links, and then adds its own outgoing
 * rules.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class AssociationClassData : ClassData
	{
        public AssociationClassData()
            : base("mf:design:Classifier", "mt:design:AssociationClass", "AssociationClass", "rc:design:AssociationClass")
        {
            // In the node types shown, only the association class may start the connector link,
            // and only toward the association class link aspect.
            addOutgoing("rc:design:AssociationClassConnectorAspect", "rc:design:AssociationClassLinkAspect");
            // These four link rules and the two self links below are also added by the ClassData
            // constructor, which runs before this body.
            addOutgoing("rc:design:GeneralizationLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass");
            addOutgoing("rc:design:ImplementationLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass");
            addOutgoing("rc:design:AssociationLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass");
            addOutgoing("rc:design:DependencyLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass", "Object", "rc:design:Namespace");
            addSelfLink("rc:design:AssociationLink");
            addSelfLink("rc:design:DependencyLink");
        }
    }
}
