using System;

namespace Elrevia.Together.Sdr.Actions
{
	//
	// From this structure you must specify the identifiers of all actions
	//
	internal struct SdrAction
	{
		//
		// GENERATE_SD is the identifier of the action to use to generate sequence diagrams from
		// code.
		//
		public const String GENERATE_SD = "$generate_sd";
		/// <summary>
		/// Like GENERATE_SD, this is an action identifier in the same "$name" form.
		/// </summary>
		public const String INTERACTIVE_GENERATE_SD = "$interactive_generate_sd";
		/// <summary>
		/// Identifier of the action that generates code.
		/// </summary>
		public const String GENERATE_CODE = "$generate_code";
	}

	//
	// The identifiers of all the action groups must be specified within this structure.
	//
	internal struct SdrActionGroups
	{
		//
		// GENERATE_SD_ACTION_GROUP is the identifier of the 'Generate Sequence Diagrams from Code'
		// action group
		//
		public const String GENERATE_SD_ACTION_GROUP = "$generate_sd_action_group";
		}

	//
	// From this structure you must specify the priorities of action groups
	//
	internal struct SdrActionGroupPriorities
	{
		//
		// GENERATE_SD_ACTION_GROUP is the priority of the $generate_sd_action_group group
		//
		public const int GENERATE_SD_ACTION_GROUP = 20;
	}

	//
	// From this structure you must specify the priorities of your actions. They will be used to
	// position the menu items.
	//
	internal struct SdrActionPriorities
	{
		//
		// GENERATE_SD is the priority of the action to use to generate sequence diagrams from code
		//
		public const int GENERATE_SD = 10;
		/// <summary>
		/// Priority of the code generation action. It is higher than GENERATE_SD's 10, which places
		/// its menu item after that one.
		/// </summary>
		public const int GENERATE_CODE = 25;
	}

	//
	// From this structure you must specify the text of your menu items
	//
	internal struct SdrMenuItemText
	{
		//
		// GENERATE_SD is the text of the menu item to use to generate sequence diagrams from code
		//
		public const String GENERATE_SD = "text_generate_sd";
		/// <summary>
		/// Text of the menu item used to generate code.
		/// </summary>
		public const String GENERATE_CODE = "text_generate_code";
	}
}
