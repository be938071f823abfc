using System;

using Elrevia.Together.OpenAPI3;

namespace Elrevia.Together.OpenAPI3.Actions {
	/// 
	/// <summary>
	/// The structure implements the StandardActionGroup.
	/// </summary>
	/// 
    public struct StandardActionGroup {
		/// <summary>
		/// Name of the default action group.
		/// </summary>
		public const String DEFAULT = "$default";
		/// <summary>
		/// Standard action group to be used for create actions.
		/// </summary>
		public const String CREATE = "$create";

	    /// <summary>
	    /// Name of the create group variant for COM items, distinct from "$create".
	    /// </summary>
	    public const String CREATE_COM = "$create_com";
		
		/// <summary>
		/// Standard action group to be used for edit actions.
		/// </summary>
		public const String EDIT = "$edit";

		/// <summary>
		/// Standard action group to be used for wizard actions.
		/// </summary>
		public const String WIZARDS = "$wizards";
		
		/// <summary>
		/// Names of the export and select action groups.
		/// </summary>
		public const String EXPORT = "$export";
		public const String SELECT = "$select";
		
		/// <summary>
		/// Standard action group to be used as a parent for all "goto" commands 
		/// except for Definition/Declaration - such as External Document, Diagram, 
		/// Documentation and others.
		/// </summary>
		public const String SOURCE_NAVIGATION = "$source_navigation";
		
		/// <summary>
		/// Standard action group to be used as a parent for all commands
		/// that jump to a source code position for defined element.
		/// </summary>
		public const String GOTO_DEFINITION = "$go_to_definition";

		/// <summary>
		/// Standard action group to be used as a parent for all commands
		/// that jump to a source code position for declared elements.
		/// </summary>
		public const String GOTO_DECLARATION = "$go_to_declaration";
    }
}
