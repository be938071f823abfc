namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.OpenAPI3.ModuleManager;

	/// <summary>This class provides the metadata for component diagram.</summary>
	internal class DiagramComponent20Data : DiagramMetaData
	{
	    /// <summary>Create new DiagramComponent20Data instance.
		/// Defines a new MetaData with the specified attributes.
		/// </summary>
	    public DiagramComponent20Data():base("ComponentDiagram20", "ComponentDiagram20")
        {
        }
	}
}
