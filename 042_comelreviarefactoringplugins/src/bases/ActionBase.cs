/*
 * Holds an action's label and enabled flag, both fixed at construction and readable only through
 * the properties; actionPerformed does nothing until a subclass overrides it.
 */
using System;
using IAction = com.elrevia.refactoring.api.IAction;

namespace com.elrevia.refactoring.plugins.bases
{
	
    /// <summary> Standard implementation of {@link com.elrevia.refactoring.api.IAction IAction}
	/// interface.
	/// 
	/// </summary>
	/// <seealso cref="com.elrevia.refactoring.api.IAction">
	/// </seealso>
	public class ActionBase : IAction
	{
		public virtual System.String Text
		{
			get
			{
				return text;
			}
			
		}
		public virtual bool Enabled
		{
			get
			{
				return enabled;
			}
			
		}
		private bool enabled;
		private System.String text;
		
		/// <summary>
		/// Neither value can change later, since the properties have no setters.
		/// </summary>
		public ActionBase(bool enabled, System.String text)
		{
			this.enabled = enabled;
			this.text = text;
		}
		public virtual void  actionPerformed()
		{
		}
	}
}
