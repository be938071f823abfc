/*
 * Describes the class node: which child elements a class may hold and which links it may start and
 * toward which targets. The same rules serve subtypes through the protected constructor, which
 * takes the identifiers as arguments.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class ClassData : NodeMetaData
	{
        /// <summary>
        /// A plain class passes its own family, type, metaclass and registration names to the
        /// shared setup.
        /// </summary>
        public ClassData() 
            : this("mf:design:Classifier", "mt:design:Class", "Class", "rc:design:Class")
		{
        }

        /// <summary>
        /// Subtypes such as AssociationClassData call this with their own identifiers and still get
        /// every child and link rule below.
        /// </summary>
        protected ClassData(string metaFamily, string metaType, string metaclass, string regClass)
            : base(metaFamily, metaType, metaclass, regClass)
        {
            addChild("rc:design:Attribute");
            addChild("rc:design:Operation");
            addChild("rc:design:Constructor");
			// Classes may nest further classes, association classes, link aspects and interfaces,
			// not just members.
			addChild("rc:design:Class");
            addChild("rc:design:AssociationClass");
            addChild("rc:design:AssociationClassLinkAspect");
			addChild("rc:design:Interface");

            addOutgoing("Note Link", "Note");
            addOutgoing("Image Link", "Image Point", "Image Node");
			addOutgoing("rc:design:GeneralizationLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass");
            addOutgoing("rc:design:ImplementationLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass");
            addOutgoing("rc:design:AssociationLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass");
            addOutgoing("rc:design:DependencyLink", "rc:design:Class", "rc:design:Interface", "rc:design:AssociationClass", "Object", "rc:design:Namespace");
            // Association and dependency links may also start and end on the same class.
            addSelfLink("rc:design:AssociationLink");
            addSelfLink("rc:design:DependencyLink");

        }
    }
}
