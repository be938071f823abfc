/*
 * Collects literals shared by the documentation generator. These are a default output path,
 * numeric scope codes, the names of parameters handed to an XSLT transform, and the string values
 * for scope and view type used by that transform.
 */
namespace Elrevia.Together.GenDoc
{
	/// <summary>
	/// Literal definitions to be shared within generation engine
	/// </summary>	
	public struct GenDocDefines
	{
        /// <summary>
        /// Begins with a backslash and has no drive or root folder, so it has to be appended to a
        /// base directory rather than used as a path on its own.
        /// </summary>
        public const string	DEFAULT_OUT_DOC_DIR = "\\out\\doc";
	}

	/// <summary>
	/// Scope codes are plain ints from 0 to 3 rather than an enum, so the compiler accepts any int
	/// where a scope is expected; the four values must stay distinct.
	/// </summary>
	public struct Scope
	{
		public const int ALL		= 0;
		public const int CURRENT_PACKAGE	= 1;
		public const int CURRENT_PACKAGE_WITH_SUBPACKAGES = 2;
		public const int CURRENT_DIAGRAM = 3;
	}

	// This class defines all parameters passed to XSLT transform
	// Note that names must be identical in XSLT file
	public struct XSLTParameters
	{
		public const string OUTPUT_DIRECTORY    = "outdir";
		public const string	NAVIGATION_APPLET	= "navigation";
		public const string	DIAGRAM_IMAGES		= "images";
		public const string	SCOPE_PARAM			= "scope_param";
		public const string ROOT                = "root_element_name_param";
		public const string	LANGUAGE			= "lang";
		public const string	LITERALS			= "literals";
		public const string PROJECT_LANGUAGE	= "prj_lang";
		public const string NAV_VIEWTYPE		= "viewType";
		public const string GENERATE_TREE       = "tree_param";
		public const string GENERATE_INDEX      = "index_param";
		public const string GENERATE_USE        = "use_param";
		public const string GENERATE_HELP       = "help_param";
		public const string GENERATE_NAVBAR     = "navbar_param";
		public const string SPLIT_INDEX	        = "split_param";
        public const string WINDOW_TITLE        = "title_param";
        public const string DOC_TITLE           = "doctitle_param";
        public const string HEADER              = "header_param";
        public const string FOOTER              = "footer_param";
        public const string BOTTOM              = "bottom_param";
	}

	/// <summary>
	/// Only three string scopes exist here; unlike the numeric codes above, there is no separate
	/// value for a package with subpackages.
	/// </summary>
	internal struct XSL_Scope
	{
		public const string	ALL			= "all";
		public const string	PACKAGE		= "package";
		public const string	DIAGRAM		= "diagram";
	}

	internal struct XSL_ViewType
	{
		public const string MODEL		= "model";
		public const string DIAGRAM		= "diagram";
	}
}
