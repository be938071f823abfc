namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

	/// <summary> 
	/// 	This class provides the metadata for DelegationConnector link.
	/// </summary>
	internal class DelegationConnectorLink20Data : LinkMetaData
	{
        /// <summary>
        /// The delegation connector reuses the Connector20 metaclass under its own registration
        /// class.
        /// </summary>
        public DelegationConnectorLink20Data() : base("Connector20","rc:delegationConnector20")
        {
        } 
	}

	/// <summary> 
	/// 	This class provides the metadata for Realization link.
	/// </summary>
	internal class RealizationLink20Data : LinkMetaData
	{
        public RealizationLink20Data() : base("Realization20", "Realization20")
        {
        } 
	}
}
