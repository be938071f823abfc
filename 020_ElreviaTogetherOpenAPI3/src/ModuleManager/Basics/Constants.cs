namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
	/// <summary>
	/// Meta family ("mf:"), meta type ("mt:"), metaclass and registration ("rc:") ids that language
	/// modules pass to their NodeMetaData. The links are the source-code ("rc:sc:") links.
	/// </summary>
	public static class Constants
	{
		public const string CATEGORY_CLASSIFIER = "mf:Classifier";
		public const string MC_CLASS = "mt:Class";
		public const string MC_MODULE = "mt:Module";
		public const string NODE_CLASS = "Class";
		public const string NODE_MODULE = "Module";

		public const string IMAGELINK = "ImageLink";
		public const string IMAGENODE = "Image";
		public const string IMAGEPOINT = "ImagePoint";
		public const string NOTE = "Note";
		public const string NOTELINK = "NoteLink";
		public const string OBJECT = "Object";

		public const string RC_ASSOCIATION_CLASS = "rc:AssociationClass";
		public const string RC_ASSOCIATION_CLASS_LINK_ASPECT = "rc:AssociationClassLinkAspect";
		public const string RC_ASSOCIATION_LINK = "rc:sc:AssociationLink";
		public const string RC_ATTRIBUTE = "rc:Attribute";
		public const string RC_CLASS = "rc:Class";
		public const string RC_CLASS_HELPER = "rc:ClassHelper";
		public const string RC_CLASS_OF = "rc:ClassOf";
		public const string RC_CONSTRUCTOR = "rc:Constructor";
		public const string RC_DELEGATE = "rc:Delegate";
		public const string RC_DEPENDENCY_LINK = "rc:sc:DependencyLink";
		public const string RC_ENUM = "rc:Enum";
		public const string RC_EVENT = "rc:Event";
		public const string RC_GENERALIZATION_LINK = "rc:sc:GeneralizationLink";
		public const string RC_IMPLEMENT_LINK = "rc:sc:ImplementationLink";
		public const string RC_INTERFACE = "rc:Interface";
		public const string RC_MODULE = "rc:Module";
		public const string RC_NAMESPACE = "rc:Namespace";
		public const string RC_OPERATION = "rc:Operation";
		public const string RC_PROPERTY = "rc:Property";
		public const string RC_STRUCT = "rc:Struct";
	}
}
