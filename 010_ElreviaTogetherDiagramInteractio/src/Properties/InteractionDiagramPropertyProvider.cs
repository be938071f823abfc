/*
 * Registers the inspector properties for interaction diagrams under the given group. The
 * constructor adds property factories for objects, message links and statements, plus two combo
 * box editors. It then binds lists of property ids to each metaclass: Object, Activation,
 * Conditional Block, Message Link, Return Link and both diagram kinds. Each factory ties an id to
 * a model property name, an optional editor id, a category, and resource keys for its display name
 * and description.
 */
using System;
using Elrevia.Together.DiagramClass.Properties;
using Elrevia.Together.InternalAPI.Inspector;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DiagramInteraction;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.Diagram.Basics.Properties;

namespace Elrevia.Together.DiagramInteraction.Properties
{
    class InteractionDiagramPropertyProvider : PropertyExtensionProvider
    {
        public InteractionDiagramPropertyProvider(string group) : base(group)
        {
            // All factory and editor registrations come before the calls that bind id lists to
            // metaclasses.
            AddObjectPropertiesFactories();
            AddMessageLinkPropertiesFactories();
            AddStatementPropertiesFactories();
            AddEditors();
            AddActivationProperties();
            AddStatementProperties();
            AddObjectProperties();
            AddMessageLinkProperties();
            AddReturnProperties();
            AddInteractionDiagramProperties();
        }

        private void AddObjectPropertiesFactories()
        {
            // Arguments run in this order: property id, model property, optional editor id,
            // category, then the display name and description keys looked up through resProvider.
            // State has no editor id and uses the shorter overload.
            IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();
            // Boolean flags such as active, concurrent and multiple instance use the
            // $editor.boolean editor.
            AddPropertyFactory(new PropertyFactory("$property.object.active", "$active", "$editor.boolean", "$property.category.general", "Property.Object.Active.DisplayName", "Property.Object.Active.Description", resProvider));
            AddPropertyFactory(new PropertyFactory("$property.object.concurrent", "$concurrent", "$editor.boolean", "$property.category.general", "Property.Object.Concurrent.DisplayName", "Property.Object.Concurrent.Description", resProvider));
            // Instantiates has its own factory because its editor is the class chooser defined in
            // InstantiatesPropertyFactory.
            AddPropertyFactory(new InstantiatesPropertyFactory());
            AddPropertyFactory(new PropertyFactory("$property.object.multiple_instance", "$multiple_instance", "$editor.boolean", "$property.category.general", "Property.Object.MultipleInstance.DisplayName", "Property.Object.MultipleInstance.Description", resProvider));
            AddPropertyFactory(new PropertyFactory("$property.object.persistence", "$persistence", "$editor.object.persistence", "$property.category.general", "Property.Object.Pesistence.DisplayName", "Property.Object.Pesistence.Description", resProvider));
            AddPropertyFactory(new PropertyFactory("$property.object.state", "$state", "$property.category.general", "Property.Object.State.DisplayName", "Property.Object.State.Description", resProvider));
            // The stereotype is multi-valued, is stored under @stereotype and has its own
            // stereotype editor.
            AddPropertyFactory(new MultiValuePropertyFactory("$property.object.stereotype", "@stereotype", "$editor.object.stereotype", "$property.category.general", "Property.Object.Stereotype.DisplayName", "Property.Object.Stereotype.Description", resProvider));
        }

        private void AddMessageLinkPropertiesFactories()
        {
            IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();
            // Plain text properties such as arguments, condition, execution time, iteration and
            // return use the overload without an editor id.
            AddPropertyFactory(new PropertyFactory("$property.messagelink.arguments", "@Arguments", "$property.category.general", "Property.MessageLink.Arguments.DisplayName", "Property.MessageLink.Arguments.Description", resProvider));
            AddPropertyFactory(new PropertyFactory("$property.messagelink.condition", "$condition", "$property.category.general", "Property.MessageLink.Condition.DisplayName", "Property.MessageLink.Condition.Description", resProvider));
            // Creation, destruction and operation are supplied by their own factory classes rather
            // than a plain PropertyFactory.
            AddPropertyFactory(new CreationPropertyFactory());
            AddPropertyFactory(new DestructionPropertyFactory());
            AddPropertyFactory(new PropertyFactory("$property.messagelink.execution_time", "@ExecutionTime", "$property.category.general", "Property.MessageLink.ExecutionTime.DisplayName", "Property.MessageLink.ExecutionTime.Description", resProvider));
            AddPropertyFactory(new PropertyFactory("$property.messagelink.iteration", "@Iteration", "$property.category.general", "Property.MessageLink.Iteration.DisplayName", "Property.MessageLink.Iteration.Description", resProvider));
            // Nonatomic delivery and the return arrow are boolean flags edited with
            // $editor.boolean.
            AddPropertyFactory(new PropertyFactory("$property.messagelink.nonatomic_delivery", "@NonatomicDelivery", "$editor.boolean", "$property.category.general", "Property.MessageLink.NonAtomicDelivery.DisplayName", "Property.MessageLink.NonAtomicDelivery.Description", resProvider));
            AddPropertyFactory(new PropertyFactory("$property.messagelink.return", "@Return", "$property.category.general", "Property.MessageLink.Return.DisplayName", "Property.MessageLink.Return.Description", resProvider));
            AddPropertyFactory(new PropertyFactory("$property.messagelink.return_arrow", "@ReturnArrow", "$editor.boolean", "$property.category.general", "Property.MessageLink.ReturnArrow.DisplayName", "Property.MessageLink.ReturnArrow.Description", resProvider));
            // The sequence number uses a DesignPropertyFactory with no editor id.
            AddPropertyFactory(new DesignPropertyFactory("$property.messagelink.sequence_number", "@SequenceNumber", null, "$property.category.general", "Property.MessageLink.SequenceNumber.DisplayName", "Property.MessageLink.SequenceNumber.Description", resProvider));
            // Synchronization is edited with the combo box registered under
            // $editor.messagelink.synchronization in AddEditors.
            AddPropertyFactory(new PropertyFactory("$property.messagelink.synchronization", "@Synchronization", "$editor.messagelink.synchronization", "$property.category.general", "Property.MessageLink.Synchronization.DisplayName", "Property.MessageLink.Synchronization.Description", resProvider));
            AddPropertyFactory(new OperationPropertyFactory());
            // The operation class property is marked PropertyAttributes.Private and has no editor,
            // yet its id is still listed for Message Link.
            AddPropertyFactory(new PropertyFactory("$property.messagelink.operation.in", "@OperationClass", null, PropertyAttributes.Private, "$property.category.general", "Property.MessageLink.Operation.In.DisplayName", "Property.MessageLink.Operation.In.Description", resProvider));
        }

