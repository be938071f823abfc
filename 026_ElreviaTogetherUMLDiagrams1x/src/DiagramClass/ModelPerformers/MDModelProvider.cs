/*
 * Gathers the metadata types defined alongside it into one model extension provider for the given
 * group: link kinds, classifier and member nodes, constraints and value specifications, both class
 * diagram kinds, and the project, package and object types.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
	class MDModelProvider : ModelExtensionProvider
	{
		public MDModelProvider(string group) : base(group)
		{
			// Link metadata is registered first, then node types.
			addMetaData(new AssociationLinkData());
			addMetaData(new GeneralizationLinkData());
			addMetaData(new ImplementationLinkData());
			addMetaData(new DependencyLinkData());
            addMetaData(new ClassData());
            addMetaData(new InterfaceData());
            addMetaData(new AttributeData());
            addMetaData(new OperationData());
            addMetaData(new ConstructorData());
            addMetaData(new ParameterData());
            addMetaData(new AssociationClassData());
            addMetaData(new AssociationClassLinkAspectData());
            addMetaData(new AssociationClassConnectorLinkData());
            addMetaData(new AssociationEndLinkData());
            addMetaData(new ConstraintData());
            addMetaData(new ConstraintLinkData());
            // ParameterData is passed to addMetaData a second time here, as a new instance.
            addMetaData(new ParameterData());
            addMetaData(new ValueSpecificationData());
            addMetaData(new RaisedExceptionLinkData());
            // Diagram and container metadata come last.
            addMetaData(new DesignDiagramClassData());
            addMetaData(new DefaultDesignDiagramClassData());
            addMetaData(new ProjectData());
            addMetaData(new PackageData());
            addMetaData(new ObjectData());
		}
	}
}
