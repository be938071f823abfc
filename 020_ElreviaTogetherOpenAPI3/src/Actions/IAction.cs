namespace Elrevia.Together.OpenAPI3.Actions {

	using System;
	using System.Collections.Specialized;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>
	/// <p>Represents an action that can be applied to the user's selection, there can be many instances
	/// of the same action wherein each instance is mapped to distinct registration codes and the 
	/// registration code is obtained from the configuration file.
	/// Action instances are used to build all sorts of menus (e.g.: from the right-click menu 
	/// to the toolbar buttons) and to register visual extensibility points (e.g.: such as a node 
	/// creation tool in the toolbox).  With action extensibility the way a tool is going to be 
	/// displayed/used depends on the UI extensibility point that has referenced it (e.g.: most 
	/// of the times the name of the tool or its image may vary depending on where the tool is 
	/// being used).
	/// </p>
	/// 
	/// Each Action instance has the following properties:
	/// <dl>
	///   <dt>Id</dt> 
	/// 	<dd>Statement handled by this action.</dd>
	///   <dt>Use Areas</dt>
	/// 	<dd>One or more IDE's UI extensibility points (such as run from the right-click menu, 
	///		or create from the toolbox).</dd>
	///   <dt>UI descriptor(s)</dt>
	/// 	<dd>ICI descriptors are objects that describe what to be shown on the screen as part 
	///		of the UI extensibility points referred in the Action object (such as menu item 
	///		captions or images).</dd>
	///   <dt>Kind</dt>
	/// 	<dd>One of the "universal", "node-oriented" or "link-oriented" values.</dd>
	/// </dl>
	/// Action is a NAC dispatching interface used for handling context
	/// menu commands, This interface can only be implemented by a NAC and is part of an agreement 
	/// between the IDE and a particular NAC (note that NACs cannot provide applets, or plug into controls 
	/// -only the UI may embed Branetec.Modeling.OpenAPI3 actions).  With Action entensibility one or more actions can be 
	/// registered simultaneously and the IDE will take care of installing it on specific UI extensibility 
	/// points (e.g.: menus, popup-menus, toolbars, etc). 
	/// </summary>
	public interface IAction {
		/// <summary>
		/// Gets the Id of a provided UI (Command id, statement).
		/// </summary>
		string Id {
			// The Id is the key that action registries use to store and look up the action.
			get;
		}

		/// <summary>
		/// Gets all UI descriptors registered for this action.
		/// </summary>
		/// <returns>All UI descriptors registered for this action.</returns>
		IActionUIDescriptor[] GetUIDescriptors();

		/// <summary>
		/// Gets action UI descriptor for specified <code>context</code>.
		/// If no specialized UI descriptor exists, than default UI descriptor is returned.
		/// 	Specialized descriptors are specified by metaclass and language.
		/// If there are more specialized UI descriptors for specified context, that are applicable 
		/// by their complies to conditions, descriptor with highest priority is returned. 
		/// UI descriptor is applicable to specified context only if specified
		/// language and metaclass of an action subject is greater or equals to descriptor directive.
		/// UI descriptor priority is the determined by: 1. UI descriptor with matched language has 
		/// better priority than the UI descriptor with not matched language even if the UI 
		/// descriptor is more specialized. 2. UI descriptor that is responsible to more 
		/// specialized metaclass has better priority. 3.UI descriptor with Highest priority if
		/// this is possible. 
		/// </summary>
		/// <param name="context">of an action, contains inforamtion like what is subject of action, 
		/// in which diagram, etc.</param>
		/// <returns>the specialized action UI descriptor.</returns>
		IActionUIDescriptor GetUIDescriptor(IActionContext context);

		/// <summary>
		/// Gets all UI areas bitmasked. One Action can be valid for many actions areas (such as in
		/// right menu and in toolbox). Method does not throw exception.
		/// </summary>
		int UseAreas {
			// A bitmask of ActionUseArea values, e.g. 2|8 = 10 means diagram context menu and
			// diagram toolbox.
			get;
		}

		/// <summary>
		/// Gets a set of metaclasses, actions is valid for, the action can
		/// be valid for multiple metaclass. It is possible that set is empty,
		/// that means that action is valid for any diagram. 
		/// </summary>
		/// <returns> set of metaclasses that action is valid for.</returns>
		StringEnumerator GetDiagramMetaclasses();

		/// <summary>
		/// Gets a set of metaclasses, concrete subject of an action can co-respond.
		/// If action is "universal" the set of subject metaclasses has zero size.
		/// Old Code Note: Action can be valid for multiple metaclass.
		/// Thema: Metamodel :: Action extensibility
		/// </summary>
		/// <returns>metaclasses that action is valid for.</returns>
		StringEnumerator GetSubjectMetaclasses();

		/// <summary>
		/// Gets a set of languages, the action is valid for. When
		/// subject (or diagram language is set to "undefined" - the subject language is undefined when
		/// subject language is unknown, the language is undefined for diagrams, that do not support
		/// language and it is undefined when action context is not defined) only actions, that are 
		/// applicable by any language are valid. For an action, it is possible to set default 
		/// language. And if action is register to default language, it is applicable to any language.
		/// This is facility to prevent from registering one action for each defined language. 
		/// </summary>
		/// <returns> languages that this action is valid for.</returns>
		StringCollection GetLanguages();

		/// <summary>
		/// Returns true, if action is comply with different conditions to context. This method is used
		/// to perform filter like operation to select actions of specified condition.
		/// Old Code Thema: Plugin UI Structure :: Action Extensibility
		/// </summary>
		/// <param name="context">of an action, contains inforamtion like what is subject of action, 
		/// in which diagram, etc.</param>
		/// <returns><code>true</code> if action is comply with different conditions to context; 
		/// <code>false</code> otherwise.</returns>
		bool IsApplicable(IActionContext context);

		/// <summary>
		/// Returns <code>true</code> if the specified action context is Applicable and action can be
		/// executed by specified context: for example Action is comply with diagram and subject
		/// filter, but subject is new created that can cause incorrect executing. 
		/// </summary>
		/// <param name="context"> of an action, contains inforamtion like what is subject of action, 
		/// in which diagram, etc.</param>
		/// <returns> <code>true</code> if the specified action can be executed; 
		/// <code>false</code> otherwise.</returns>
		bool CanApply(IActionContext context);

		/// <summary>
		/// Applies an action to a specified action context.
		/// Before perform action's work, it shoud to make model or diagram for changes
		/// (create model, open diagram, etc.). The action context perform an undo buffer to write
		/// action infornmation in it. This information can be used for finalize action in
		/// different cases. Hence, if acion can not be executed any way, you must return 
		/// <code>false</code> to prevent any changes.
		/// </summary>
		/// <param name="context"> of an action, contains inforamtion like what is subject of action, 
		/// in which diagram, etc.</param>
		/// <returns><code>true</code> if user cancel action, <code>false</code> otherwise.</returns>
		bool Apply(IActionContext context);

		/// <summary>
		/// Called after the action manager commits changes in undo buffer. Use this method to 
		/// commit the model for changes or clean undo buffer. 
		/// CAUTION: If actions canceled, this method will not be called. 	
		/// 
		/// Old Code Note:Therefore the action must perform its work, and it shoud to make the 
		/// model for change. In addition you must "make the model for changes"
		/// For example: create model or open diagram.
		/// Please, note that JFrame not opens by the openAPI-command automatically and it should be 
		/// opend explicit:
		/// Api.makeDiagramPresentationVisible(Api.getDiagramPresentation(diagram));
		/// 
		/// The action context perform an undo buffer where should be store an information about
		/// changes. This information can be used for finilize action. 
		/// </summary>
		/// <param name="context"> of an action, contains inforamtion like what is subject of action, 
		/// in which diagram, etc.</param>
		void PostApply(IActionContext context);

		/// <summary>
		/// Informs the action about an attached action info.
		/// Old Code Searching String:
		/// Action problem
		/// </summary>
		/// <param name="actionInfo">the action info object.</param>
		/// <returns>true if location was assigned</returns>
		bool AddActionInfo(IActionInfo actionInfo);
		
		/// <summary>
		/// Gets the action kind.
		/// </summary>
		ActionKind Kind
		{
			get;
		}

		/// <summary>
		/// The first of the two methods added to provide a way to handle
		/// a drag-n-drop of an Element onto the diagram that could effect
		/// this type of drop. Normally such operations are handled by
		/// dragging an item from the toolbox onto a diagram, but ICI extensions
		/// allow association links for example to be added by dragging one 
		/// element (source) to another (target) - but normally the IDE will
		/// not allow a link to be created between element types that don't
		/// support the link being dragged between them. Handled by allowing
		/// an action to be queried as to whether it is valid to use as a
		/// source and a destination for creating the link.  This first
		/// method queries as to if the action can be used for a link from
		/// the given participant as the source.
		/// </summary>
		/// <param name="context">of an action, contains inforamtion like what is subject of action, 
		/// in which diagram, etc.</param>
		/// <param name="participant">potential source element for a link.</param>
		/// <returns>true if the model element may be the source for the link</returns>
		bool CanAcceptSource(IActionContext context, Element participant);

		/// <summary>
		/// The second of the two methods added to provide a way to handle
		/// a drag-n-drop of an Element onto the diagram that could effect
		/// this type of drop. Normally such operations are handled by
		/// dragging an item from the toolbox onto a diagram, but ICI extensions
		/// allow association links for example to be added by dragging one 
		/// element (source) to another (target) - but normally the IDE will
		/// not allow a link to be created between element types that don't
		/// support the link being dragged between them. Handled by allowing
		/// an action to be queried as to whether it is valid to use as a
		/// source and a destination for creating the link.  This second
		/// method queries as to if the action can be used for a link to the given
		/// participant as the destination. 
		/// </summary>
		/// <param name="context">of an action, contains inforamtion like what is subject of action, 
		/// in which diagram, etc.</param>
		/// <param name="participant">potential destination element for a link.</param>
		/// <returns>true if the model element may be the destination of the link</returns>
		bool CanAcceptDestination(IActionContext context, Element participant);
		
		/// <summary>
		/// Gets a value that denotes whether this action can process
		/// several subjects at once. A single subject may exist still,
		/// in this case it would only get one item (subject list with that one
		/// element).
		/// </summary>
		bool CanProcessSeveralSubjects
		{
			get;
		}
	}
}
