using System;

namespace Elrevia.Together.OpenAPI3.Actions {
	/// 
	/// <summary>
	/// Action Context's parameters
	/// </summary>
	/// 
	public struct ActionContextParameter {
		/// <summary>
		/// Define the ActionContext parameter that represent the UseArea of the context.
		/// </summary>
		public const String USE_AREA = "$usearea";
		
		/// <summary>
		/// Define the ActionContext parameter that represent the Name of the group which
		/// is currently selected.
		/// </summary>
		public const String GROUP_NAME = "$groupName";
		
		/// <summary>
		/// Define the ActionContext parameter that represent the StringName of the diagram
		/// class.
		/// </summary>
		public const String DIAGRAM_REGISTRATION_CLASS = "$diagramRegistrationClass";
		
		/// <summary>
		/// Define the ActionContext parameter that represent the Diagram which the action run on.
		/// </summary>
		public const String DIAGRAM = "$diagram";
		
		/// <summary>
		/// Define the ActionContext parameter that represent the Subject which the action run on.
		/// </summary>
		public const String SUBJECT = "$subject";
		
		/// <summary>
		/// Define the ActionContext parameter that represent the Role to be add, it deal with the Prj.RoleType.Add action.
		/// </summary>		
		public const String TEMPLATE = "$template";
        
		/// <summary>
		/// Define the ActionContext parameter that represent bounds of the GUI.
		/// </summary>
		public const String BOUNDS = "$bounds";		

		/// <summary>
		/// Define the ActionContext parameter that represent points of the GUI.
		/// </summary>
		public const String POINTS = "$points";
		
		/// <summary>
		/// Define the ActionContext parameter that represent the Subjects which the action run on.
		/// </summary>
		public const String SUBJECTS = "$subjects";
							
		/// <summary>
		/// Define the ActionContext parameter that represent the String which we use to define the state of the Find Action.
		/// </summary>
		public const String FIND_STATE = "$findstate";

		/// <summary>
		/// Define the ActionContext parameter that represent the options of the Find Action.
		/// </summary>
		public const String FIND_OPTIONS = "$findoptions";
		
		/// <summary>
		/// Define the ActionContext parameter that represent the text to be find.
		/// </summary>		
		public const String TEXT_TO_FIND = "$texttofind";
		
		/// <summary>
		/// Define the ActionContext parameter that represent the find result.
		/// </summary>
		public const String RESULT = "$result";
		/// <summary>
		/// Define the ActionContext parameter that represent the project name 
		/// </summary>
		public const String PROJECT_NAME = "$projectname";
	}
}
