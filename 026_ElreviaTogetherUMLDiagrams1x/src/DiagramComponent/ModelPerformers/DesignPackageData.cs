/*
 * Declares that a design-namespace package node may hold Component, Subsystem and Note children.
 * It matches PackageData except for its design-prefixed identifiers.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Inspector;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
    class DesignPackageData : NodeMetaData
    {
        public DesignPackageData() : base("mf:design:Namespace", "mt:design:Namespace", "Package", "rc:design:Namespace")
        {
            addChild("Component");
            addChild("Subsystem");
            addChild("Note");
        }
    }
}
