/*
 * Declares the metadata of a 2.0 design package. It sets the kinds the package may contain and the
 * dependency, note and image links it may start. Its child list is the same as the one in the
 * project metadata.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Provides metadata information for the design source packages.
    /// Describes the design source package modelling framework.
    /// </summary>
    internal class DesignPackageData : NodeMetaData
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public DesignPackageData() : 
            base("mf:design:Namespace", "mt:design:Namespace", 
            "Package", "rc:design:Namespace20") 
        {
            // The package's own registration class is an allowed child, so packages can nest.
            addChild("rc:design:Namespace20");
            addChild("rc:design:Class20");
            addChild("rc:design:Interface20");
            addChild("Enumeration");
            addChild("DataType");
            addChild("rc:design:AssociationClass20");
            addChild("rc:design:AssociationClassLinkAspect20");            
            addChild("InstanceSpecification20");
            addChild("Constraint");
            addChild("Note");
            addChild("Image Node");

            // A package dependency may also target another package, which the class dependency
            // targets do not include.
            addOutgoing("Dependency20", new string[] { "rc:design:Class20", "rc:design:Interface20", "rc:design:AssociationClass20", "rc:design:Namespace20" });
            addOutgoing("Note Link", new string[] { "Note" });
            // No self links are declared for packages.
            addOutgoing("Image Link", new string[] { "Image Point", "Image Node" });
        }
    }
}
