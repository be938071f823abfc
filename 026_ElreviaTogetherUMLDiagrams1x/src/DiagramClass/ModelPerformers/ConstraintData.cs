/*
 * Describes constraint nodes, built from a single name. A constraint holds a value specification
 * and ties by ConstraintLink to classes, interfaces, operations, constructors, attributes and
 * association classes.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
    class ConstraintData : NodeMetaData
	{
        public ConstraintData() :
            base("Constraint")
        {
            addChild("ValueSpecification");
            addOutgoing("Note Link", "Note");
            addOutgoing("Image Link", "Image Point", "Image Node");
            // The destination of this link is the element that ConstraintLinkPerformer tags with
            // the constraint's uin.
            addOutgoing("ConstraintLink", "rc:design:Class", "rc:design:Interface", "rc:design:Operation", "rc:design:Constructor", "rc:design:Attribute", "rc:design:AssociationClass");
        }
	}
}
