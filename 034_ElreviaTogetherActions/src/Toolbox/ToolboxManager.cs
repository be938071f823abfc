namespace Elrevia.Together.Actions.Toolbox
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Windows.Forms;
    using OpenAPI3;
    using OpenAPI3.Actions;
    using OpenAPI3.Actions.ToolBox;
    using OpenAPI3.Diagram;
    using OpenAPI3.Model.Elements;
    using OpenAPI3.ServiceProvider;
    using InternalAPI.IDEInterop;
    /// <summary>
    /// A manager for the views on all the available actions.
    /// </summary>
    /// <seealso cref="ToolboxPane">
    /// </seealso>
    public abstract class ToolboxManager : IToolboxManager
    {
        /// <summary>
        /// Null until a caller assigns it; this class never fills it.
        /// </summary>
        private List<IToolboxPane> mySelectedPanes;

        /// <summary>
        /// Constructs a new toolbox manager.
        /// </summary>
        public ToolboxManager()
        {
        }

        /// <summary>
        /// Returns the active panes the user has selected.
        /// </summary>
        /// <returns>
        /// a list of ToolboxPanes
        /// </returns>
        public List<IToolboxPane> SelectedPanes
        {
			get
			{
				return mySelectedPanes;
			}

			set
			{
				mySelectedPanes = value;
			}
        }

		/// <summary>
        /// Returns the action of the tool currently selected in the toolbox.
        /// </summary>
        /// <returns>
        /// the action instance registered for the selected tool
        /// </returns>
        public IAction SelectedAction
        {
			get
			{
				String dfAction = getCurrentToolboxActionId();
				// The lookup runs on every read, so the result follows the IDE's current selection
				// rather than a stored value.
				IAction resultAction = ActionsAccess.ActionRegistry.GetAction(dfAction);
				return resultAction;
			}
        }

        /// <summary>
        /// Notifies the toolbox manager that the selected tool has
        /// been used, performing the action.
        /// </summary>
        public void ActionCompleted()
        {
			// Assumes the IDE service is registered; if it isn't, the cast gives null and the next
			// call throws.
			IIdeService idService = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
			idService.ToolBox_ActionCompleted();
        }

        /// <summary>
        /// Returns the context dependent, valid toolbox panes for the given
        /// context. Sub-classes may add pane without modifying the toolbox
        /// pane caches.
        /// </summary>
        /// <param name="context">
        /// the user context
        /// </param>
        /// <returns>
        /// a list of ToolboxPanes
        /// </returns>
        public List<IToolboxPane> GetToolboxPanes(IActionContext context)
        {
            // Requires a context with a diagram; a null diagram throws here.
            PropertyMap diagram = context.Diagram;
            String diagramKind = diagram.getPropertyValue("$registrationClass");
            String language = diagram.getPropertyValue("$language");

            // Panes are cached per diagram kind and language pair, so two diagrams of the same
            // kind and language share the same pane objects.
            List<IToolboxPane> panes = ToolboxPaneCache.Instance.GetPanes(diagramKind,language);
            if (panes == null)
            {
                // Panes are built and handed to the toolbox only on a cache miss. Later calls
                // return the cached list without calling updateToolbox again.
                panes = createPanes(context);
                foreach (IToolboxPane pane in panes)
                {
                    // Each pane is cached before the subclass is told about it, so updateToolbox
                    // can already find it in the cache.
                    ToolboxPaneCache.Instance.AddPane(diagramKind, language, pane);
                    updateToolbox(pane);
                }
            }

            return panes;
        }

        /// <summary>
        /// Sub-classes must update their user interface, based on the new pane.
        /// </summary>
        /// <param name="newPane">
        /// a pane
        /// </param>
        protected abstract void updateToolbox(IToolboxPane newPane);

        /// <summary>
        /// Refreshes all ToolboxManager implementations.
        /// </summary>
        public virtual void Refresh()
        {
			IIdeService idService = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
			idService.ToolBox_Refresh();
        }

        /// <summary>
        /// Returns the identifier the IDE holds for the selected tool, which SelectedAction
        /// resolves through the action registry.
        /// </summary>
        private string getCurrentToolboxActionId()
        {
			IIdeService idService = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
            return idService.ToolBox_GetSelectedActionID();            
        }

        private List<IToolboxPane> createPanes(IActionContext context)
        {
            // Keyed by action group name. Each distinct group becomes one pane.
            Dictionary<String, List<IAction>> panes = new Dictionary<String,List<IAction>>();
            String language = context.Diagram.getPropertyValue("$language");

            List<IAction> allActions = ActionsAccess.ActionRegistry.GetActions(context);
            foreach (IAction action in allActions)
            {
                StringCollection languages = action.GetLanguages();
                // An action that names no languages fits every language; otherwise the diagram's
                // language must be in its list.
                if (languages.Count == 0 || languages.Contains(language))
                {
                    // Visibility constraints are checked per context, so the same registry can
                    // give different panes for different diagrams.
                    if (ActionsAccess.ActionRegistry.CheckVisibilityConstraints(action, context))
                    {
                            IActionUIDescriptor descriptor = action.GetUIDescriptor(context);
                            String dfGroup = descriptor.ActionGroup.Name;
                            List<IAction> resultList = null;
                            // TryGetValue leaves resultList null when the group is new, which
                            // triggers creating the list.
                            panes.TryGetValue(dfGroup, out resultList);
                            if (resultList == null)
                            {
                                resultList = new List<IAction>();
                                panes.Add(dfGroup, resultList);
                            }

                            resultList.Add(action);
                        }
                }
            }

            List<IToolboxPane> resultPanes = new List<IToolboxPane>();
            // Pane order follows the dictionary's key order and is not sorted by caption.
            foreach (string groupKey in panes.Keys)
            {
                // The caption may be null or come from an empty key when the group or diagram kind
                // is not mapped in ToolboxUtil.
                string caption = ToolboxUtil.GetCaption(context, groupKey);
                ToolboxPane pane = new ToolboxPane(panes[groupKey], context, caption, language);
                resultPanes.Add(pane);
            }
            return resultPanes;
        }
    }
}
