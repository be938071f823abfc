/*
 * String constants for XMI attribute values: booleans, visibility, changeability, aggregation,
 * ordering, scope, diagram type names and the keys used for hyperlinks. NONE and AGGREGATION_NONE
 * hold the same text, "none", so comparing values cannot tell these two apart.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIValues
	{
		public const string TRUE = "true";
		public const string FALSE = "false";
		
		public const string PUBLIC = "public";
		public const string PROTECTED = "protected";
		public const string PRIVATE = "private";
		public const string PACKAGE = "package";
		
		/// <summary>
		/// "embed", "replace", "new" and "none" form a set of their own, distinct from the
		/// visibility values above.
		/// </summary>
		public const string EMBED = "embed";
		public const string REPLACE = "replace";
		public const string NEW = "new";
		public const string NONE = "none";
		
		/// <summary>
		/// The names keep the CHAGEABILITY spelling, so any code that refers to these constants
		/// must use that exact spelling.
		/// </summary>
		public const string CHAGEABILITY_CHANGEABLE = "changeable";
		public const string CHAGEABILITY_FROZEN = "frozen";
		public const string CHAGEABILITY_ADDONLY = "addOnly";
		public const string CHAGEABILITY_CONST = "const";
		
		public const string AGGREGATION_NONE = "none";
		public const string AGGREGATION_AGGREGATE = "aggregate";
		public const string AGGREGATION_COMPOSITE = "composite";
		
		public const string ORDERING_ORDERED = "ordered";
		public const string ORDERING_UNORDERED = "unordered";
		
		public const string SCOPE_INSTANCE = "instance";
		public const string SCOPE_CLASSIFIER = "classifier";
		
		/// <summary>
		/// Diagram type names are written exactly as shown, in PascalCase, unlike the lowercase
		/// attribute values above.
		/// </summary>
		public const string DIAGRAMTYPE_CLASSDIAGRAM = "ClassDiagram";
		public const string DIAGRAMTYPE_USECASEDIAGRAM = "UseCaseDiagram";
		public const string DIAGRAMTYPE_SEQUENCEDIAGRAM = "SequenceDiagram";
		public const string DIAGRAMTYPE_COLLABORATIONDIAGRAM = "CollaborationDiagram";
		public const string DIAGRAMTYPE_STATEDIAGRAM = "StateDiagram";
		public const string DIAGRAMTYPE_ACTIVITYDIAGRAM = "ActivityDiagram";
		public const string DIAGRAMTYPE_MODULEDIAGRAM = "ModuleDiagram";
		public const string DIAGRAMTYPE_DEPLOYMENTDIAGRAM = "DeploymentDiagram";
		public const string DIAGRAMTYPE_PACKAGEDIAGRAM = "PackageDiagram";
		
		// For hyperlinking
		public const string XMI_HYPERLINK_URL = "url";
		/// <summary>
		/// The first two keys are the generic hyperlink keys; the two ending in ROSE are prefixed
		/// alternatives for the same purposes, one for a URL and one for a file.
		/// </summary>
		public const string XMI_HYPERLINK_ID = "hyperlinkToID";
		public const string XMI_HYPERLINK_URL_ROSE = "RationalRose:externalURL";
		public const string XMI_HYPERLINK_FILE_ROSE = "RationalRose:externalFile";
	}
}
