/*
 * Creates a model extension provider for a group and fills it with metadata. The constructor
 * passes the group to the base class, then registers twenty-eight metadata objects, each a new
 * instance, through successive addMetaData calls.
 */
using Elrevia.Together.UMLDiagrams1x;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers { 
	internal class MDModelProvider: ModelExtensionProvider
	{
		public MDModelProvider(string group)
			: base(group)
		{
			// Registration happens only in this constructor, so the provider's metadata set is
			// fixed once construction ends. Supporting another element kind means adding another
			// addMetaData call here.
			addMetaData(new DiagramInteraction20Data());
			addMetaData(new LifelineData());
			addMetaData(new ExecutionOccurenceData());
			addMetaData(new CombinedFragmentData());
			addMetaData(new StateInvariantData());
			addMetaData(new ActionExecutionSpecificationData());
			addMetaData(new LinkToStateOrRegionData());
			addMetaData(new MessageData());
			addMetaData(new ReturnData());
			addMetaData(new CommunicationData());
			addMetaData(new InteractionOccurenceData());
			addMetaData(new InteractionOperandData());
			addMetaData(new InteractionConstraintData());
			addMetaData(new MountingLinkData());
			addMetaData(new MountingRegionData());
			addMetaData(new InteractionData());
			addMetaData(new LinkToContextData());
			addMetaData(new LinkToSpecificationData());
			addMetaData(new LinkFromDiagramToInteractionData());
			addMetaData(new LinkToInteractionData());
			addMetaData(new LinkToDecompositionData());
			addMetaData(new LinkToConnectableElementData());
			addMetaData(new LinkToSignatureNamedElementData());
			addMetaData(new InvocationOccurenceData());
			addMetaData(new OperatorHolderData());
			addMetaData(new MessageArgumentData());
			addMetaData(new ProjectData());
			addMetaData(new DesignPackageData());

		}
	}
}
