/*
 * Ranks the activity toolbar actions. Nodes step by 2 from activity at 10 up to object at 26;
 * forks, swimlane and links then step by 5 from horizontal fork at 55 up to object flow at 75.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
	internal struct ActivityDiagramToolbarPriorities
	{
			public const int CREATE_ACTIVITY = 10;
			public const int CREATE_DECISION = CREATE_ACTIVITY+2;
			public const int CREATE_SIGNAL_RECEIPT = CREATE_DECISION+2;
			public const int CREATE_SIGNAL_SEND = CREATE_SIGNAL_RECEIPT+2;
			public const int CREATE_STATE = CREATE_SIGNAL_SEND+2;
			public const int CREATE_START = CREATE_STATE+2;
			public const int CREATE_END = CREATE_START+2;
			public const int CREATE_HISTORY =  CREATE_END+2;
			public const int CREATE_OBJECT = CREATE_HISTORY+2;
			/// <summary>
			/// Fixed at 55, so the chain above can reach 54 without a clash; starting from 26, that
			/// leaves room for fourteen more steps of 2.
			/// </summary>
			public const int CREATE_HFORK = 55;
			public const int CREATE_VFORK = CREATE_HFORK+5;
			public const int CREATE_SWIMLANE = CREATE_VFORK+5;
			public const int CREATE_TRANSITION_LINK = CREATE_SWIMLANE+5;
			public const int CREATE_OBJECTFLOW_LINK = CREATE_TRANSITION_LINK+5;
	}
}
