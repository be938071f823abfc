/*
 * Describes interface nodes, which reuse the class metaclass name but a separate registration
 * class. An interface holds attributes, operations and constructors but no nested classifiers, and
 * may generalize or implement only other interfaces while associating with and depending on the
 * same targets as a class.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class InterfaceData : NodeMetaData
	{
		public InterfaceData() : base("mf:design:Classifier", "mt:design:Interface", "Class", "rc:design:Interface")
		{
            addChild("rc:design:Attribute");
            addChild("rc:design:Operation");
            addChild("rc:design:Constructor");
            addOutgoing("Note Link", "Note");			
            addOutgoing("Image Link", "Image Point", "Image Node");			
            // Classes and association classes are left out as targets here, unlike in ClassData.
            addOutgoing("rc:design:GeneralizationLink", "rc:design:Interface");	
            addOutgoing("rc:design:ImplementationLink", "rc:design:Interface");
            addOutgoing("rc:design:AssociationLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass");
            addOutgoing("rc:design:DependencyLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass", "Object", "rc:design:Namespace");
            addSelfLink("rc:design:AssociationLink");
            addSelfLink("rc:design:DependencyLink");
        }
	}
}
