/*
 * Sets up the property-inspector entries for the 2.0 sequence and communication diagram elements
 * of one group. The constructor first adds two editors, two categories and a long run of property
 * factories. Each factory ties an id string to a key string, a category, an optional editor id and
 * localized display text. Fourteen list methods then each hand the base class an array of ids plus
 * one element-kind string such as "SD20_Lifeline". The "$property.common" ids are declared nowhere
 * in this class. The specialized factory classes receive only display text, so their ids are not
 * visible here either.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
	/// <summary>
	/// Holds no fields of its own; all setup goes through the base class's Add methods from inside
	/// the constructor, so the calls have all been made by the time a new instance is returned.
	/// </summary>
	class PropertyProvider : PropertyExtensionProvider
	{
		/// <summary>
		/// The group string goes unchanged to the base constructor, and that constructor completes
		/// before the body below runs, so every Add call already sees an initialized base.
		/// </summary>
		public PropertyProvider(string group)
			: base(group)
		{
			// Editors, categories and factories come before any id list, so each array below
			// reaches the base class only after the entries its interaction20 ids refer to have
			// been added; moving a list call above these three breaks that order.
			AddEditors();
			AddCategories();
			AddPropertyFactories();
			// The fourteen list calls share nothing in this class: each builds its own array and
			// makes one AddPropertyInfo call with its own kind string.
			AddSequenceDiagram20Properties();
			AddInteractionProperties();
			AddLifelineProperties();
			AddExecutionProperties();
			AddInvocationProperties();
			AddStateInvariantProperties();
			AddActionExecutionSpecificationProperties();
			AddCombinedFragmentProperties();
			AddInteractionOperandProperties();
			AddInteractionOccurenceProperties();
			AddInteractionConstraintProperties();
			AddMessageProperties();
			AddReturnProperties();
			AddCommunicationProperties();
		}
		/// <summary>
		/// Each category is built from an id, a resource key for its name and one for its
		/// description, resolved through the caller's resource provider.
		/// </summary>
		private void AddCategories()
		{
			IResProvider resourcesOfCaller = ResourcesAccess.ResManager.CallerResourceProvider();
			AddCategory(new Category("$category.interaction20.OCLinvariant", "category.OCLinvariant.name", "category.OCLinvariant.description", resourcesOfCaller));
			// The interaction operand constraint-text factory names this id as its category; every
			// other generic factory here uses "$property.category.general" or
			// "$property.category.description".
			AddCategory(new Category("$category.interaction20.interactionConstraint", "category.interactionConstraint.name", "category.interactionConstraint.description", resourcesOfCaller));
		}
		/// <summary>
		/// Both custom editors are added before any factory. The message-sort and
		/// state-invariant-kind factories below name the editor ids
		/// "$interaction20.editor.message.sort" and "$interaction20.editor.stateInvariant.kind"
		/// rather than the shared "$editor.boolean" or "$editor.textarea".
		/// </summary>
		private void AddEditors()
		{
			AddPropertyEditor(new StateInvariantKindEditor());
			AddPropertyEditor(new MessageSortEditor());
		}
		/// <summary>
		/// Uses two generic PropertyFactory shapes. One passes six arguments: id, key string,
		/// category, display-name resource key, description resource key, provider. The other
		/// passes seven, with an editor id between the key string and the category. The specialized
		/// factory classes take only the two resource keys and the provider.
		/// </summary>
		private void AddPropertyFactories()
		{
			// Fetched once and passed to every factory, so all display names and descriptions in
			// this method resolve from the same provider.
			IResProvider resourcesOfCaller = ResourcesAccess.ResManager.CallerResourceProvider();
			// Unlike the generic entries this factory is given no id string, so the id it answers
			// to is not visible here.
			AddPropertyFactory(new SequenceDiagramInteractionPropertyFactory("Property.SequenceDiagram.Interaction.DisplayName", "Property.SequenceDiagram.Interaction.Description", resourcesOfCaller));
			// Six-argument form with no editor id; the interaction's parameters and return-value
			// entries both sit in the general category.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.interaction.parameters", "parameters", "$property.category.general", "Property.Interaction.Parameters.DisplayName", "Property.Interaction.Parameters.Description", resourcesOfCaller));
			// The key "returnValue" is reused by the invocation retValue, interaction occurrence
			// returnValue, message retValue and return retValue entries, so five ids in all share
			// this one key.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.interaction.returnValue", "returnValue", "$property.category.general", "Property.Interaction.ReturnValue.DisplayName", "Property.Interaction.ReturnValue.Description", resourcesOfCaller));
			AddPropertyFactory(new InteractionContextPropertyFactory("Property.Interaction.Context.DisplayName", "Property.Interaction.Context.Description", resourcesOfCaller));
			AddPropertyFactory(new InteractionSpecificationPropertyFactory("Property.Interaction.Specification.DisplayName", "Property.Interaction.Specification.Description", resourcesOfCaller));
			// The four lifeline factories from here on take display text only. Of the five
			// interaction20 ids in the lifeline list, only the selector id is spelled out in this
			// method.
			AddPropertyFactory(new LifelinePartPropertyFactory("Property.Lifeline.PartName.DisplayName", "Property.Lifeline.PartName.Description", resourcesOfCaller));
			AddPropertyFactory(new LifelineTypePropertyFactory("Property.Lifeline.Type.DisplayName", "Property.Lifeline.Type.Description", resourcesOfCaller));
			AddPropertyFactory(new LifelineDecompositionPropertyFactory("Property.Lifeline.Decomposition.DisplayName", "Property.Lifeline.Decomposition.Description", resourcesOfCaller));
			AddPropertyFactory(new LifelineRepresentsPropertyFactory("Property.Lifeline.Represents.DisplayName", "Property.Lifeline.Represents.Description", resourcesOfCaller));
			// Keyed "SD20_selector" and placed in the general category without an editor id.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.lifeline.selector", "SD20_selector", "$property.category.general", "Property.Lifeline.Selector.DisplayName", "Property.Lifeline.Selector.Description", resourcesOfCaller));
			// The execution list names hideFoundMessage next to the showReturnLink entry declared
			// just below.
			AddPropertyFactory(new ExecutionHideFoundMessagePropertyFactory("Property.Execution.HideFoundMessage.DisplayName", "Property.Execution.HideFoundMessage.Description", resourcesOfCaller));
			// The execution, invocation and message return-link entries all use key
			// "sd20_reply_message_exists" with "$editor.boolean". These three ids differ only in
			// id and in their display-text resource keys.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.execution.showReturnLink", "sd20_reply_message_exists", "$editor.boolean", "$property.category.general", "Property.Execution.ReturnLink.DisplayName", "Property.Execution.ReturnLink.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.invocation.showReturnLink", "sd20_reply_message_exists", "$editor.boolean", "$property.category.general", "Property.Invocation.ReturnLink.DisplayName", "Property.Invocation.ReturnLink.Description", resourcesOfCaller));
			// "_messageArguments" is shared by the invocation, message and return argument
			// entries.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.invocation.arguments", "_messageArguments", "$property.category.general", "Property.Invocation.Arguments.DisplayName", "Property.Invocation.Arguments.Description", resourcesOfCaller));
			// "attribute" is likewise the key of the invocation, message and return attribute
			// entries.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.invocation.attribute", "attribute", "$property.category.general", "Property.Invocation.Attribute.DisplayName", "Property.Invocation.Attribute.Description", resourcesOfCaller));
			AddPropertyFactory(new InvocationSignaturePropertyFactory("Property.Invocation.Signature.DisplayName", "Property.Invocation.Signature.Description", resourcesOfCaller));
			// "messageSort" with the message-sort editor id appears three times: for invocation,
			// message and return.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.invocation.sort", "messageSort", "$interaction20.editor.message.sort", "$property.category.general", "Property.Invocation.Sort.DisplayName", "Property.Invocation.Sort.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.invocation.retValue", "returnValue", "$property.category.general", "Property.Invocation.RetValue.DisplayName", "Property.Invocation.RetValue.Description", resourcesOfCaller));
			// Seven-argument form. The invariant kind uses key "_invariant_kind" and its own
			// editor id, the only factory here naming the state-invariant editor id.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.stateInvariant.invariantKind", "_invariant_kind", "$interaction20.editor.stateInvariant.kind", "$property.category.general", "Property.StateInvariant.InvariantKind.DisplayName", "Property.StateInvariant.InvariantKind.Description", resourcesOfCaller));
			// The states-regions and constraint-text entries of a state invariant come from
			// specialized factories and carry no id string here.
			AddPropertyFactory(new StateInvariantStatesRegionsPropertyFactory("Property.StateInvariant.StatesRegions.DisplayName", "Property.StateInvariant.StatesRegions.Description", resourcesOfCaller));
			AddPropertyFactory(new StateInvariantConstraintTextPropertyFactory("Property.StateInvariant.ConstraintText.DisplayName", "Property.StateInvariant.ConstraintText.Description", resourcesOfCaller));
			// The combined fragment list's single interaction20 entry, operators, comes from this
			// specialized factory.
			AddPropertyFactory(new CombinedFragmentOperatorsPropertyFactory("Property.CombinedFragment.Operators.DisplayName", "Property.CombinedFragment.Operators.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.interactionOccurence.arguments", "arguments", "$property.category.general", "Property.InteractionOccurence.Arguments.DisplayName", "Property.InteractionOccurence.Arguments.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.interactionOccurence.attributeName", "attributeName", "$property.category.general", "Property.InteractionOccurence.AttributeName.DisplayName", "Property.InteractionOccurence.AttributeName.Description", resourcesOfCaller));
			// The interaction occurrence list's interactionName id has no generic entry here; this
			// specialized factory is the one given that occurrence's display text.
			AddPropertyFactory(new InteractionOccurenceInteractionPropertyFactory("Property.InteractionOccurence.InteractionName.DisplayName", "Property.InteractionOccurence.InteractionName.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.interactionOccurence.returnValue", "returnValue", "$property.category.general", "Property.InteractionOccurence.ReturnValue.DisplayName", "Property.InteractionOccurence.ReturnValue.Description", resourcesOfCaller));
			// Uses "$editor.textarea" and the interaction-constraint category added in
			// AddCategories, so the operand's constraint text is grouped apart from the general
			// entries.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.interactionOperand.constraintText", "_constraint_text", "$editor.textarea", "$category.interaction20.interactionConstraint", "Property.InteractionOperand.ConstraintText.DisplayName", "Property.InteractionOperand.ConstraintText.Description", resourcesOfCaller));
			// Also keyed on a text value with "$editor.textarea", but unlike the operand entry it
			// stays in the general category.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.interactionConstraint.text", "_text", "$editor.textarea", "$property.category.general", "Property.InteractionConstraint.Text.DisplayName", "Property.InteractionConstraint.Text.Description", resourcesOfCaller));
			// The message entries start here. Their stereotype, commentary, visibility,
			// description and sequence-number keys carry a "call_" prefix.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.arguments", "_messageArguments", "$property.category.general", "Property.Message.Arguments.DisplayName", "Property.Message.Arguments.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.returnLink", "sd20_reply_message_exists", "$editor.boolean", "$property.category.general", "Property.Message.ReturnLink.DisplayName", "Property.Message.ReturnLink.Description", resourcesOfCaller));
			// Sequence number exists only for messages. No return entry uses
			// "call_cachedSequenceNumber" or a reply counterpart.
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.sequenceNumber", "call_cachedSequenceNumber", "$property.category.general", "Property.Message.SequenceNumber.DisplayName", "Property.Message.SequenceNumber.Description", resourcesOfCaller));
			// The message signature id in the message list has no generic entry; this specialized
			// factory supplies the signature display text.
			AddPropertyFactory(new MessageSignaturePropertyFactory("Property.Message.Signature.DisplayName", "Property.Message.Signature.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.stereotype", "call_stereotype", "$property.category.general", "Property.Message.Stereotype.DisplayName", "Property.Message.Stereotype.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.commentary", "call_commentary", "$property.category.general", "Property.Message.Commentary.DisplayName", "Property.Message.Commentary.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.sort", "messageSort", "$interaction20.editor.message.sort", "$property.category.general", "Property.Message.Sort.DisplayName", "Property.Message.Sort.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.attribute", "attribute", "$property.category.general", "Property.Message.Attribute.DisplayName", "Property.Message.Attribute.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.retValue", "returnValue", "$property.category.general", "Property.Message.RetValue.DisplayName", "Property.Message.RetValue.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.visibility", "call_visibility", "$property.category.general", "Property.Message.Visibility.DisplayName", "Property.Message.Visibility.Description", resourcesOfCaller));
			// Seven-argument form with "$editor.textarea" and "$property.category.description",
			// keyed "call_$doc". The message list names this id instead of
			// "$property.common.description".
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.message.description", "call_$doc", "$editor.textarea", "$property.category.description", "Property.Message.Description.DisplayName", "Property.Message.Description.Description", resourcesOfCaller));
			// The return entries start here and reuse the Property.Message resource keys. They
			// therefore show the same names and descriptions as message entries, while stereotype,
			// commentary, visibility and description read "reply_" keys instead of "call_".
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.return.arguments", "_messageArguments", "$property.category.general", "Property.Message.Arguments.DisplayName", "Property.Message.Arguments.Description", resourcesOfCaller));
			// Given the message signature text, matching the return list's signature id, which has
			// no generic entry here.
			AddPropertyFactory(new ReturnSignaturePropertyFactory("Property.Message.Signature.DisplayName", "Property.Message.Signature.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.return.stereotype", "reply_stereotype", "$property.category.general", "Property.Message.Stereotype.DisplayName", "Property.Message.Stereotype.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.return.commentary", "reply_commentary", "$property.category.general", "Property.Message.Commentary.DisplayName", "Property.Message.Commentary.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.return.sort", "messageSort", "$interaction20.editor.message.sort", "$property.category.general", "Property.Message.Sort.DisplayName", "Property.Message.Sort.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.return.attribute", "attribute", "$property.category.general", "Property.Message.Attribute.DisplayName", "Property.Message.Attribute.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.return.retValue", "returnValue", "$property.category.general", "Property.Message.RetValue.DisplayName", "Property.Message.RetValue.Description", resourcesOfCaller));
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.return.visibility", "reply_visibility", "$property.category.general", "Property.Message.Visibility.DisplayName", "Property.Message.Visibility.Description", resourcesOfCaller));
			// Like the message description: textarea editor and description category, but keyed
			// "reply_$doc".
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.return.description", "reply_$doc", "$editor.textarea", "$property.category.description", "Property.Message.Description.DisplayName", "Property.Message.Description.Description", resourcesOfCaller));
			// The action execution specification's single entry is keyed "@actionText" with
			// "$editor.textarea"; it is the only key here that begins with "@".
			AddPropertyFactory(new Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory("$property.interaction20.aes.action", "@actionText", "$editor.textarea", "$property.category.general", "Property.ActionExecutionSpec.Action.DisplayName", "Property.ActionExecutionSpec.Action.Description", resourcesOfCaller));
		}
		/// <summary>
		/// The only list with alias, package and "$property.common.diagram_stereotype", which
		/// stands where the other lists use "$property.common.stereotype".
		/// </summary>
		private void AddSequenceDiagram20Properties()
		{
			string[] properties = new string[] 
			{
				"$property.common.alias", 
				"$property.common.name", 
				"$property.common.package", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.sequenceDiagram.interaction", 
				"$property.common.diagram_stereotype"
			};
			// The array is built fresh on each call, so no kind shares an array instance with
			// another.
			base.AddPropertyInfo(properties, "SequenceDiagram20");
		}
		/// <summary>
		/// The only list naming precondition and postcondition. Its four interaction20 ids are
		/// context and specification from specialized factories, then parameters and returnValue
		/// from generic ones.
		/// </summary>
		private void AddInteractionProperties()
		{
			string[] properties = new string[] 
			{
				"$property.common.name", 
				"$property.common.qname", 
				"$property.common.visibility", 
				"$property.common.stereotype", 
				"$property.common.precondition", 
				"$property.common.postcondition", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.interaction.context", 
				"$property.interaction20.interaction.specification", 
				"$property.interaction20.interaction.parameters", 
				"$property.interaction20.interaction.returnValue"
			};
			base.AddPropertyInfo(properties, "SD20_Interaction");
		}
		/// <summary>
		/// The longest list, with eighteen ids. It is the only one carrying the five gradient ids
		/// beside the background and foreground colours.
		/// </summary>
		private void AddLifelineProperties()
		{
			string[] properties = new string[]
			{
				"$property.common.name", 
				"$property.common.qname", 
				"$property.common.backgroundcolor", 
				"$property.common.foregroundcolor", 
				"$property.common.gradient_on", 
				"$property.common.gradient_colorone", 
				"$property.common.gradient_colortwo", 
				"$property.common.gradient_mode", 
				"$property.common.gradient_area", 
				"$property.common.visibility", 
				"$property.common.stereotype", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.lifeline.connectableElementType", 
				"$property.interaction20.lifeline.connectableElementName", 
				"$property.interaction20.lifeline.decomposition", 
				"$property.interaction20.lifeline.represents", 
				"$property.interaction20.lifeline.selector"
			};
			base.AddPropertyInfo(properties, "SD20_Lifeline");
		}
		/// <summary>
		/// Ten ids: eight common ones followed by hideFoundMessage and showReturnLink. The trailing
		/// comma after the last id adds no element.
		/// </summary>
		private void AddExecutionProperties()
		{
			string[] properties = new string[] 
			{
				"$property.common.name", 
				"$property.common.backgroundcolor", 
				"$property.common.foregroundcolor", 
				"$property.common.qname", 
				"$property.common.visibility", 
				"$property.common.stereotype", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.execution.hideFoundMessage", 
				"$property.interaction20.execution.showReturnLink", 
				
			};
			base.AddPropertyInfo(properties, "SD20_ExecutionSpecification");
		}
		/// <summary>
		/// Fourteen ids: eight common ones, then the six invocation ids declared among the
		/// factories. Its return-link entry shares its key and editor with the execution and
		/// message return links.
		/// </summary>
		private void AddInvocationProperties()
		{
			string[] properties = new string[]
			{
				"$property.common.name", 
				"$property.common.qname", 
				"$property.common.visibility", 
				"$property.common.stereotype", 
				"$property.common.backgroundcolor", 
				"$property.common.foregroundcolor", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.invocation.showReturnLink", 
				"$property.interaction20.invocation.arguments", 
				"$property.interaction20.invocation.attribute", 
				"$property.interaction20.invocation.signature", 
				"$property.interaction20.invocation.sort", 
				"$property.interaction20.invocation.retValue"
			};
			base.AddPropertyInfo(properties, "SD20_Int_InvocationSpecification");
		}
		/// <summary>
		/// Has no qname, visibility or stereotype ids. Its three interaction20 ids are the
		/// invariant kind with its custom editor and the two entries from specialized factories.
		/// </summary>
		private void AddStateInvariantProperties()
		{
			string[] properties = new string[]
			{
				"$property.common.name", 
				"$property.common.backgroundcolor", 
				"$property.common.foregroundcolor", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.stateInvariant.invariantKind", 
				"$property.interaction20.stateInvariant.statesRegions", 
				"$property.interaction20.stateInvariant.constraintText"
			};
			base.AddPropertyInfo(properties, "SD20_StateInvariant");
		}
		private void AddActionExecutionSpecificationProperties()
		{
			string[] properties = new string[] 
			{
				"$property.common.name", 
				"$property.common.backgroundcolor", 
				"$property.common.foregroundcolor", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.common.visibility", 
				"$property.common.stereotype", 
				"$property.interaction20.aes.action"
			};
			base.AddPropertyInfo(properties, "SD20_ActionExecutionSpecification");
		}
		/// <summary>
		/// Five common ids; the operators entry is the only element-specific one.
		/// </summary>
		private void AddCombinedFragmentProperties()
		{
			string[] properties = new string[] 
			{
				"$property.common.name", 
				"$property.common.backgroundcolor", 
				"$property.common.foregroundcolor", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.combinedFragment.operators"
			};
			base.AddPropertyInfo(properties, "SD20_CombinedFragment");
		}
		/// <summary>
		/// The shortest list, four ids with no colour entries. Its constraint text is the entry
		/// placed in the interaction-constraint category.
		/// </summary>
		private void AddInteractionOperandProperties()
		{
			string[] properties = new string[]
			{
				"$property.common.name", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.interactionOperand.constraintText"
			};
			base.AddPropertyInfo(properties, "SD20_InteractionOperand");
		}
		/// <summary>
		/// Registered under the kind string "SD20_InteractionUse". It adds four
		/// interactionOccurence ids: arguments, attributeName and returnValue from generic
		/// factories, interactionName from a specialized one.
		/// </summary>
		private void AddInteractionOccurenceProperties()
		{
			string[] properties = new string[]
			{
				"$property.common.name", 
				"$property.common.backgroundcolor", 
				"$property.common.foregroundcolor", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.common.visibility", 
				"$property.common.stereotype", 
				"$property.interaction20.interactionOccurence.arguments", 
				"$property.interaction20.interactionOccurence.attributeName", 
				"$property.interaction20.interactionOccurence.interactionName", 
				"$property.interaction20.interactionOccurence.returnValue"
			};
			base.AddPropertyInfo(properties, "SD20_InteractionUse");
		}
		/// <summary>
		/// Five common ids plus the constraint text, which uses "_text" and the textarea editor.
		/// </summary>
		private void AddInteractionConstraintProperties()
		{
			string[] properties = new string[] 
			{
				"$property.common.name", 
				"$property.common.backgroundcolor", 
				"$property.common.foregroundcolor", 
				"$property.common.description", 
				"$property.common.custom_property", 
				"$property.interaction20.interactionConstraint.text"
			};
			base.AddPropertyInfo(properties, "SD20_InteractionConstraint");
		}
		/// <summary>
		/// Takes only name and qname from the common ids. Description and stereotype come from
		/// message ids keyed "call_$doc" and "call_stereotype", not from the common entries.
		/// </summary>
		private void AddMessageProperties()
		{
			string[] properties = new string[] 
			{
				"$property.common.name", 
				"$property.common.qname", 
				"$property.interaction20.message.description", 
				"$property.interaction20.message.stereotype", 
				"$property.interaction20.message.arguments", 
				"$property.interaction20.message.returnLink", 
				"$property.interaction20.message.sequenceNumber", 
				"$property.interaction20.message.signature", 
				"$property.interaction20.message.sort", 
				"$property.interaction20.message.commentary", 
				"$property.interaction20.message.attribute", 
				"$property.interaction20.message.retValue"
			};
			base.AddPropertyInfo(properties, "SD20_Message");
		}
		/// <summary>
		/// Holds no "$property.common" ids at all. All eight entries are return ids whose display
		/// text reuses the message resource keys.
		/// </summary>
		private void AddReturnProperties()
		{
			string[] properties = new string[]
			{
				"$property.interaction20.return.description", 
				"$property.interaction20.return.stereotype", 
				"$property.interaction20.return.arguments", 
				"$property.interaction20.return.signature", 
				"$property.interaction20.return.sort", 
				"$property.interaction20.return.commentary", 
				"$property.interaction20.return.attribute", 
				"$property.interaction20.return.retValue"
			};
			base.AddPropertyInfo(properties, "SD20_return");
		}
		/// <summary>
		/// Only common ids, and the only list naming supplier and client.
		/// </summary>
		private void AddCommunicationProperties()
		{
			string[] properties = new string[]
			{
				"$property.common.name", 
				"$property.common.qname", 
				"$property.common.description", 
				"$property.common.supplier", 
				"$property.common.client", 
				"$property.common.custom_property"
			};
			base.AddPropertyInfo(properties, "SD20_Int_CommunicationLink");
		}
	}
}
