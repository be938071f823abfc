using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Provides metadata information for the design project. 
    /// Describes the project modelling framework and root element structure.
    /// </summary>
    internal class ProjectData : MetaData
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public ProjectData() : 
            base("Category_Project", 
            "mf:Project", 
            "mt:Project",
            "Project", 
            "Project") 
        {
            // The element types allowed directly under a design project; the design package allows
            // the same list.
            addChild("rc:design:Namespace20");
            addChild("rc:design:Class20");
            addChild("rc:design:Interface20");
            // Bare names such as "Enumeration" and "DataType" have to match what their
            // registration performers return.
            addChild("Enumeration");
            addChild("DataType");
            addChild("rc:design:AssociationClass20");
            addChild("rc:design:AssociationClassLinkAspect20");
            addChild("InstanceSpecification20");
            addChild("Constraint");
            addChild("Note");
            addChild("Image Node");
       }
    }
}
