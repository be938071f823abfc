/*
 * Defines the shared property keys for elements and links, each '$property.common.' followed
 * mostly by the lowercase constant name. The groups cover naming, gradient and colour styling,
 * author and namespace details, link ends split into client and supplier, link kind and direction,
 * stereotypes and constraints, and flags for image nodes and image links.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	public struct CommonProperties
	{
		public const string NAME = "$property.common.name";
		/// <summary>
		/// This key differs from NAME only by its '_ro' ending, so the two cannot stand in for each
		/// other.
		/// </summary>
		public const string NAME_RO = "$property.common.name_ro";
		
		/// <summary>
		/// The constant names are numbered but the values spell out 'colorone' and 'colortwo', so
		/// compare against these constants and not a built string such as 'gradient_color1'.
		/// </summary>
		public const string GRADIENT_COLOR1 = "$property.common.gradient_colorone";
		public const string GRADIENT_COLOR2 = "$property.common.gradient_colortwo";
		/// <summary>
		/// GradientModeValues and GradientAreaValues list the values named for these two keys.
		/// </summary>
		public const string GRADIENT_MODE = "$property.common.gradient_mode";
		public const string GRADIENT_AREA = "$property.common.gradient_area";
		public const string GRADIENT_ON = "$property.common.gradient_on";
		
		public const string FOREGROUNDCOLOR = "$property.common.foregroundcolor";
		public const string BACKGROUNDCOLOR = "$property.common.backgroundcolor";
		/// <summary>
		/// The value is 'linkcolor' with no underscore, unlike the constant name.
		/// </summary>
		public const string LINK_COLOR = "$property.common.linkcolor";

		public const string AUTHOR = "$property.common.author";
		public const string SINCE = "$property.common.since";
		public const string VERSION = "$property.common.version";
		public const string ALIAS = "$property.common.alias";
		public const string NAMESPACE = "$property.common.namespace";
		public const string PACKAGE = "$property.common.package";
		public const string DIAGRAM_STEREOTYPE = "$property.common.diagram_stereotype";

		/// <summary>
		/// From here on, every client key has a supplier key with the same suffix, for example
		/// client_role and supplier_role.
		/// </summary>
		public const string CLIENT = "$property.common.client";
		public const string SUPPLIER = "$property.common.supplier";
		
		/// <summary>
		/// The eight client end keys below are matched one to one by the eight supplier keys that
		/// follow them.
		/// </summary>
		public const string LABEL = "$property.common.label";
		public const string CLIENT_CARDINALITY = "$property.common.client_cardinality";
		public const string CLIENT_QUALIFIER = "$property.common.client_qualifier";
		public const string CLIENT_ROLE = "$property.common.client_role";
		public const string CLIENT_NAVIGABLE = "$property.common.client_navigable";
		public const string CLIENT_DERIVED = "$property.common.client_derived";
		public const string CLIENT_UNION = "$property.common.client_union";
		public const string CLIENT_REDEFINES = "$property.common.client_redefines";
		public const string CLIENT_SUBSETS = "$property.common.client_subsets";

		public const string SUPPLIER_CARDINALITY = "$property.common.supplier_cardinality";
		public const string SUPPLIER_QUALIFIER = "$property.common.supplier_qualifier";
		public const string SUPPLIER_ROLE = "$property.common.supplier_role";
		public const string SUPPLIER_NAVIGABLE = "$property.common.supplier_navigable";
		public const string SUPPLIER_DERIVED = "$property.common.supplier_derived";
		public const string SUPPLIER_UNION = "$property.common.supplier_union";
		public const string SUPPLIER_REDEFINES = "$property.common.supplier_redefines";
		public const string SUPPLIER_SUBSETS = "$property.common.supplier_subsets";
  
		/// <summary>
		/// LinkTypeValues and LinkDirectedValues hold the value sets named for link type and link
		/// direction.
		/// </summary>
		public const string AGGREGATION_KIND = "$property.common.aggregation_kind";
		public const string LINK_TYPE = "$property.common.link_type";
		public const string DIRECTED = "$property.common.directed";

		public const string ASSOCIATED_CLASS = "$property.common.associated_class";
		public const string STEREOTYPE = "$property.common.stereotype";
		public const string EXPLANATION = "$property.common.explanation";
		public const string LINK_STEREOTYPE = "$property.common.link_stereotype";
		public const string SEND_TIME = "$property.common.send_time";
		public const string RECEIVE_TIME = "$property.common.receive_time";
		public const string CONSTRAINT = "$property.common.constraint";
		/// <summary>
		/// QNAME is a separate key from NAME and NAME_RO.
		/// </summary>
		public const string QNAME = "$property.common.qname";

		/// <summary>
		/// A second set of end keys, with four client keys here and the four matching supplier keys
		/// after DESCRIPTION.
		/// </summary>
		public const string CLIENT_MULTIPLICITY = "$property.common.client_multiplicity";
		public const string CLIENT_VISIBILITY = "$property.common.client_visibility";
		public const string CLIENT_UNIQUE = "$property.common.client_unique";
		public const string CLIENT_ORDERED = "$property.common.client_ordered";

		public const string DESCRIPTION = "$property.common.description";

		public const string SUPPLIER_MULTIPLICITY = "$property.common.supplier_multiplicity";
		public const string SUPPLIER_VISIBILITY = "$property.common.supplier_visibility";
		public const string SUPPLIER_UNIQUE = "$property.common.supplier_unique";
		public const string SUPPLIER_ORDERED = "$property.common.supplier_ordered";

		/// <summary>
		/// These are the same words without a client or supplier prefix, for example 'visibility'
		/// against 'client_visibility'; TYPE and TYPE2 are two distinct keys.
		/// </summary>
		public const string VISIBILITY = "$property.common.visibility";
		public const string MULTIPLICITY = "$property.common.multiplicity";
		public const string TYPE = "$property.common.type";
		public const string TYPE2 = "$property.common.type2";
		public const string CARDINALITY = "$property.common.cardinality";
		public const string ROLE = "$property.common.role";
		public const string QUALIFIER = "$property.common.qualifier";
		public const string ATTRIBUTE_STEREOTYPE = "$property.common.attribute_stereotype";
		
		public const string CUSTOM_PROPERTY = "$property.common.custom_property";
		/// <summary>
		/// CONSTRAINTS differs from the single CONSTRAINT above only by its trailing 's'.
		/// </summary>
		public const string CONSTRAINTS = "$property.common.constraints";
		
		public const string NAMESPACE_FOLDER = "$property.common.namespace_folder";
		
		public const string PRECONDITION = "$property.common.precondition";
		public const string POSTCONDITION = "$property.common.postcondition";
		/// <summary>
		/// The value is 'ownedrule' with no underscore.
		/// </summary>
		public const string OWNED_RULE = "$property.common.ownedrule";

		public const string DIAMETER = "$property.common.diameter";
		
		public const string TEXT = "$property.common.text";
		/// <summary>
		/// The value is stored as 'backimage', not 'background_image'.
		/// </summary>
		public const string BACKGROUND_IMAGE = "$property.common.backimage";

		public const string TEXTONLY = "$property.common.textonly";		//text only flag for ImageNode
		public const string BACKWARD = "$property.common.backward";		//backwards flag for ImageLink
		public const string PROPORTIONAL = "$property.common.proportional";	//proportional flag for ImageNode
	}
}
