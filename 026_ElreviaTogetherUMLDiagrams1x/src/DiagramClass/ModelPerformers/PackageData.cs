/*
 * Describes package nodes, which hold nested packages, classifiers, link aspects, objects,
 * constraints, notes and images, and may depend on classes, interfaces, association classes and
 * other packages.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class PackageData : NodeMetaData
	{
        public PackageData()
            : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace")
        {
            addChild("rc:design:Namespace");
            addChild("rc:design:Class");
            addChild("rc:design:Interface");
            addChild("rc:design:AssociationClass");
            addChild("rc:design:AssociationClassLinkAspect");
            // Objects, constraints, notes and images can be placed in a package but not directly
            // in the default diagram.
            addChild("Object");
            addChild("Constraint");
            addChild("Note");
            addChild("Image Node");

            addOutgoing("rc:design:DependencyLink",
                        "rc:design:Class",
                        "rc:design:Interface",
                        "rc:design:AssociationClass",
                        "rc:design:Namespace");
            addOutgoing("Note Link", "Note");
            addOutgoing("Image Link", "Image Point", "Image Node");
        }
    }
}