        private void AddStatementPropertiesFactories()
        {
            IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();
            // Statement type is edited with the combo box id that StatementBlockTypeEditor
            // registers.
            AddPropertyFactory(new PropertyFactory("$property.statementblock.type", "@StatementType", "$editor.statementblock.type", "$property.category.general", "Property.Statement.Type.DisplayName", "Property.Statement.Type.Description", resProvider));
            AddPropertyFactory(new StatementPropertyFactory());
        }

        private void AddEditors()
        {
            // Each editor registers under the id it passes to its base constructor, and those ids
            // match the editor ids given to the factories above.
            AddPropertyEditor(new MessageLinkSynchronizationEditor());
            AddPropertyEditor(new StatementBlockTypeEditor());
        }

        private void AddObjectProperties()
        {
            // Object ids combine the object factories above with common ids for name, alias,
            // description, custom properties, gradients and colours.
            string[] properties = {
                                      "$property.object.active", 
                                      "$property.object.concurrent", 
                                      "$property.object.instantiates", 
                                      "$property.object.multiple_instance", 
                                      "$property.object.persistence", 
                                      "$property.object.state", 
                                      "$property.object.stereotype", 
                                      "$property.common.name", 
                                      "$property.common.alias", 
                                      "$property.common.custom_property", 
                                      "$property.common.description", 
                                      "$property.common.gradient_on", 
                                      "$property.common.gradient_colorone",
                                      "$property.common.gradient_colortwo",
                                      "$property.common.gradient_mode",
                                      "$property.common.gradient_area",
                                      "$property.common.backgroundcolor",
                                      "$property.common.foregroundcolor"
                                  };
            // The metaclass name "Object" is the same one the create performers compare against.
            AddPropertyInfo(properties, "Object");
        }

        private void AddActivationProperties()
        {
            // Activations expose only name, custom properties and colours.
            string[] properties = {
                                      "$property.common.name", 
                                      "$property.common.custom_property", 
                                      "$property.common.backgroundcolor", 
                                      "$property.common.foregroundcolor"
                                  };
            AddPropertyInfo(properties, "Activation");
        }

        private void AddStatementProperties()
        {
            // Conditional blocks add the statement type and condition to the common ids.
            string[] properties = {
                                      "$property.common.name", 
                                      "$property.common.backgroundcolor",
                                      "$property.common.foregroundcolor",
                                      "$property.common.custom_property",
                                      "$property.statementblock.type", 
                                      "$property.statementblock.condition"
                                  };
            // "Conditional Block" is also the metaclass StatementCreateMessagePerformer accepts as
            // a message target.
            AddPropertyInfo(properties, "Conditional Block");
        }

        private void AddMessageLinkProperties()
        {
            // Message links list every message link id, plus name, custom properties, send and
            // receive times, client, supplier, label and constraint.
            string[] properties = {
                                      "$property.messagelink.arguments", 
                                      "$property.messagelink.condition",
                                      "$property.messagelink.creation",
                                      "$property.messagelink.destruction",
                                      "$property.messagelink.execution_time",
                                      "$property.messagelink.iteration",
                                      "$property.messagelink.nonatomic_delivery",
                                      "$property.messagelink.return",
                                      "$property.messagelink.return_arrow",
                                      "$property.messagelink.sequence_number",
                                      "$property.messagelink.synchronization",                                      
                                      "$property.messagelink.operation",
                                      "$property.messagelink.operation.in",
                                      "$property.common.name", 
                                      "$property.common.custom_property", 
                                      "$property.common.send_time", 
                                      "$property.common.receive_time", 
                                      "$property.common.client", 
                                      "$property.common.supplier",
                                      "$property.common.label",
                                      "$property.common.constraint"
                                  };
            AddPropertyInfo(properties, "Message Link");
        }

        private void AddInteractionDiagramProperties()
        {
            // One list is shared by both diagram kinds.
            string[] properties = {
                                      "$property.common.alias",
                                      "$property.common.name", 
                                      "$property.common.custom_property", 
                                      "$property.common.diagram_stereotype",
                                      "$property.common.description"
                                  };
            // Diagram metaclasses carry an rc: prefix, unlike the element metaclasses above.
            AddPropertyInfo(properties, "rc:Sequence Diagram");
            AddPropertyInfo(properties, "rc:Collaboration Diagram");
        }

        private void AddReturnProperties()
        {
            // Return links show only name, client and supplier.
            string[] properties = {                                      
                                      "$property.common.name", 
                                      "$property.common.client", 
                                      "$property.common.supplier"
                                  };
            AddPropertyInfo(properties, "Return Link");
        }
    }
}
