/*
 * Registers the design class diagram's metadata with a null family; unlike the default diagram it
 * declares no children.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	public class DesignDiagramClassData : DiagramMetaData
	{
        public DesignDiagramClassData() :
            base(null, "mt:DesignClassDiagram", "Class Diagram", "rc:Design Class Diagram")
        {
        }
    }
}
