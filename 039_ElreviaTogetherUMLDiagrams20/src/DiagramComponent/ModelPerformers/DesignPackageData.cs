namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.OpenAPI3.ModuleManager;
	using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

	/// <summary>This class provides metadata about depedent design packages.
	/// These space-filling packages have no corresponding meta-model classes.
	/// It is introduced to adjust hierarchical containment between 2.0 elements.
	/// </summary>
	internal class DesignPackageData : NodeMetaData
	{
	    /// <summary>
	    /// Defines a new MetaData with the specified attributes.
	    /// </summary>
	    public DesignPackageData():base("mf:design:Namespace", "mt:design:Namespace", "Package" ,"rc:design:Namespace20")
        {
        	// Same child list as ProjectData, so a design package accepts what a project does.
        	this.addChild("Component20" );
		    this.addChild("rc:design:Interface20" );
		    this.addChild("InstanceSpecification20" );
		    this.addChild("Note");	
        }
	}
}
