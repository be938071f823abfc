namespace Elrevia.Together.OpenAPI3.Actions {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// <para>
	/// <code>ActionRegistry</code> implements the <code>IActionRegistry</code> interface,
	/// which joins all all registered actions and corresponding action groups. 
	/// The unique instance of this class can be gotten by the following emthod: 
	/// <code>ServiceManager.getService(ActionManager.ACTION_SERVICE)</code> The 
	/// ActionUIArea informs what actions should be get: actions assigned to the main
	/// menu or actions assigned to the right click menu of diagram, model view, etc.
	/// The context used to specify an action suitable for a some subject.
	/// </para>
	/// 
	/// <p>
	/// In the Old Java Code a visitor design pattern was used for reading 
	/// actions from XML files. But, now all plugin providers are responsible
	/// to load their own setting from their actions.xml files.
	/// </p>
	/// </summary>
	public interface IActionRegistry {
		/// <summary>
		/// Gets action group using action group name. Only registered groups can be found.
		/// </summary>
		/// <param name="name">name of action group</param>
		/// <returns>action group of returns null</returns>
		IActionGroup GetGroup(string name);
		
		/// <summary>
		/// Adds action to the registry. All subclasses should store action
		/// in map where key is the action id and value is action.
		/// </summary>
		/// <param name="action">action to add</param>
		/// <returns>if action was added without collisions</returns>
		bool AddAction(IAction action);
		
		/// <summary>
		/// Adds action info. Action's information is sorted in internal action info maps.
		/// Every info map is distinguished by Locale that action is intended for, and empty
		/// String for languages free actions.
		/// </summary>
		/// <param name="actionInfo">action info for adding</param>
		/// <returns>if action info was added without collision</returns>
		bool AddActionInfo(IActionInfo actionInfo);
		
		/// <summary>
		/// Adds action group. All action groups are joined in a tree structure,
		/// therefore all its parent groups are joined too.
		/// </summary>
		/// <param name="actionGroup">action group to add</param>
		/// <returns>if action group was added without collision</returns>
		bool AddActionGroup(IActionGroup actionGroup);
		
		/// <summary>
		/// Removes action from registry.
		/// </summary>
		/// <param name="actionId">action identifier to remove</param>
		/// <returns>true if action with specified id was removed</returns>
		bool RemoveAction(String actionId);
		
		/// <summary>
		/// Gets action by its id.
		/// </summary>
		/// <param name="actionId">action identifier to get action with</param>
		/// <returns>action with specified id of null</returns>
		IAction GetAction(string actionId);
		
		/// <summary>
		/// Checks if action is registered in ActionRegistry.
		/// </summary>
		/// <param name="actionId">action identifier</param>
		/// <returns>true if action exists in registry, otherwise false</returns>
		bool IsExists(string actionId);
		
		/// <summary>
		/// All intended actions are returned in the form of sorted list. 
		/// </summary>
		/// <param name="context">action context to get actions for</param>
		/// <returns>actions that are appropriate for the context and
		/// are sorted in specified manner</returns>
		List<IAction> GetActions(IActionContext context);
		
		/// <summary>
		/// All intended actions are returned in the form of sorted array. 
		/// </summary>
		/// <param name="shortcutCode">shortcut code to check for</param>
		/// <param name="useArea">action use are to get actions for</param>
		/// <returns>actions the have defined shortcut code and are valid for specified use area</returns>
		IAction [] GetActions(int shortcutCode, ActionUseArea useArea);

		/// <summary>
		/// Adds a <code>VisibilityConstraint</code> delegate to this registry.
		/// The action's IUIDescriptor's Visiblility flag determines what state the visibility 
		/// of the action is in without having to have reference to the IUIDescriptor - 
		/// the client only has to know of the action's id to update its state. 
		/// The new added visibility constraints defines behavior of the ActionRegistry calling IAction'
		/// visibility constrains. 
		/// There are two default constraints added to the ActionRegistry by the 
		/// framework: the one checks use area (UseAreaConstraint.UseAreaConstraint(ActionUseArea)) 
		/// and the other one (IsApplicableConstraint.checkConstraint(IAction, IActionContext)) - 
		/// calls IAction.IsApplicable(IActionContext). Any constraint system is enabled using 
		/// this method by any client. 
		/// To inform the UI of the new action visibility - the <code> IActionRegistry </code>
		/// call internally the <code>IActionRegistry.CheckVisibilityConstraints(IAction, IActionContext)</code>
		/// for the action context and action. This objects are needed by constraints - constraint implementation 
		/// is determine if applicable by context. 
		/// The IUIDescriptor objects have to be notified for the new state using the call 
		/// IActionUIDescriptorEx.setVisible with the new sate. 
		/// @see #removeVisibilityConstraint() 
		/// 
		/// </summary>
		/// <param name="checker"> interface that checks the visibility of an action taking 
		/// into a account the action context. </param>
		void AddVisibilityConstraint(VisibilityConstraint checker);
		
		/// <summary>
		/// Removes a <code>VisibilityConstraint</code> previously added by externals
		/// to this registry. The actions will not follow the rule(s) contained by this 
		/// constraint delegate any longer.
		/// @see #addVisibilityConstraint()
		/// </summary>
		/// <param name="checker"> that was previously added by externals to this registry</param>
		void RemoveVisibilityConstraint(VisibilityConstraint checker);
		
		/// <summary>
		/// Notifies registered constraints about a state change of the context subject, diagram, etc.
		/// For example if the selection changes or a new diagram selected.
		/// The all constraints are examined and the actions that not complies to the 
		/// constraint rule will be hided
		/// @see #addVisibilityConstraint()
		/// @see #removeVisibilityConstraint()
		/// </summary>
		/// <param name="action"> changes (the context changes). Since external constraint rules 
		/// may use <code> IAction.isApplicable() </code> method, context maybe should be contains actual data.</param>
		/// <param name="context"> that have been changed. </param>
		/// <returns><code> true </code> if visibility of the action changes, 
		///	<code> false </code> otherwise </returns>
		/// <exception cref="System.NullReferenceException"> if action or action context is <code> null </code>  </exception>
		bool CheckVisibilityConstraints(IAction action, IActionContext context);
	}

	/// <summary>Function definition used for VisibilityConstraints.</summary>
	/// <param name="action">The action being checked for visibility.</param>
	/// <param name="context">The current context.</param>
	public delegate bool VisibilityConstraint(IAction action, IActionContext context);
}
