/*
 * Builds a dynamic "add participant" submenu for a pattern element. The submenu entry does nothing
 * when applied. Instead, the host asks Actions for its items: Actions reads the pattern's
 * PatternUPID property, asks the pattern registry for the handlers of that value, and wraps each
 * handler in a nested AddParticipantAction. Choosing one of those items opens the pattern action
 * wizard for that registry item as a modal dialog over the IDE main window.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.DesignPatterns.Actions
{
    class AddParticipantSubmenu
		: BasePatternAction
		, IDynamicAction
    {
		/// <summary>
		/// Each child item id is this prefix followed by the registry item's UPID, so every handler
		/// gets a distinct id; for example, UPID "X" gives "$add_participant.X".
		/// </summary>
		const string ITEM_ID_PREFIX = "$add_participant.";

		public AddParticipantSubmenu()
        {
            AbstractAction.ActionInitializer initializer =  CreateInitializer();
            Initialize(initializer);
        }


        #region Overidden methods

        /// <summary>
        /// Returns list of actions.
        /// </summary>
		public IAction[] Actions(IActionContext objContext)
        {
			ArrayList actions = new ArrayList();
			// A subject that does not resolve to a pattern entity, or a pattern with no
			// PatternUPID value, yields a zero-length array rather than null.
			Entity entity = ModelSearchHelper.GetEntity(objContext.Subject);
			if (entity != null) 
			{
				string upud = GetPatternUPUD(entity);
				if (upud != null && upud.Length > 0) 
				{
					// One child item is created per registry handler, in the order the registry
					// returns them; createAction returns null for a null handler, and the loop
					// skips that null.
					IPatternRegistryItem[] itms = PatternRegistryAccess.PatternRegistry.FindHandlers(upud);
					if (itms.Length >= 0) 
					{
						for (int i = 0; i < itms.Length; i++)
						{
							IAction act = createAction(itms[i]);
							if (act != null) 
							{
								actions.Add(act);
							}
						}
					}
				}
			}
			// The list is copied into a typed array because the interface returns IAction[]; when
			// there are no handlers the array has length zero.
			IAction[] actarr = new IAction[actions.Count];
			actions.CopyTo(0, actarr, 0, actions.Count);
			return actarr;
        }


		private IAction createAction(IPatternRegistryItem regItem)
		{
			if (regItem != null) 
			{
				// Every child item uses the same group name and order value 0. Its name is the
				// registry item's own name, and its description is a localized string formatted
				// with that name.
				ActionUIDescriptor descriptor = new ActionUIDescriptor("$add_participant.dsect", 0);
				descriptor.SetUIResourceText(ActionUIResource.Name, regItem.Name);
				descriptor.SetUIResourceText(ActionUIResource.Description,DPResources.GetString("action_description_add_participant_name", regItem.Name));
				
				string id = ITEM_ID_PREFIX+regItem.UPID;
 
				AbstractAction.ActionInitializer initializer =  new AbstractAction.ActionInitializer(id, descriptor);

				return new AddParticipantAction(initializer, regItem);
			}
			return null;
		}


		private class AddParticipantAction :  BasePatternAction
		{
			private IPatternRegistryItem regItem;

			public AddParticipantAction(
				AbstractAction.ActionInitializer initializer,
				IPatternRegistryItem regItem)
					:base(initializer)
			{
				this.regItem = regItem;
			}
			#region Overridden methods

			/// <summary>
			/// The wizard opens only when the subject is still a pattern. Any exception from
			/// building or showing it is traced when error tracing is on and is otherwise dropped,
			/// and the method returns false in every case.
			/// </summary>
			public override bool Apply(IActionContext objContext)
			{
				Entity entity = ModelSearchHelper.GetEntity(objContext.Subject);
				if (IsPattern(entity))
				{
					try
					{
						// The using block disposes the wizard form once the modal dialog has
						// closed.
						using (Form wizard = new UI.PatternActionWizard(regItem, objContext))
						{
							wizard.ShowDialog(IdeService.Instance.MainIDEWindow);
						}
					}
					catch (Exception e)
					{
						if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
						{
							Tracer.Trace(Tracer.ERROR, e);
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Always enabled, because Actions already chose which items to offer for this subject.
			/// </summary>
			public override bool CanApply(IActionContext objContext)
			{
				return true;
			}

			public override bool IsApplicable(IActionContext objContext) 
			{
				return true;
			}

			#endregion
		}

        private static string GetPatternUPUD(Entity entity)
        {
            // A null or non-pattern entity gives null, which Actions treats like an empty id.
            if (IsPattern(entity))
            {
                return entity.getPropertyValue("PatternUPID");
            }
            return null;
        }

		#endregion

		#region BaseDiagramAction override methods

		/// <summary>
        /// Apply context menu.
        /// </summary>
        public override bool Apply(IActionContext objContext)
        {
            // The submenu entry has no behaviour of its own; only the items returned by Actions do
            // any work.
            return false;
        }

        #endregion

        #region Private methods

        
        private AbstractAction.ActionInitializer CreateInitializer()
        {
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer();
            
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$patterns", 20);
            
            descriptor.SetUIResourceText(ActionUIResource.Name, "dcm_text_add_participant", ResProvider);
            descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_add_participant", ResProvider);

            // Kind Menu makes this entry a submenu in both the contextual menu and visual actions,
            // offered only for elements registered as Pattern.
            initializer.Id = "$add_participant.dynamic";
            initializer.Kind = ActionKind.Menu;
            initializer.UIDescriptor = descriptor;
            initializer.UseAreas.Add(ActionUseArea.ContextualMenu);
            initializer.UseAreas.Add(ActionUseArea.VisualActions);

            initializer.Subjects.Add("Pattern");

            return initializer;
        }

        #endregion
    }
}
