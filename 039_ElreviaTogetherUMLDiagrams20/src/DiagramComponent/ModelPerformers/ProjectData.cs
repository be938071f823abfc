namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.OpenAPI3.ModuleManager;
	using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

	/// <summary>
	/// This class provides metadata about a project
	/// </summary>
	internal class ProjectData : MetaData
	{
	    /// <summary>
	    /// Defines a new MetaData with the specified attributes.
	    /// </summary>
	    public ProjectData(): base("Category_Project", "mf:Project", "mt:Project", "Project", "Project")
        {
            // Lists the elements allowed directly inside a project on this diagram; keep it in
            // step with DesignPackageData.
            this.addChild("Component20" );
		    this.addChild("rc:design:Interface20" );
		    this.addChild("InstanceSpecification20" );
		    this.addChild("Note");        
        }
	}
}
