/*
 * Gathers the text keys of designer settings as compile-time string constants, grouped by the
 * first segment of the key: General, Diagram (with a Diagram.Element sub-group), UML, ViewManag,
 * SourceCode, ModelView, Print, Gendoc, SDR, Layout and CM. Most keys have two or three
 * dot-separated segments; one stands alone without a dot, and three are fragments meant to be
 * joined into a key. Const values are copied into every assembly compiled against them, so a
 * changed string reaches callers only after they are rebuilt. The struct has no instance members,
 * so the keys are used through the type name.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
	///<exclude/>
	public struct ConfigOptionName
	{
		/// <summary>
		/// Key text is often longer than the constant name: GENERAL_ADDTGSUPPORTFOROPENED holds
		/// "General.AddTgSupportForOpenedProjects", and MDLSUPPORT below becomes "ModelSupport".
		/// Search for the string, not the identifier, when tracing a setting.
		/// </summary>
		public const string GENERAL_DELETECONFIRMATION = "General.DeleteConfirmation";
		public const string GENERAL_ADDTGSUPPORTFOROPENED = "General.AddTgSupportForOpenedProjects";
		public const string GENERAL_ADDTGSUPPORTFORNEW = "General.AddTgSupportForNewProjects";
		public const string GENERAL_OPENLASTOPENEDDIAGRAMS = "General.OpenLastOpenedDiagrams";
		public const string GENERAL_MDLSUPPORT_ROOT_FOLDER = "General.ModelSupportRootFolder";

		public const string DIAGRAM_BACKGROUNDIMAGE_FILE = "Diagram.BackgroundImageFile";
		public const string DIAGRAM_BACKGROUNDIMAGE_MODE = "Diagram.BackgroundImageMode";
		public const string DIAGRAM_BACKGROUNDIMAGE_TRANSPARENCY = "Diagram.BackgroundImageTransparency";
		/// <summary>
		/// The colour keys repeat "Diagram" inside the segment, as in
		/// "Diagram.DiagramBackgroundColor". DIAGRAM_BACKGROUNDCOLOR_2 only appends "_2", so a
		/// prefix match on the first key also matches the second.
		/// </summary>
		public const string DIAGRAM_BACKGROUNDCOLOR = "Diagram.DiagramBackgroundColor";
		public const string DIAGRAM_BACKGROUNDCOLOR_2 = "Diagram.DiagramBackgroundColor_2";
		public const string DIAGRAM_GRADIENT_ON = "Diagram.DiagramGradientOn";
		public const string DIAGRAM_GRADIENT_MODE = "Diagram.DiagramGradientMode";
		/// <summary>
		/// The key text drops "Color" and reads "Diagram.UseDefaultBackground".
		/// </summary>
		public const string DIAGRAM_USEDEFAULTBACKGROUNDCOLOR = "Diagram.UseDefaultBackground";
		public const string DIAGRAM_GRIDCOLOR = "Diagram.GridColor";
		public const string DIAGRAM_GRIDSTYLE = "Diagram.GridStyle";
		public const string DIAGRAM_3DLOOK = "Diagram.3DLook";
		public const string DIAGRAM_MEMBERFORMAT = "Diagram.MemberFormat";
		public const string DIAGRAM_DETAILLEVEL = "Diagram.DetailLevel";
		public const string DIAGRAM_DEFAULTFONT = "Diagram.DefaultFont";
		/// <summary>
		/// Of these four sort options, ALPHABETSORT maps to "AlphabeticallySort", and the constant
		/// that says ORDERING holds "ManualSort".
		/// </summary>
		public const string DIAGRAM_ALPHABETSORT = "Diagram.AlphabeticallySort";
		public const string DIAGRAM_SORTBYVISIBILITY = "Diagram.SortByVisibility";
		public const string DIAGRAM_POSITIONSORT = "Diagram.PositionSort";
		public const string DIAGRAM_MANUAL_ORDERING = "Diagram.ManualSort";
		public const string DIAGRAM_GRIDHEIGHT = "Diagram.GridHeight";
		public const string DIAGRAM_GRIDWIDTH = "Diagram.GridWidth";
		public const string DIAGRAM_SNAPTOGRID = "Diagram.SnapToGrid";
		public const string DIAGRAM_SHOWGRID = "Diagram.ShowGrid";
		public const string DIAGRAM_SHOWPAGEBORDERS = "Diagram.ShowPageBorders";
		public const string DIAGRAM_SHOWINHERITANCELINKSRECTILINEAR = "Diagram.ShowInheritanceLinksRectilinear";
		/// <summary>
		/// A separate "Print.CompartmentAsLine" key exists in the Print group; the two strings
		/// differ, so each is its own setting.
		/// </summary>
		public const string DIAGRAM_COMPARTMENTASLINE = "Diagram.CompartmentAsLine";
		public const string DIAGRAM_ROUND_RECTANGLES = "Diagram.RoundRectangles";
		public const string DIAGRAM_LINKSLABELSWRAPWIDTH = "Diagram.LinksLabelsWrapWidth";
		public const string DIAGRAM_NODESLABELSWRAP = "Diagram.NodesLabelsWrap";
		public const string DIAGRAM_LINKSLABELSWRAP = "Diagram.LinksLabelsWrap";
		/// <summary>
		/// Keys of the Diagram.Element sub-group have three segments but still begin with
		/// "Diagram.", so any match on that prefix also takes them in.
		/// </summary>
		public const string DIAGRAM_ELEMENT_GRADIENT_ON = "Diagram.Element.GradientOn";
		public const string DIAGRAM_ELEMENT_GRADIENT_COLOR_1 = "Diagram.Element.GradientColorOne";
		public const string DIAGRAM_ELEMENT_GRADIENT_COLOR_2 = "Diagram.Element.GradientColorTwo";
		public const string DIAGRAM_ELEMENT_GRADIENT_MODE = "Diagram.Element.GradientMode";
		public const string DIAGRAM_ELEMENT_GRADIENT_AREA = "Diagram.Element.GradientArea";
		public const string DIAGRAM_ELEMENT_GRADIENT_OPTION_PRIORITY = "Diagram.Element.GradientOptionPriority";
		public const string DIAGRAM_ELEMENT_USE_METACLASS_COLORS = "Diagram.Element.UseMetaclassColors";
		/// <summary>
		/// Unlike the keys around it, this prefix and the two postfixes below are fragments joined
		/// around a name: DIAGRAM_ELEMENT_COLOR_PREFIX + "Name" + DIAGRAM_ELEMENT_COLOR_1_POSTFIX
		/// gives "Diagram.Name.ColorOne". The prefix ends with a dot and each postfix starts with
		/// one, so the name in between must have no dot at either end, or the key gets a doubled
		/// dot.
		/// </summary>
		public const string DIAGRAM_ELEMENT_COLOR_PREFIX = "Diagram.";
		public const string DIAGRAM_ELEMENT_COLOR_1_POSTFIX = ".ColorOne";
		public const string DIAGRAM_ELEMENT_COLOR_2_POSTFIX = ".ColorTwo";

		/// <summary>
		/// There are two FQN keys, one for referenced classes and one for imported classes, and
		/// both follow the plain ShowReferencedClassNames key.
		/// </summary>
		public const string UML_SHOWMETA_ATTRIBUTES = "UML.ShowMetaAttributes";
		public const string UML_SHOWREFCLASSNAMES = "UML.ShowReferencedClassNames";
		public const string UML_SHOWREFCLASSESWITHFQN = "UML.ShowReferencedClassesWithFQN";
		public const string UML_SHOWIMPORTEDCLASSESWITHFQN = "UML.ShowImportedClassesWithFQN";

		/// <summary>
		/// View keys use the short segment "ViewManag.". Some key texts are shorter than their
		/// constants, such as "ShowStructs", "ShowEnums" and "ShowPropAssociationLinks".
		/// </summary>
		public const string VIEWMANAG_SHOWPACKAGES = "ViewManag.ShowPackages";
		public const string VIEWMANAG_SHOWCLASSES = "ViewManag.ShowClasses";
		public const string VIEWMANAG_SHOWMODULES = "ViewManag.ShowModules";
		public const string VIEWMANAG_SHOWINTERFACES = "ViewManag.ShowInterfaces";
		public const string VIEWMANAG_SHOWSTRUCTURES = "ViewManag.ShowStructs";
		public const string VIEWMANAG_SHOWENUMERATIONS = "ViewManag.ShowEnums";
		public const string VIEWMANAG_SHOWDELEGATES = "ViewManag.ShowDelegates";
		public const string VIEWMANAG_SHOWEVENTS = "ViewManag.ShowEvents";
		public const string VIEWMANAG_SHOWINDEXERS = "ViewManag.ShowIndexers";
		public const string VIEWMANAG_SHOWATTRIBUTES = "ViewManag.ShowAttributes";
		public const string VIEWMANAG_SHOWPROPERTIES = "ViewManag.ShowProperties";
		public const string VIEWMANAG_SHOWPROPERTY_ACCESSORS = "ViewManag.ShowPropertyAccessors";
		public const string VIEWMANAG_SHOWOPERATIONS = "ViewManag.ShowOperations";
		public const string VIEWMANAG_SHOWSHORTCUTS = "ViewManag.ShowShortcuts";
		public const string VIEWMANAG_SHOWMEMBERS = "ViewManag.ShowMembers";
		public const string VIEWMANAG_SHOWNOTES = "ViewManag.ShowNotes";
		public const string VIEWMANAG_SHOWCONSTRAINTS = "ViewManag.ShowConstraints";
		public const string VIEWMANAG_SHOWNONPUBLICCLASSES = "ViewManag.ShowNonPublicClasses";
		public const string VIEWMANAG_SHOWNONPUBLICMEMBERS = "ViewManag.ShowNonPublicMembers";
		public const string VIEWMANAG_SHOWIMPLEMENTATIONLINKS = "ViewManag.ShowImplementationLinks";
		/// <summary>
		/// The key spells "Generalisation" with an s, while the constant has GENERALIZATION, so a
		/// text search for "Generalization" misses this key.
		/// </summary>
		public const string VIEWMANAG_SHOWGENERALIZATIONLINKS = "ViewManag.ShowGeneralisationLinks";
		public const string VIEWMANAG_SHOWASSOCIATIONLINKS = "ViewManag.ShowAssociationLinks";
		public const string VIEWMANAG_SHOWPROPERTYASSOCIATIONLINKS = "ViewManag.ShowPropAssociationLinks";
		public const string VIEWMANAG_SHOWDEPENDENCYLINKS = "ViewManag.ShowDependencyLinks";

		/// <summary>
		/// For link labels, role, cardinality and redefines each come as a client and supplier
		/// pair; every other label part has a single key.
		/// </summary>
		public const string VIEWMANAG_SHOW_LINK_LABEL = "ViewManag.ShowLinkLabel";
		public const string VIEWMANAG_SHOW_LINK_STEREOTYPE = "ViewManag.ShowLinkStereotype";
		public const string VIEWMANAG_SHOW_LINK_CLIENT_ROLE = "ViewManag.ShowLinkClientRole";
		public const string VIEWMANAG_SHOW_LINK_SUPPLIER_ROLE = "ViewManag.ShowLinkSupplierRole";
		public const string VIEWMANAG_SHOW_LINK_CLIENT_CARDINALITY = "ViewManag.ShowLinkClientCardinality";
		public const string VIEWMANAG_SHOW_LINK_SUPPLIER_CARDINALITY = "ViewManag.ShowLinkSupplierCardinality";
		public const string VIEWMANAG_SHOW_LINK_CLIENT_REDEFINES = "ViewManag.ShowLinkClientRedefines";
		public const string VIEWMANAG_SHOW_LINK_SUPPLIER_REDEFINES = "ViewManag.ShowLinkSupplierRedefines";
		public const string VIEWMANAG_SHOW_LINK_ASSOCIATEDCLASS = "ViewManag.ShowLinkAssociatedClass";
		public const string VIEWMANAG_SHOW_LINK_SEND_TIME = "ViewManag.ShowLinkSendTime";
		public const string VIEWMANAG_SHOW_LINK_RECEIVE_TIME = "ViewManag.ShowLinkReceiveTime";
		public const string VIEWMANAG_SHOW_LINK_EVENT_NAME = "ViewManag.ShowLinkEventName";
		public const string VIEWMANAG_SHOW_LINK_CONSTRAINT = "ViewManag.ShowLinkConstraint";
		
		public const string SOURCECODE_AUTODEPENDENCY = "SourceCode.AutoDependency";
		public const string SOURCECODE_PROPERTYASSOCIATIONS = "SourceCode.PropertyAssociations";
		public const string SOURCECODE_NAMESPACE_FOLDERS = "SourceCode.NamespaceFolders";
		public const string SOURCECODE_FILE_ENCODING = "SourceCode.FileEncoding";
		public const string SOURCECODE_CACHE_ON = "SourceCode.CacheOn";
		public const string SOURCECODE_RENAME_FILES = "SourceCode.RenameFiles";
		
		public const string MODELVIEW_SHOWREFERENCES = "ModelView.ShowReferences";
		public const string MODELVIEW_SORTTYPE = "ModelView.SortType";
		public const string MODELVIEW_VIEWTYPE = "ModelView.ViewType";
		public const string MODELVIEW_SHOWLINKS = "ModelView.ShowLinks";
		
		/// <summary>
		/// Header and footer each have three keys (PRINTHEADER, HEADER, HEADERALIGN and the
		/// matching footer set). Page numbers have two keys, margins have four, and CUSTOMWIDTH and
		/// CUSTOMHEIGHT follow PAPERSIZE.
		/// </summary>
		public const string PRINT_EMPTYPAGES = "Print.EmptyPages";
		public const string PRINT_FITTOPAGE = "Print.FitToPage";
		public const string PRINT_ZOOM = "Print.Zoom";
		public const string PRINT_FONT = "Print.Font";
		public const string PRINT_PRINTBORDER = "Print.PrintBorder";
		public const string PRINT_ORIENTATION = "Print.Orientation";
		public const string PRINT_PAPERSIZE = "Print.PaperSize";
		public const string PRINT_CUSTOMWIDTH = "Print.CustomWidth";
		public const string PRINT_CUSTOMHEIGHT = "Print.CustomHeight";
		public const string PRINT_PRINTPAGENUMBERS = "Print.PrintPageNumbers";
		public const string PRINT_PAGENUMBERSALIGN = "Print.PageNumbersAlign";
		public const string PRINT_PRINTHEADER = "Print.PrintHeader";
		public const string PRINT_HEADER = "Print.Header";
		public const string PRINT_HEADERALIGN = "Print.HeaderAlign";
		public const string PRINT_PRINTFOOTER = "Print.PrintFooter";
		public const string PRINT_FOOTER = "Print.Footer";
		public const string PRINT_FOOTERALIGN = "Print.FooterAlign";
		public const string PRINT_MARGINLEFT = "Print.MarginLeft";
		public const string PRINT_MARGINRIGHT = "Print.MarginRight";
		public const string PRINT_MARGINTOP = "Print.MarginTop";
		public const string PRINT_MARGINBOTTOM = "Print.MarginBottom";
		public const string PRINT_COMPARTMENTASLINE = "Print.CompartmentAsLine";
		public const string PRINT_EMPTYCOMPARTMENT = "Print.EmptyCompartment";
		public const string PRINT_SHADOWS = "Print.Shadows";
		
		/// <summary>
		/// These keys use "Gendoc." with a lower-case d. The last five name access levels from
		/// Public through Private, and NAVVIEWTYPE expands to "NavigationViewType".
		/// </summary>
		public const string GENDOC_WINDOWTITLE = "Gendoc.WindowTitle";
		public const string GENDOC_DOCTITLE = "Gendoc.DocTitle";
		public const string GENDOC_INTERNAL_BROWSER = "Gendoc.InternalBrowser";
		public const string GENDOC_NAVVIEWTYPE = "Gendoc.NavigationViewType";
		public const string GENDOC_HEADER = "Gendoc.Header";
		public const string GENDOC_FOOTER = "Gendoc.Footer";
		public const string GENDOC_BOTTOM = "Gendoc.Bottom";
		public const string GENDOC_GENERATE_TREE = "Gendoc.GenerateTree";
		public const string GENDOC_GENERATE_INDEX = "Gendoc.GenerateIndex";
		public const string GENDOC_SPLIT_INDEX = "Gendoc.SplitIndex";
		public const string GENDOC_GENERATE_USE = "Gendoc.GenerateUse";
		public const string GENDOC_GENERATE_HELP = "Gendoc.GenerateHelp";
		public const string GENDOC_GENERATE_NAVBAR = "Gendoc.GenerateNavbar";
		public const string GENDOC_PUBLIC = "Gendoc.Public";
		public const string GENDOC_PROTECTED = "Gendoc.Protected";
		public const string GENDOC_PROTECTEDINTERNAL = "Gendoc.ProtectedInternal";
		public const string GENDOC_INTERNAL = "Gendoc.Internal";
		public const string GENDOC_PRIVATE = "Gendoc.Private";
		
		/// <summary>
		/// EXCLUDE_REPEATED_MESSAGES has a companion key ending in "Mode", and the ERM letters in
		/// ERMToOneObject stand as written.
		/// </summary>
		public const string SDR_CALL_DEPTH = "SDR.CallDepth";			
		public const string SDR_EXCLUDE_SELF_MESSAGES = "SDR.ExcludeSelfMessages";			
		public const string SDR_EXCLUDE_PROPERTY_ACCESSORS = "SDR.ExcludePropertyAccessors";			
		public const string SDR_EXCLUDE_REPEATED_MESSAGES = "SDR.ExcludeRepeatedMessages";			
		public const string SDR_EXCLUDE_REPEATED_MESSAGES_MODE = "SDR.ExcludeRepeatedMessagesMode";			
		public const string SDR_ERM_TO_ONE_OBJECT = "SDR.ERMToOneObject";			
		public const string SDR_CREATE_HYPERLINK = "SDR.CreateHyperlink";			
		
		public const string LAYOUT_CURRENT_ALGORITHM = "Layout.CurrentAlgorithm";
		
		/// <summary>
		/// This is the only complete key with no dot. "ColorModellingOn" belongs to no segment
		/// group, while the CM keys after it use "CM.", so grouping by prefix leaves it out.
		/// </summary>
		public const string COLOR_MODELLING_IS_ON = "ColorModellingOn";
		public const string CM_PARTY = "CM.Party";
		public const string CM_PLACE = "CM.Place";
		public const string CM_THING = "CM.Thing";
		public const string CM_ROLE = "CM.Role";
		public const string CM_MOMENT_INTERVAL = "CM.MomentInterval";
		public const string CM_MI_DETAIL = "CM.MIDetail";
		public const string CM_DESCRIPTION = "CM.Description";

		/// <summary>
		/// These two keys carry the "General." prefix even though they are declared last, apart
		/// from the General group.
		/// </summary>
		public const string INCLUDE_DIAGRAM_CONFIGS = "General.IncludeDiagramConfigs";
		public const string INCLUDE_PROJECT_CONFIGS = "General.IncludeProjectConfigs";
	}
}
