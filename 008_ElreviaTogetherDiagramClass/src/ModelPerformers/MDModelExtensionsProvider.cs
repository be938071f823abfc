/*
 * Sets up a class-diagram model extension provider by giving the base provider a group name, then
 * passing it one newly created metadata object for each kind of model element. These kinds range
 * from packages and diagrams through classifiers and members to several link kinds. All of this
 * happens in the constructor.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DiagramClass.ModelPerformers
{
	internal class MDModelExtensionsProvider : ModelExtensionProvider
	{
		/// <summary>
		/// The group string goes to the base constructor first, so the base is built before any
		/// metadata is added.
		/// </summary>
		public MDModelExtensionsProvider(string group)
			: base(group)
		{
			base.addMetaData(new PackageData());
			base.addMetaData(new ProjectData());
			base.addMetaData(new ClassDiagramData());
			base.addMetaData(new DefaultClassDiagramData());
			base.addMetaData(new ClassData());
			base.addMetaData(new InterfaceData());
			base.addMetaData(new DispInterfaceData());
			base.addMetaData(new TypedefData());
			base.addMetaData(new AttributeData());
			base.addMetaData(new OperationData());
			base.addMetaData(new OperatorData());
			base.addMetaData(new ConstructorData());
			base.addMetaData(new DestructorData());
			base.addMetaData(new EnumValueData());
			base.addMetaData(new PropertyData());
			base.addMetaData(new AccessorData());
			base.addMetaData(new ObjectData());
			// Link kinds go through the same addMetaData call as element kinds.
			base.addMetaData(new AssociationLinkData());
			base.addMetaData(new GeneralizationLinkData());
			base.addMetaData(new ImplementationLinkData());
			base.addMetaData(new StructData());
			base.addMetaData(new EnumData());
			base.addMetaData(new DelegateData());
			base.addMetaData(new IndexerData());
			base.addMetaData(new EventData());
			base.addMetaData(new AssociationClassData());
			base.addMetaData(new AssociationClassLinkAspectData());
			base.addMetaData(new AssociationClassConnectorLinkData());
			base.addMetaData(new AssociationEndLinkData());
			base.addMetaData(new ConstraintData());
			base.addMetaData(new PureAttributeData());
			base.addMetaData(new ScDependencyLinkData());
		}
	}
}
