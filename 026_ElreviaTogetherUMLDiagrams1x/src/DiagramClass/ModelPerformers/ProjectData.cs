/*
 * Describes the project root with the five-argument base that leads with a category name. A
 * project holds packages, classifiers, link aspects, objects and constraints, and declares no
 * links.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class ProjectData : MetaData
	{
        public ProjectData()
            : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
        {
            addChild("rc:design:Namespace");
            addChild("rc:design:Class");
            addChild("rc:design:Interface");
            addChild("rc:design:AssociationClass");
            addChild("rc:design:AssociationClassLinkAspect");
            addChild("Object");
            addChild("Constraint");
        }
    }
}
