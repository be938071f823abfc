namespace Elrevia.Together.ModelPerformers.Properties
{
	/// <summary> Names of the model properties the SCI property performers serve.</summary>
	internal struct Constants
	{
		public const string PROP_ABSTRACT = "$abstract";
		public const string PROP_ALIAS = "Alias";
		public const string PROP_ASSOCIATES = "@Associates";
		public const string PROP_ATTRIBUTE_SECTIONTEXT = "$attributesectionText";
		public const string PROP_AUTHOR = "@author";
		public const string PROP_BODY = "$Body";
		public const string PROP_DOC_COMMENT = "@docComment";
		public const string PROP_EXTERN = "$Extern";
		public const string PROP_FILE = "$file";
		public const string PROP_LANGAUGE = "$language";
		public const string PROP_LIBRARY_IMPORT = "$libraryImport";
		public const string PROP_NAME = "$name";
		public const string PROP_NEW = "@New";
		public const string PROP_NULLABLE = "$Nullable";
		public const string PROP_OUTPUT = "@output";
		public const string PROP_OVERRIDE = "$Override";
		public const string PROP_PARAMETERS = "$Parameters";
		public const string PROP_PARAMS = "$Params";
		public const string PROP_PERSISTENT = "@persistent";
		public const string PROP_PERSISTENCE2 = "@persistence";
		public const string PROP_POSTCONDITIONS = "@postconditions";
		public const string PROP_PRECONDITIONS = "@preconditions";
		public const string PROP_QUALIFIED_NAME = "$qualified_name";
		public const string PROP_READ_ONLY = "$ReadOnly";
		public const string PROP_RETURN_TYPE_NAME = "$ReturnTypeName";
		public const string PROP_RETURN_TYPE_REF_ELEMENT = "$ReturnTypeRefElement";
		public const string PROP_RETURN_VALUE = "$ReturnValue";
		public const string PROP_SEALED = "$Sealed";
		public const string PROP_SEMANTICS = "@semantics";
		public const string PROP_SHORT_TYPE = "$shortType";
		public const string PROP_SINCE = "@Since";
		public const string PROP_STATIC = "@Static";
		public const string PROP_STEREOTYPE = "@stereotype";
		public const string PROP_TYPE_NAME = "$typeName";
		public const string PROP_TYPE_REF_ELEMENT = "$TypeRefElement";
		public const string PROP_VERSION = "@version";
		public const string PROP_VIRTUAL = "$Virtual";
		public const string PROP_VISIBILITY = "@visibility";
		public const string START_BLOCK_COMMENT = "/*";
		public const string END_BLOCK_COMMENT = "*/";
	}

	/// <summary> The same property names as the property performers of members and delegates spell them.</summary>
	internal struct SciProperties
	{
		public const string PROP_ALIAS = Constants.PROP_ALIAS;
		public const string PROP_ASSOCIATES = Constants.PROP_ASSOCIATES;
		public const string PROP_ATTRIBUTECONTAINER_CODE = Constants.PROP_ATTRIBUTE_SECTIONTEXT;
		public const string PROP_ATTRIBUTECONTAINER_CONTAINER = "$attributesection";
		public const string PROP_AUTHOR = Constants.PROP_AUTHOR;
		public const string PROP_BODY = Constants.PROP_BODY;
		public const string PROP_DEPENDENCY_CLIENT = "$Client";
		public const string PROP_DEPENDENCY_SUPPLIER = "$Supplier";
		public const string PROP_DOCCOMMENT = Constants.PROP_DOC_COMMENT;
		public const string PROP_EXTERN = Constants.PROP_EXTERN;
		public const string PROP_FILE = Constants.PROP_FILE;
		public const string PROP_GENERIC_CONSTRAINTS_TEXT = "$generic_constraints_text";
		public const string PROP_GENERIC_PARAMETERS = "$generic_parameters";
		public const string PROP_GENERIC_PARAMETERS_TEXT = "$generic_parameters_text";
		public const string PROP_INITIALVALUE = "$InitialValue";
		public const string PROP_INPUT = "@input";
		public const string PROP_ISSUBROUTINE = "$issubroutine";
		public const string PROP_LANGUAGE = Constants.PROP_LANGAUGE;
		public const string PROP_NAME = Constants.PROP_NAME;
		public const string PROP_NAMESPACE = "$Namespace";
		public const string PROP_NEW = Constants.PROP_NEW;
		public const string PROP_OUTPUT = Constants.PROP_OUTPUT;
		public const string PROP_PACKAGE = "$Package";
		public const string PROP_PARAMS = Constants.PROP_PARAMS;
		public const string PROP_POSTCONDITIONS = Constants.PROP_POSTCONDITIONS;
		public const string PROP_PRECONDITIONS = Constants.PROP_PRECONDITIONS;
		public const string PROP_READ_ONLY = Constants.PROP_READ_ONLY;
		public const string PROP_RETURN_TYPE = Constants.PROP_RETURN_TYPE_NAME;
		public const string PROP_RETURN_TYPE_REF = Constants.PROP_RETURN_TYPE_REF_ELEMENT;
		public const string PROP_SEMANTICS = Constants.PROP_SEMANTICS;
		public const string PROP_SHORT_TYPE = Constants.PROP_SHORT_TYPE;
		public const string PROP_SINCE = Constants.PROP_SINCE;
		public const string PROP_STEREOTYPE = Constants.PROP_STEREOTYPE;
		public const string PROP_TIME = "@time";
		public const string PROP_TYPE_NAME = Constants.PROP_TYPE_NAME;
		public const string PROP_VERSION = Constants.PROP_VERSION;
		public const string PROP_VISIBILITY = Constants.PROP_VISIBILITY;
	}

	/// <summary> Property names of association ends, accessors, inheritance and generic parameters.</summary>
	internal struct Names
	{
		public const string NAME_PROPERTY = Constants.PROP_NAME;
		public const string LANGUAGE_PROPERTY = Constants.PROP_LANGAUGE;
		public const string READONLY_PROPERTY = Constants.PROP_READ_ONLY;
		public const string LINK_DESTINATION_PROPERTY = "$linkDestination";
		public const string QUALIFIER_PROPERTY = "@qualifier";
		public const string MULTIPLICITY_PROPERTY = "@multiplicity";
		public const string EXTENDS_PROPERTY = "$Extends";
		public const string EXTENDS_TEXT_PROPERTY = "$ExtendsText";
		public const string GENERIC_PARAMETERS_PROPERTY = SciProperties.PROP_GENERIC_PARAMETERS;
		public const string GENERIC_PARAMETERS_TEXT_PROPERTY = SciProperties.PROP_GENERIC_PARAMETERS_TEXT;
		public const string G_NAME_PROPERTY = "$name";
		public const string G_CONSTRAINT_PROPERTY = "$constraint";
		public const string G_CONSTRAINT_REFUIN_PROPERTY = "$constraintRefUin";
		public const string G_SPEC_PROPERTY = "$specialization";
	}

	/// <summary> The log category the performers trace their exceptions under.</summary>
	internal struct DiagnosticLogNames
	{
		public const string ModelPerformers = "ModelPerformers";
	}
}
