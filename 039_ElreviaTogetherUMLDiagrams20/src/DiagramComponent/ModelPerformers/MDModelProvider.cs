namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.OpenAPI3.ModuleManager;
	using Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers;

	/// <summary>
	/// This class provides the MetaData for model elements by object that implements
	/// the interface <see cref="IModelProvider"/>.
	/// It is called by the first model access only once.
	/// </summary>
	internal class MDModelProvider : ModelExtensionProvider
	{
        /// <summary>
        /// Registration order is nodes, links, the diagram, then the containment helpers for
        /// project and package.
        /// </summary>
        public MDModelProvider(string group): base(group)
        {
            this.addMetaData(new Component20Data());
            this.addMetaData(new Port20Data());
            this.addMetaData(new Interface20Data()); 
            
            this.addMetaData(new DelegationConnectorLink20Data());
            this.addMetaData(new RealizationLink20Data());
            
            this.addMetaData(new DiagramComponent20Data());
            //these meta data are to help layout design diagram contents hierarchically
            this.addMetaData(new ProjectData());
            this.addMetaData(new DesignPackageData());
        }
	}
}
