namespace Elrevia.Together.OpenAPI3.Actions {
	using Elrevia.Together.OpenAPI3.Config;
	using Elrevia.Together.OpenAPI3.Resources;

	/// <summary>
	/// <p><code>ActionUIDescriptorEx</code> makes it possible to dynamically
	/// manipulate attributes of UI elements, to be used for each action.
	/// </p>
	/// 
	/// <p>This interface extends the same named parent interface and
	/// adds several write methods for all UI resources.</p> 
	/// </summary>

	public interface IActionUIDescriptorEx : IActionUIDescriptor {
		/// <summary>
		/// Sets the localized text of the <code>type</code> to the <code>textOrKey</code>
		/// using the specified <code>resProvider</code>. After the call of this method
		/// the descriptor internally obtains a reference to the localized version of the string
		/// by the key <code>textOrKey</code> from the <code>resProvider</code> that
		/// can be later used to retrieve this resource by the <code>getUIResourceText()</code>
		/// method. At the moment it is only meaningful to set the <code>menuCaption</code>
		/// and the <code>menuShortcut</code> <code>type</code>s.
		/// </summary>
		/// <param name="key"> is the ui resource key of the <code>Action</code>
		/// e.g. "menuCaption"</param>
		/// <param name="textOrKey"> the key in the specified <code>IResProvider</code> that
		/// is having the corresponding value localized for the current locale setting
		/// </param>
		/// <param name="resProvider"> the <code>IResProvider</code> that will
		/// be used for localization.
		/// defines the locale that should be used
		/// @since 3.0
		/// </param>
		void SetUIResourceText(ActionUIResource key, object textOrKey, IResProvider resProvider);
		
		/// <summary>
		/// Sets the image to the corresponding key of the locale specific 
		/// <code>IResProvider</code>. Currently only <code>smallImage</code> 
		/// and <code>largeImage</code> is supported, which are referenced by
		/// the toolbar and at the menu. The buttons get the image with the name
		/// that marked by <code>textOrKey</code>
		/// Note!!! Images will be changed in generator soon. 
		/// </summary>
		/// <param name="key"> is the ui resource key of the <code>Action</code>
		/// e.g. "smallImage"
		/// </param>
		/// <param name="imageOrKey"> the key in the resource file for an <code>image</code>
		/// @since 3.0
		/// </param>
		/// <param name="resProvider"> the <code>IResProvider</code> that will be used for localization.</param>
		void SetUIResourceImage(ActionUIResource key, object imageOrKey, IResProvider resProvider);
		/// <summary>
		/// Sets the group to where the action should be moved dynamically.
		/// The group is specified by the group's name string.
		/// the group name
		/// @since 3.0
		/// </summary>
		/// <param name="group">New group name.</param>
		void SetActionGroup(string group);
		
		/// <summary> Sets priority of action. </summary>
		/// <param name="priority"> New priority value for action.</param>
		void SetPriority(int priority);
		/// <summary>
		/// Sets the shortcut code for the action. Note, the shortcut has to be unique
		/// within the action group to which the action belongs to.
		/// @since 3.0
		/// </summary>
		/// <param name="code">New shortcut code.</param>
		void SetShortcutCode(int code);
		
		/// <summary> Sets action checked, so GUI element becames to be checked.</summary>
		/// <param name="flag">New 'Checked' flag value.</param>
		void SetChecked(bool flag);
		
		/// <summary> Sets action visible, so GUI element becames to be shown.</summary>
		/// <param name="flag">New 'Visible' flag value.</param>
		void SetVisibility(bool flag);
		/// <summary>
		/// Makes a clone for this action UI descriptor. The cloned instance can be used
		/// (especially changed) by the client, f. i. to be used as the UI descriptor
		/// with the changed parameters of the UI appearance.
		/// @since 3.0
		/// 
		/// </summary>
		IActionUIDescriptorEx Clone();  
	}
}
