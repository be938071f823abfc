/*
 * Declares that a plain namespace package node may hold Component, Subsystem and Note children,
 * like DesignPackageData but with non-design identifiers.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Inspector;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
    class PackageData : NodeMetaData
    {
        public PackageData() : base("mf:Namespace", "mt:Namespace", "Package", "rc:Namespace")
        {
            addChild("Component");
            addChild("Subsystem");
            addChild("Note");
        }
    }
}
