using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Metamodel;
using Elrevia.Together.OpenAPI3.Inspector;

using Elrevia.Together.ModelBasics.Constants;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
    /// <summary>
    /// Allows components, subsystems and notes inside a plain namespace package.
    /// </summary>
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
