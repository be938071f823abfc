namespace Elrevia.Together.DiagramClass.ModelPerformers
{
	/// <summary>
	/// Category, meta-family ("mf:"), meta-type ("mt:") and registration ("rc:") ids of the class diagram model.
	/// </summary>
	public static class KnownIDs
	{
		public const string CATEGORY_PROJECT = "Category_Project";
		public const string CONSTRAINT = "Constraint";
		public const string CONSTRAINT_LINK = "ConstraintLink";
		public const string IMAGE_LINK = "ImageLink";
		public const string IMAGE_NODE = "Image";
		public const string IMAGE_POINT = "ImagePoint";
		public const string NOTE = "Note";
		public const string NOTE_LINK = "NoteLink";
		public const string OBJECT = "Object";

		public const string MF_ASSOCIATION_LINK = "mf:AssociationLink";
		public const string MF_ASSOCIATION_LINK_END = "mf:AssociationLinkEnd";
		public const string MF_ASSOC_CLASS_CONNECT_ASPECT = "mf:AssociationClassConnectorAspect";
		public const string MF_ATTRIBUTE = "mf:Attribute";
		public const string MF_CLASSIFIER = "mf:Classifier";
		public const string MF_DEFAULT_DIAGRAM = "mf:defaultDiagram";
		public const string MF_GENERALIZATION_LINK = "mf:GeneralizationLink";
		public const string MF_IMPLEMENTATION_LINK = "mf:ImplementationLink";
		public const string MF_NAMESPACE = "mf:Namespace";
		public const string MF_PROJECT = "mf:Project";
		public const string MF_SOURCE_CODE_OPERATION = "mf:SourceCodeOperation";

		public const string MT_ACCESSOR = "mt:Accessor";
		public const string MT_ASSOCIATION_END = "mt:AssociationEnd";
		public const string MT_ASSOC_CLASS_CONNECT_ASPECT = "mt:AssociationClassConnectorAspect";
		public const string MT_ATTRIBUTE = "mt:Attribute";
		public const string MT_CLASS = "mt:Class";
		public const string MT_CLASS_DIAGRAM = "mt:ClassDiagram";
		public const string MT_CLASS_DIAGRAM_NAME = "Class Diagram";
		public const string MT_CONSTRUCTOR = "mt:Constructor";
		public const string MT_DEFAULT_CLASS_DIAGRAM = "mt:DefaultClassDiagram";
		public const string MT_DELEGATE = "mt:Delegate";
		public const string MT_DESTRUCTOR = "mt:Destructor";
		public const string MT_ENUM = "mt:Enum";
		public const string MT_ENUM_VALUE = "mt:EnumValue";
		public const string MT_EVENT = "mt:Event";
		public const string MT_GENERALIZATION = "mt:UMLGeneralizationLink";
		public const string MT_IMPLEMENTATION = "mt:ImplementationLink";
		public const string MT_INDEXER = "mt:Indexer";
		public const string MT_INTERFACE = "mt:Interface";
		public const string MT_NAMESPACE = "mt:Namespace";
		public const string MT_OPERATION = "mt:Operation";
		public const string MT_OPERATOR = "mt:Operator";
		public const string MT_PROJECT = "mt:Project";
		public const string MT_PROPERTY = "mt:Property";
		public const string MT_STRUCT = "mt:Struct";
		public const string MT_TYPEDEF = "mt:Typedef";

		public const string RC_ACCESSOR = "rc:Accessor";
		public const string RC_ASSOCIATION_CLASS = "rc:AssociationClass";
		public const string RC_ASSOCIATION_CLASS_LINK_ASPECT = "rc:AssociationClassLinkAspect";
		public const string RC_ASSOCIATION_END_LINK = "rc:AssociationEndLink";
		public const string RC_ASSOCIATION_LINK = "rc:sc:AssociationLink";
		public const string RC_ASSOC_CLASS_CONNECTOR_LINK_ASPECT = "rc:sc:AssociationClassConnectorAspect";
		public const string RC_ATTRIBUTE = "rc:Attribute";
		public const string RC_CLASS = "rc:Class";
		public const string RC_COLLAB_DIAGRAM = "rc:CollaborationDiagram";
		public const string RC_CONSTRUCTOR = "rc:Constructor";
		public const string RC_DELEGATE = "rc:Delegate";
		public const string RC_DESIGN_DEPENDENCY_LINK = "rc:design:DependencyLink";
		public const string RC_DESTRUCTOR = "rc:Destructor";
		public const string RC_DISP_INTERFACE = "rc:DispInterface";
		public const string RC_ENUM = "rc:Enum";
		public const string RC_ENUMVALUE = "rc:EnumValue";
		public const string RC_EVENT = "rc:Event";
		public const string RC_GENERALIZATION_LINK = "rc:sc:GeneralizationLink";
		public const string RC_IMPLEMENTATION_LINK = "rc:sc:ImplementationLink";
		public const string RC_INDEXER = "rc:Indexer";
		public const string RC_INTERFACE = "rc:Interface";
		public const string RC_MODULE = "rc:Module";
		public const string RC_NAMESPACE = "rc:Namespace";
		public const string RC_OPERATION = "rc:Operation";
		public const string RC_OPERATOR = "rc:Operator";
		public const string RC_PROPERTY = "rc:Property";
		public const string RC_PURE_ATTRIBUTE = "rc:pure:Attribute";
		public const string RC_SCASSOCIATION_LINK = "rc:sc:AssociationLink";
		public const string RC_SCDEPENDENCY_LINK = "rc:sc:DependencyLink";
		public const string RC_SEQ_DIAGRAM = "rc:SequenceDiagram";
		public const string RC_STRUCT = "rc:Struct";
		public const string RC_TYPEDEF = "rc:Typedef";
	}
}
