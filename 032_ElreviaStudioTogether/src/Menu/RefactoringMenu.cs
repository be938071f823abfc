/*
 * Links actions to the IDE refactoring service. RefactoringMenuItemAdapter runs a menu action only
 * when DelphiUtils.LoadSciPlugins succeeds. TVSRefactoringItem wraps an action ID and a help
 * context ID as an IRefactoringItem. initialize registers a fixed set of these items for the
 * Delphi and C# personalities. Each item resolves its action lazily, caches its caption, and
 * evaluates Enabled against a new ARCHITECT context on every read.
 */
using System;
using Elrevia.Studio.Refactoring;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Studio.Together.Menu
{
	public class RefactoringMenuItemAdapter : MenuItemAdapter
	{
		public RefactoringMenuItemAdapter(IOTAMenuItem item): base(item)
		{
		}

		public override void Item_Executed(object sender, EventArgs e)
		{
			// If the plugins fail to load, the click is ignored and the base handler's action
			// lookup never runs.
			if (DelphiUtils.LoadSciPlugins())
			{
				base.Item_Executed(sender, e);
			}
		}
	}

	public class TVSRefactoringItem : IRefactoringItem
	{
		private string caption;
		private string actionID;
		private IAction action;

		private int HlpContextId;

		public TVSRefactoringItem(string actionID, int ContextId)
		{
			this.actionID = actionID;
			this.HlpContextId = ContextId;
		}

		#region IRefactoringItem Members

		public static void initialize()
		{
			// If the registrar service is unavailable, nothing is registered and no change
			// notification is raised.
			IRefactoringRegistrar registrar = ElreviaIDE.GetService(typeof(IRefactoringRegistrar)) as IRefactoringRegistrar;

			if (registrar != null)
			{
				addRefactoringInfo( registrar, "$refactoring.tools.Move", OTAIDEPersonalities.sDelphiPersonality, 13851);
				addRefactoringInfo( registrar, "$refactoring.tools.ExtractInterface", OTAIDEPersonalities.sDelphiPersonality, 13852);
				addRefactoringInfo( registrar, "$refactoring.tools.ExtractSuperclass", OTAIDEPersonalities.sDelphiPersonality, 13853);
				addRefactoringInfo( registrar, "$refactoring.tools.PullUp", OTAIDEPersonalities.sDelphiPersonality, 13854);
				addRefactoringInfo( registrar, "$refactoring.tools.PushDown", OTAIDEPersonalities.sDelphiPersonality, 13855);
				addRefactoringInfo( registrar, "$refactoring.tools.SafeDelete", OTAIDEPersonalities.sDelphiPersonality, 13856);
				addRefactoringInfo( registrar, "$refactoring.tools.InlineVariable", OTAIDEPersonalities.sDelphiPersonality, 13857);
				addRefactoringInfo( registrar, "$refactoring.tools.IntroduceAttribute", OTAIDEPersonalities.sDelphiPersonality, 13858);
				addRefactoringInfo( registrar, "$refactoring.tools.IntroduceVariable", OTAIDEPersonalities.sDelphiPersonality, 13859);

				// The C# list repeats the nine Delphi entries with the same help IDs and adds
				// ChangeParameters and ExtractMethod. Each call creates a separate item, so a
				// shared action ID produces two independent instances.
				addRefactoringInfo( registrar, "$refactoring.tools.Move", OTAIDEPersonalities.sCSharpPersonality, 13851);
				addRefactoringInfo( registrar, "$refactoring.tools.ExtractInterface", OTAIDEPersonalities.sCSharpPersonality, 13852);
				addRefactoringInfo( registrar, "$refactoring.tools.ExtractSuperclass", OTAIDEPersonalities.sCSharpPersonality, 13853);
				addRefactoringInfo( registrar, "$refactoring.tools.PullUp", OTAIDEPersonalities.sCSharpPersonality, 13854);
				addRefactoringInfo( registrar, "$refactoring.tools.PushDown", OTAIDEPersonalities.sCSharpPersonality, 13855);
				addRefactoringInfo( registrar, "$refactoring.tools.SafeDelete", OTAIDEPersonalities.sCSharpPersonality, 13856);
				addRefactoringInfo( registrar, "$refactoring.tools.ChangeParameters", OTAIDEPersonalities.sCSharpPersonality, 13865);
				addRefactoringInfo( registrar, "$refactoring.tools.ExtractMethod", OTAIDEPersonalities.sCSharpPersonality, 13863);
				addRefactoringInfo( registrar, "$refactoring.tools.InlineVariable", OTAIDEPersonalities.sCSharpPersonality, 13857);
				addRefactoringInfo( registrar, "$refactoring.tools.IntroduceAttribute", OTAIDEPersonalities.sCSharpPersonality, 13858);
				addRefactoringInfo( registrar, "$refactoring.tools.IntroduceVariable", OTAIDEPersonalities.sCSharpPersonality, 13859);

				// Raised once after all registrations rather than once per item.
				registrar.OnRefactoringListChanged();
			}
		}

		private static void addRefactoringInfo(IRefactoringRegistrar registrar, string actionID, string personality, int HlpContextId)
		{
			registrar.RegisterRefactoring(new TVSRefactoringItem(actionID, HlpContextId), personality);
		}

		public string Kind
		{
			get { return actionID; }
		}
		
		public int HelpContextId
		{
			get { return HlpContextId; }
		}

		public string Caption
		{
			get
			{
				// The caption is cached after the first non-null lookup. While the action or its
				// caption is unresolved, each read tries the lookup again.
				if (caption == null && Action != null)
				{
					Action.GetUIDescriptor(CurrentContext);                    
					caption = Action.GetUIDescriptor(CurrentContext).GetUIResourceText(ActionUIResource.NAME);
				}
				return caption;
			}
		}

		private IAction Action
		{
			get
			{
				// Resolved by ID on first use and cached. A null result is not cached, so the
				// lookup is retried on the next access.
				if (action == null)
				{
					action = ActionsAccess.ActionRegistry.GetAction(actionID);
				}
				return action;
			}
		}

		private IActionContext CurrentContext
		{
			get
			{
				// Every read builds a new context, so code that needs one context for several
				// checks must store it, as Enabled does.
				return ActionsAccess.ContextCreator.CreateContext(ActionUseArea.ARCHITECT, true);
			}
		}

		public string Shortcut
		{
			get	{ return null; }
		}

		public bool Enabled
		{
			get
			{
				if (Action == null)
				{
					return false;
				}
				IActionContext context = CurrentContext;
				// Both checks use the same context. A missing action reports disabled instead of
				// throwing.
				return Action.IsApplicable(context) && Action.CanApply(context);
			}
		}

		public void Invoke()
		{
			// When the plugins load, only PostApply runs on a new context. A false result makes
			// the invocation a no-op.
			if (DelphiUtils.LoadSciPlugins())
			{
				Action.PostApply(CurrentContext);
			}
		}

		/// <summary>
		/// Left empty because Caption and Enabled compute their values on demand.
		/// </summary>
		public void Update() {}

		#endregion

	}
}
