namespace Elrevia.Together.Actions.Toolbox
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using OpenAPI3.Actions;
    using OpenAPI3.Actions.ToolBox;
    using OpenAPI3.Diagram;
    using OpenAPI3.Model.Elements;
    using OpenAPI3.ServiceProvider;
    using InternalAPI.IDEInterop;
    using OpenAPI3;
    /// <summary>
    /// Read-only view of the actions of one group. Its items are fixed at construction, and Add and
    /// Remove never change them.
    /// </summary>
    class ToolboxPane : IToolboxPane
    {
        private List<IToolboxItem> myActions = new List<IToolboxItem>();
        private String myDiagram;
        private String myCaption;
        private String myLanguage;

        public ToolboxPane(List<IAction> actions, IActionContext context, String caption, string lang)
        {
            // The diagram kind comes from the context's registration class, not from the cache key
            // used by the manager.
            myDiagram = context.DiagramRegistrationClass;
            myCaption = caption;
            myLanguage = lang;
            init(actions, context);
        }

        /// <summary>
        /// Returns the diagram kind of this pane.
        /// </summary>
        /// <returns>
        /// typically a diagram registration class
        /// </returns>
        public String Diagram
        {
            get
            {
                return myDiagram;
            }
        }

		/// <summary>
        /// Returns the caption of the pane.
        /// </summary>
        /// <returns>
        /// a caption string
        /// </returns>
        public String Caption
        {
            get
            {
                return myCaption;
            }
        }

		/// <summary>
        /// Returns the language for this pane.
        /// </summary>
        /// <returns>
        /// the language of the diagram the pane was built for
        /// </returns>
        public String Language
        {
            get
            {
                return myLanguage;
            }
        }

		/// <summary>
        /// Returns the actions of this pane.
        /// </summary>
        /// <returns>
        /// an array of toolbox items wrapping the pane's actions
        /// </returns>
        public IToolboxItem[] ToolboxItems
        {
            get
            {
                // Returns a fresh array on each call, so changing it does not affect the pane.
                return myActions.ToArray();
            }
        }

        /// <summary>
        /// Resets a manager to an initial state when the pane is selected.
        /// </summary>
        public void Reset()
        {
			// Resetting goes through the IDE, which returns the toolbox to the pointer tool. The
			// pane itself keeps no selection state.
			IIdeService idService = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
			idService.ToolBox_ResetToPointer();
        }

        /// <summary>
        /// Selects an action after the user has clicked on it.
        /// </summary>
        /// <param name="item">
        /// an selected action
        /// </param>
        public void Select(IToolboxItem item)
        {
        }

		/// <summary>
        /// Adds an action as item to the pane.
        /// </summary>
        /// <param name="item">
        /// an item implementation
        /// </param>
        /// <returns>
        /// always <code>false</code>; the pane is not modified
        /// </returns>
        public bool Add(IToolboxItem item)
        {
            // Items cannot be added after construction; callers must check the result.
            return false;
        }

		/// <summary>
        /// Removes an action as item.
        /// </summary>
        /// <param name="item">
        /// an item implementation
        /// </param>
        /// <returns>
        /// always <code>false</code>; the pane is not modified
        /// </returns>
        public bool Remove(IToolboxItem item)
        {
            return false;
        }

		/// <summary>
        /// Returns the amount of actions in this pane.
        /// </summary>
        /// <returns>
        /// an integer value greater or equal to <code>0</code>
        /// </returns>
        public int Count
        {
            get
            {
                return myActions.Count;
            }
        }

        /// <summary>
        /// Each action's UI descriptor is fetched once, with the building context, and kept. Later
        /// label and icon reads use that snapshot.
        /// </summary>
        private void init(List<IAction> actions, IActionContext context)
        {
            foreach (IAction action in actions)
            {            
                ActionData item = new ActionData(action, action.GetUIDescriptor(context));
                myActions.Add(item);
            }
        }

        /// <summary>
        /// Wraps an action together with the descriptor it was listed with.
        /// </summary>
        public class ActionData : IToolboxItem
        {
            private IAction myAction;
            private IActionUIDescriptor myDescriptor;

            public ActionData(IAction action, IActionUIDescriptor descriptor)
            {
                myAction = action;
                myDescriptor = descriptor;
            }

            public Image Image
            {
                get
                {
                    // The large icon is read from the descriptor on every access and is not
                    // cached.
                    Image image = myDescriptor.GetUIResourceImage(ActionUIResource.BIG_ICON);
                    return image;
                }
            }

            public String Text
            {
                get
                {
                    String text = myDescriptor.GetUIResourceText(ActionUIResource.LABEL);
                    return text;
                }
            }

            /// <summary>
            /// Actions that are not IToolboxAction are always enabled. A toolbox action is also
            /// enabled whenever no diagram is active.
            /// </summary>
            public bool IsEnabled
            {
                get
                {                    
                    bool result = true;
                    if (myAction is IToolboxAction)
                    {
                        // Enabled state is judged against the currently active diagram, not the
                        // diagram the pane was built for, since cached panes are shared.
                        IDiagram diagram = DiagramManagerAccess.Manager.ActiveDiagram;
                        if (diagram != null)
                        {
                            // A fresh context is built on each read and holds only the diagram and
                            // its registration class, so evaluating enabled state costs a context
                            // per query.
                            IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.DIAGRAM_ACTION_ELEMENT, false);
                            ActionsAccess.ContextCreator.AddContextParameter(context, "$diagramRegistrationClass", diagram.DiagramReference.getMetaInfo().TheRegistrationClass);
                            ActionsAccess.ContextCreator.AddContextParameter(context, "$diagram", diagram.DiagramReference);
                            result = ((IToolboxAction) myAction).IsEnabled(context);
                        }
                    }
                    return result;
                }
            }

            public IAction Action
            {
                get
                {
                    return myAction;
                }
            }

            public IActionUIDescriptor UIDescriptor
            {
                get
                {
                    return myDescriptor;
                }
            }
        }

    }
}
