namespace Elrevia.Together.OpenAPI3.Actions {

	using System;
	using System.Collections;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>
	/// <p><code>IActionContextCreator</code> provides ability to create different contexts for an action.
	/// This requested by Use Cases, that specialize existing context for their 
	/// purposes. When the use case occurs, context provided by such an object is set up to the
	/// action for future use. </p>
	/// 
	/// </summary>

	public interface IActionContextCreator {
		/// <summary>
		/// Creates an action context with specific use area and the specified subject.
		/// </summary>
		/// <param name="useArea"> the use area of the created action context.</param>
		/// <param name="subject"> the subject to be delegates to the action context created.</param>
		/// <returns> an action context with the use area and the subject that passed in.</returns>
		IActionContext CreateContext(ActionUseArea useArea, Element subject);
		
		/// <summary>
		/// Creates an action context with specific use area and the selected elements.
		/// </summary>
		/// <param name="useArea"> the use area of the created action context.</param>
		/// <param name="putSelectionAsSubjects"> <code>true</code> if put selected elements as subjects for the action context, otherwise <code>false</code>.</param>
		/// <returns> an action context with the use area and the subject that passed in.</returns>
		IActionContext CreateContext(ActionUseArea useArea, bool putSelectionAsSubjects);
		
		/// <summary>
		/// Adds the parameters to the action context.
		/// Since this feature is not used any where, and it still is not clear what values
		/// should be put the paramName.  Map will be give more precise information.
		/// </summary>
		/// <param name="context"> the action context to be added the attributes.</param>
		/// <param name="parameters"> a <code>Map</code> that includes the parameters to the new action context.</param>
		void AddContextParameters(IActionContext context, Hashtable parameters);
		
		/// <summary>
		/// Adds a parameters to the action context.
		/// Since this feature is not used any where, and it still is not clear what values
		/// should be put the paramName.  paramValue will be give more precise information.
		/// </summary>
		/// <param name="context"> the action context to be added the attributes.</param>
		/// <param name="paramName"> the parameter name to added to the action context.</param>
		/// <param name="paramValue"> the value to add to the action context.</param>
		void AddContextParameter(IActionContext context, string paramName, Object paramValue);
		
		/// <summary>
		/// Creates a unmodifiable action context that cannot be used to modify model in the method 
		/// <code>IAction.Apply(IActionContext)</code> .
		/// </summary>
		/// <param name="context"> the action context to create unmodifiable action context</param>
		/// <returns> a unmodifiable action context.</returns>
		IActionContext CreateUnmodifiableContext(IActionContext context);
		
		/// <summary>
		/// Creates a copy of the specified action context.
		/// </summary>
		/// <param name="context"> the action context to create copy</param>
		/// <returns> a new action context that is identical to the specified action context.</returns>
		IActionContext CreateContext(IActionContext context);
	}
}
