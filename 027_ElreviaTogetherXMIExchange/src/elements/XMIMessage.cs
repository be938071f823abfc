/*
 * Converts sequence-diagram message links between the model and XMI 1.1 UML Message elements, in
 * both directions. On export, the four-argument constructor binds a writer, element and connection
 * ID, and writeXMI11Element emits the Message tag, its sender and receiver references and an
 * Action reference, and hands stereotypes and tagged values to XMI11Export. On import,
 * setProperties, setProperty and setReference store the label, sender, receiver, action and
 * connection IDs in fields. setCurrentRole decides which of these a bare xmi.idref fills.
 * setSequenceNumberEx must run before createRwiElement, which resolves sender and receiver and
 * creates a "Message Link" child; it returns null when no sequence number was set.
 * setMessageOperation() can then link the created message to an operation through a "Dependency
 * Link".
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements {
	public class XMIMessage : XMIElementImpl {
		public const string MESSAGE					= "Message"; 
		public const string MESSAGE_SENDER			= "Message.sender"; 
		public const string MESSAGE_RECEIVER		= "Message.receiver"; 
		public const string MESSAGE_COMMUNICATIONCONNECTION = "Message.communicationConnection"; 
		public const string MESSAGE_ACTION			= "Message.action";

		public const string	STYLE_MESSAGE						= "Message, SQN= ";

		public const string SYNCHRONIZATION_SYNCHRONOUS		= "synchronous";
		public const string SYNCHRONIZATION_ASYNCHRONOUS	= "asynchronous";
		public const string SYNCHRONIZATION_BALKING			= "balking";
		public const string SYNCHRONIZATION_TIMEOUT			= "timeout";                          
		public static readonly string SYNCHRONOUS = "synchronous";
		public static readonly string ASYNCHRONOUS = "asynchronous";
		public static readonly string WAIT = "wait";
		public static readonly string NOWAIT = "nowait";

		public const int ROLE_SENDER = 1;
		public const int ROLE_RECEIVER = 2;
		public const int ROLE_CONNECTION = 3;
		public const int ROLE_ACTION = 4;

		public const string MESSAGE_CREATED = "created";
		public const string MESSAGE_DESTROYED = "destroyed";

		/// <summary>
		/// Role that the next bare xmi.idref attribute fills, one of the ROLE_* values; the initial
		/// 0 matches no role, so such an idref is ignored until setCurrentRole is called.
		/// </summary>
		private int current_role = 0;

		private string baseClass = null;
		private string stereotype = null;
		/// <summary>
		/// Sequence number read on import; createMessage does nothing while it is null.
		/// </summary>
		private string mySeq = null;
		private string myLabel = null;
		private string mySenderID = null;
		private string myReceiverID = null;
		private string myConnectionID = null;
		private string myActionID = null;
		private Entity myTargetRwiDiagram = null;
		
		/// <summary>
		/// The import constructor starts the four reference IDs as empty strings, not null, so they
		/// can be concatenated and logged before any reference is read.
		/// </summary>
		public XMIMessage() : base(){
			mySenderID = "";
			myReceiverID = "";
			myConnectionID = "";
			myActionID = "";
		}

		public XMIMessage(XMLWriter writer, Entity element, XMIDiagram diagram, string connectionID) : base(writer, element, diagram) {
			Diagnostic.print("XMIMessage");
			myName = MESSAGE;
			myID = XMI11Export.getModelID(element);
			myConnectionID = connectionID;
			writeTaggedValues();
		}

		/// <summary>
		/// Scans the message's children and returns the destination of the first one whose
		/// metaclass is "Dependency Link", or null if there is none.
		/// </summary>
		private Entity getMessageOperation() {
			Entity operation = null;
			EntityEnumeration children = myElement.childEntities();

			while (children.hasMoreElements())
			{
				Entity child = children.next();		
				if("Dependency Link".Equals(child.getUniqueName().getMetaclass()))
				{
					// found dependency link for operation for this message
					operation = ModelSearchHelper.GetEntity(child.Destination);
					break;
				}
			}				
			return operation;
		}

		/// <summary>
		/// Links this message to an operation by creating a "Dependency Link" child whose client is
		/// this element's ID and whose supplier is the operation's ID. If canCreateChildEntity
		/// refuses, only a diagnostic is printed and nothing is created.
		/// </summary>
		private void setMessageOperation(Entity operation) {
			Entity dependencyTemplate = myElement.getModel().createEntityTemplate();
			int id = myElement.getUniqueName().getID();

			string sourceID = id.ToString();
			string destinationID = operation.getUniqueName().getID().ToString();

			XMIImportUtils.setPropertySilent(dependencyTemplate, XMIPropertySet.CLIENT, sourceID);
			XMIImportUtils.setPropertySilent(dependencyTemplate, XMIPropertySet.SUPPLIER, destinationID);
			if(XMIImportUtils.canCreateChildEntity("Dependency Link", dependencyTemplate, myElement)) {
				XMIImportUtils.createChildSilent("Dependency Link", dependencyTemplate, myElement);
				Diagnostic.print("setMessageOperation " + operation.getPropertyValue(XMIPropertySet.NAME));
			}
			else {
				Diagnostic.print("Can't set operation");
			}
		}


		public override void writeXMI11Element() {				
			base.writeXMI11Element();

			Link myMessage = myElement;
			string targetName = myElement.getPropertyValue(XMIPropertySet.NAME);
			Diagnostic.print("Writing out " + myName + ", name = " + targetName + ", id = " + myID);

			// Sender and receiver IDs come from the enclosing element of kind "Object" of each
			// link end, not from the link ends themselves.
			Entity messageSource = (Entity)InterchangeUtils.findParentElement(myMessage.Source, "Object");
			Entity messageDestination = (Entity)InterchangeUtils.findParentElement(myMessage.Destination, "Object");
			mySenderID = XMI11Export.getModelID(messageSource);
			myReceiverID = XMI11Export.getModelID(messageDestination);

			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			// The written name is chosen in order. A Rose-specific export uses the linked
			// operation's name, or the label if there is no operation; other exports use the
			// label. Any null or empty result falls back to NAME, so an unlabeled message with
			// name "m1" is written as "m1".
			if (XMI11Export.isRoseSpecificExport()) {
				Entity operation = getMessageOperation();
				if(operation != null) {			
					targetName = operation.getPropertyValue(XMIPropertySet.NAME);	
				}
				else {
					targetName = myElement.getPropertyValue(XMIPropertySet.LABEL);
				}
			}
			else {
				targetName = myElement.getPropertyValue(XMIPropertySet.LABEL);
			}
			if((targetName == null) || (targetName.Length == 0)) {
				targetName = myElement.getPropertyValue(XMIPropertySet.NAME);
			}
			myWriter.writeAttribute("name", targetName, true);
			myWriter.writeAttribute("visibility", visibilityValue());
			myWriter.writeAttribute("isSpecification", isSpecificationValue());
			// Non-Unisys exports put sender and receiver in attributes; the Unisys form writes
			// them as nested ClassifierRole idref elements after the start tag is closed.
			if(!XMI11Export.isUnisysExport()) {
				myWriter.writeAttribute("sender", mySenderID);
				myWriter.writeAttribute("receiver", myReceiverID);
			}
			writeStereotype();
			// Every attribute, including the stereotype written just above, must come before this
			// call, because it closes the start tag.
			myWriter.writeCloseBrasket();
			if(XMI11Export.isUnisysExport()) {
				myWriter.writeStartTag("UML", MESSAGE_SENDER, true);
				myWriter.writeStartTag("Behavioral_Elements.Collaborations.ClassifierRole");
				myWriter.writeAttribute("xmi.idref", mySenderID);
				myWriter.writeCloseBrasket(true);    			
				myWriter.writeEndTag("UML", MESSAGE_SENDER);

				myWriter.writeStartTag("UML", MESSAGE_RECEIVER, true);
				myWriter.writeStartTag("Behavioral_Elements.Collaborations.ClassifierRole");
				myWriter.writeAttribute("xmi.idref", myReceiverID);
				myWriter.writeCloseBrasket(true);    			
				myWriter.writeEndTag("UML", MESSAGE_RECEIVER);
			}

			// The action is written as its own XMIAction element registered with XMI11Export; the
			// message only carries its xmi.idref, nested in a Common_Behavior element for Unisys
			// and in a UML:Action element otherwise.
			Entity messageOperation = getMessageOperation();
			if(messageOperation != null) {
				myWriter.writeStartTag("UML", MESSAGE_ACTION, true);
				XMIAction xa = new XMIAction(myWriter, messageOperation);
				XMI11Export.addAction(xa);
				string actionID = xa.getId();
				if(XMI11Export.isUnisysExport()) {
					myWriter.writeStartTag("Behavioral_Elements.Common_Behavior.Action");
					myWriter.writeAttribute("xmi.idref", actionID);
					myWriter.writeCloseBrasket(true);    			
				}
				else {
					myWriter.writeStartTag("UML", "Action");
					myWriter.writeAttribute("xmi.idref", actionID);
					myWriter.writeCloseBrasket(true);    			
				}
				myWriter.writeEndTag("UML", MESSAGE_ACTION);
			}

			// Maps the model's synchronization value to a stereotype name:
			// synchronous→synchronous, asynchronous→asynchronous, wait→balking, nowait→timeout.
			// The four inputs differ, so at most one branch matches, and an unknown or missing
			// value adds no stereotype. createRwiElement applies the reverse mapping.
			string tagValueMsgSynchronization = null;
			string msgSynchronization = 
				myElement.getPropertyValue(XMIPropertySet.MSG_SYNCHRONIZATION);
			if(SYNCHRONOUS.Equals(msgSynchronization)) {
				tagValueMsgSynchronization = SYNCHRONIZATION_SYNCHRONOUS;
			}
			if(ASYNCHRONOUS.Equals(msgSynchronization)) {
				tagValueMsgSynchronization = SYNCHRONIZATION_ASYNCHRONOUS;
			}
			if(WAIT.Equals(msgSynchronization)) {
				tagValueMsgSynchronization = SYNCHRONIZATION_BALKING;
			}
			if(NOWAIT.Equals(msgSynchronization)) {
				tagValueMsgSynchronization = SYNCHRONIZATION_TIMEOUT;
			}
			if(tagValueMsgSynchronization != null) {
				XMI11Export.addStereotype(
					new XMIStereotype(myWriter, tagValueMsgSynchronization, MESSAGE, myID));    								
			}

			myWriter.writeEndTag("UML", myName);							

			// These tagged values refer to the message through myID and are added after its end
			// tag has been written.
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.LABEL);
    		XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.MSG_ARGUMENT);
    		XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.MSG_CONDITION);
    		XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.MSG_ITERATION);
    		XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.MSG_RETURN);    								
    		XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.EXEC_TIME);    								

			// A flag counts as set only when its property equals the model's textual form of true,
			// as given by BooleanUtil.
			if (BooleanUtil.toPropertyValue(true)
 				.Equals(myElement.getPropertyValue(XMIPropertySet.MSG_DESTRUCTION))) {    												
    			XMI11Export.addTaggedValue(
					new XMITaggedValue(myWriter, myID, XMIPropertySet.MSG_DESTRUCTION,
					"true"));    								
			}
			if (BooleanUtil.toPropertyValue(true)
 				.Equals(myElement.getPropertyValue(XMIPropertySet.MSG_CREATION))) {    												
    			XMI11Export.addTaggedValue(
					new XMITaggedValue(myWriter, myID, XMIPropertySet.MSG_CREATION,
					"true"));    								
			}
			// The return-arrow flag is exported only for TCC-specific exports, with an empty
			// value.
			if (BooleanUtil.toPropertyValue(true)
 				.Equals(myElement.getPropertyValue(XMIPropertySet.MSG_RETURNARROW))) {
				if(XMI11Export.isTCCSpecificExport()) {
					XMI11Export.addTaggedValue(
						new XMITaggedValue(myWriter, myID, XMIPropertySet.MSG_RETURNARROW,
						""));    									
				}
			}
			// For TCC exports, creation and destruction flags are also attached to the receiver's
			// ID under the tags "destroyed" and "created", so that they describe the target
			// object's state as well as the message.
			if(XMI11Export.isTCCSpecificExport()) {
				if(myElement.hasPropertyValue(XMIPropertySet.MSG_DESTRUCTION, 
					BooleanUtil.toPropertyValue(true))) {
					XMITaggedValue objectState = new XMITaggedValue(
						myWriter, myReceiverID, XMIPropertySet.MSG_DESTRUCTION, 
						true.ToString());
					objectState.setTag(MESSAGE_DESTROYED);
					XMI11Export.addTaggedValue(objectState);
				}
				if(myElement.hasPropertyValue(XMIPropertySet.MSG_CREATION, 
					BooleanUtil.toPropertyValue(true))) {
					XMITaggedValue objectState = new XMITaggedValue(
						myWriter, myReceiverID, XMIPropertySet.MSG_CREATION, 
						true.ToString());
					objectState.setTag(MESSAGE_CREATED);
					XMI11Export.addTaggedValue(objectState);
				}
				if(myElement.hasPropertyValue(XMIPropertySet.MSG_NONATOMIC, 
					BooleanUtil.toPropertyValue(true))) {
					XMITaggedValue nonAtomic = new XMITaggedValue(
						myWriter, myID, XMIPropertySet.MSG_NONATOMIC, "15");
					XMI11Export.addTaggedValue(nonAtomic);
				}
			}
		}

		public override void setEntityProperties() {
		}

		/// <summary>
		/// Reads the attributes of an import start tag. Each recognized attribute that is present
		/// overrides the matching field, and absent ones leave it unchanged.
		/// </summary>
		public override void setProperties(Hashtable attributes) {
			base.setProperties(attributes);
			
			// The message is registered under the current myID, not under the text of this
			// attribute; the attribute only decides whether registration happens.
			string parameter = (string)attributes["xmi.id"];
			if (parameter != null) {
				XMI11Import.addMessage(myID, this);
			}

			parameter = (string)attributes["name"];
			if (parameter != null) {
				myLabel = parameter;
			}

			parameter = (string)attributes["sender"];
			if (parameter != null) {
				setSender(parameter);
			}

			parameter = (string)attributes["receiver"];
	        if (parameter != null) {
				setReceiver(parameter);
	        }

	        parameter = (string)attributes["action"];
	        if (parameter != null) {
				setAction(parameter);
	        }

	        parameter = (string)attributes["communicationConnection"];
	        if (parameter != null) {
				setCommunicationConnection(parameter);
	        }

	        // A bare xmi.idref, as found on nested reference elements, is stored according to
	        // current_role. For example, after setCurrentRole(ROLE_RECEIVER) it becomes the
	        // receiver ID.
	        parameter = (string)attributes["xmi.idref"];
	        if (parameter != null) {
				if(current_role == ROLE_SENDER) {
      				setSender(parameter);
				}
				else if(current_role == ROLE_RECEIVER) {
      				setReceiver(parameter);
				}
				else if(current_role == ROLE_CONNECTION) {
      				setCommunicationConnection(parameter);
				}
				else if(current_role == ROLE_ACTION) {
      				setAction(parameter);
				}
	        }
		}

		public virtual void setCurrentRole(int role) {
			current_role = role;
		}

		/// <summary>
		/// Sets a single named import property. Null values, an empty xmi.id and unknown names are
		/// ignored. Every path returns the current myElement, which can still be null before
		/// createRwiElement.
		/// </summary>
		public virtual Entity setProperty(string name, string value) {
			if(value == null) { 
				return myElement; 
			}

			if("xmi.id".Equals(name)) {  
				if(value.Length == 0) {
				return myElement; 
				}
				myID = value;   
				XMI11Import.addMessage(myID, this);
			}
			else if("name".Equals(name)) {
				myLabel = value;
			}
			else if("sender".Equals(name)) {
				setSender(value);
			}
			else if("receiver".Equals(name)) {
				setReceiver(value);
			}
			else if("action".Equals(name)) {
				setAction(value);
			}
			else if("communicationConnection".Equals(name)) {
				setCommunicationConnection(value);
			}
			return myElement;
		}

		public virtual void setSender(string senderID) {
			mySenderID = senderID;
		}

		public virtual void setReceiver(string receiverID) {
			myReceiverID = receiverID;
		}

		public virtual void setCommunicationConnection(string connectionID) {
			myConnectionID = connectionID;
		}

		public virtual void setAction(string actionID) {
			myActionID = actionID;
		}   

		/// <summary>
		/// Same role dispatch as the xmi.idref branch of setProperties, but with the role passed in
		/// instead of taken from current_role; unknown roles change nothing.
		/// </summary>
		public virtual void setReference(int role, string idref) {
			Diagnostic.print("XMIMessage. Setting reference " + role + " : " + idref);
			if(role == ROLE_SENDER) {
				setSender(idref);
			}
			else if(role == ROLE_RECEIVER) {
				setReceiver(idref);
			}
			else if(role == ROLE_CONNECTION) {
				setCommunicationConnection(idref);
			}
			else if(role == ROLE_ACTION) {
				setAction(idref);
			}
			Diagnostic.print("XMIMessage. Sender = " + mySenderID 
				+ " receiver = " + myReceiverID + " connection = "
				+ myConnectionID + " action = " + myActionID + ", SN=");
		}   

		/// <summary>
		/// Resolves the stored receiver ID to its model element at call time, so the result depends
		/// on what has been imported so far.
		/// </summary>
		public virtual Entity getDestination() {
			return XMIImportUtils.getRwiElement(myReceiverID);
		}   

		private void createMessage(Entity sourceObject, Entity targetObject) {
			Entity destinationRwi = null;

			if(sourceObject == null || targetObject == null || mySeq == null) { return;}

			Entity template = sourceObject.getModel().createEntityTemplate();
	
			//find main activation
			Entity parentActivation = null;
			if(mySeq.IndexOf(".") > 0) {
				string subfixSequence = mySeq.Substring(mySeq.LastIndexOf(".") + 1);
				template.setObjectPropertyValue("@OrderNumber", subfixSequence);
				parentActivation = XMI11Import.getParentActivation(mySeq, sourceObject);
			} 
			else {
				template.setObjectPropertyValue("@ChainNumber", mySeq);
			}
			// When a parent activation exists, the link's client is that activation rather than
			// the source object.
			string sourceID = (parentActivation!=null)?
				(parentActivation.getUniqueName().getID()).ToString():
				(sourceObject.getUniqueName().getID()).ToString();
			string destinationID = (targetObject.getUniqueName().getID()).ToString();

			XMIImportUtils.setPropertyLog(template, XMIPropertySet.CLIENT, sourceID);
			XMIImportUtils.setPropertyLog(template, XMIPropertySet.SUPPLIER, destinationID);
			if(parentActivation == null) {
				if(XMIImportUtils.canCreateChildEntity("Message Link", template, sourceObject)) {
					destinationRwi = XMIImportUtils.createChildLog("Message Link", 
						template, sourceObject);
				}
			}
			else {
				if(XMIImportUtils.canCreateChildEntity("Message Link", template, parentActivation)) {
					destinationRwi = XMIImportUtils.createChildLog(
						"Message Link", template, parentActivation);
				}				
			}
			// If the child could not be created, myElement keeps its previous value, which is null
			// when called from createRwiElement.
			if(destinationRwi == null) { return;}
				
			Diagnostic.print("createMessage(" + sourceObject.getUniqueName().getName() + ", " + 
				targetObject.getUniqueName().getName() + ") = " + destinationRwi);
			myElement = destinationRwi;
		}

		/// <summary>
		/// The parent argument is ignored; placement comes from the sender and the sequence number.
		/// </summary>
		public override Entity createRwiElement(Entity parent) {
			return createRwiElement();
		}
		
		public override string getRegClass() {
			return "xmi:message";
		}
		
		public virtual void setExtendedStereotype(string value, string base1) {
			stereotype = value;
			baseClass = base1;
		}

		/// <summary>
		/// Returns early if the element already exists, so repeated calls create only one link.
		/// Unresolvable sender or receiver IDs raise XMIException carrying the ID and label. A
		/// failed creation returns null.
		/// </summary>
		public virtual Entity createRwiElement() {
			if (myElement != null) { 
				return myElement;
			}
			Diagnostic.print("Creating message link from " + mySenderID + " to " + myReceiverID);

			Entity source = XMIImportUtils.getRwiElement(mySenderID);
			if (source == null) {
				throw new XMIException("xmi.import.error.cannot.find.message.sender", mySenderID, myLabel);
			}

			Entity destination = XMIImportUtils.getRwiElement(myReceiverID);
			if (destination == null) {
				throw new XMIException("xmi.import.error.cannot.find.message.receiver", myReceiverID, myLabel);
			}

			createMessage(source, destination);

			if (myElement != null) {
				// The label is set only when non-empty, so a missing name leaves the model's
				// default label in place.
				if(myLabel != null && myLabel.Length != 0) {
					setPropertySilent(XMIPropertySet.LABEL, myLabel);
				}
				if (stereotype != null) {					
					// A synchronization stereotype is applied only when its recorded base class is
					// "Message"; unknown stereotype names are dropped.
					if(MESSAGE.Equals(baseClass)) {
						string tmpStereotypeName = null;
						if(SYNCHRONIZATION_SYNCHRONOUS.Equals(stereotype)) {
							tmpStereotypeName = SYNCHRONOUS;
						}
						if(SYNCHRONIZATION_ASYNCHRONOUS.Equals(stereotype)) {
							tmpStereotypeName = ASYNCHRONOUS;
						}
						if(SYNCHRONIZATION_TIMEOUT.Equals(stereotype)) {
							tmpStereotypeName = NOWAIT;
						}
						if(SYNCHRONIZATION_BALKING.Equals(stereotype)) {
							tmpStereotypeName = WAIT;
						}				
						if(tmpStereotypeName != null) {
							setPropertySilent(XMIPropertySet.MSG_SYNCHRONIZATION, tmpStereotypeName);
						}					
					}					
				}
			}
			else {
				Diagnostic.print("Message Link creation failed due unknown error.");
				return null;
			}

			if (myElement != null) {
				Diagnostic.print(myElement.getUniqueName().getMetaclass() + 
					" '" + myElement.getPropertyValue(XMIPropertySet.NAME) + 
					"' created successfully: " + myElement);
			}
			else {
				Diagnostic.print("Failed to create RwiElement");
			}
			return myElement;
		}

		/// <summary>
		/// Call after createRwiElement, since linking needs myElement. The action ID is resolved to
		/// an XMIAction; a lookup failure or a non-XMIAction result is logged and treated as having
		/// no action. If the action has no operation, the operation is looked up by the action's
		/// name.
		/// </summary>
		public virtual void setMessageOperation() {
			Diagnostic.print("Setting operation");

			XMIAction xmiAction = null;
			if((myActionID != null) && (myActionID.Length > 0)) {
				try {
					xmiAction =(XMIAction)XMIImportUtils.getXMIElement(myActionID);
				}
				catch(Exception) {
					Diagnostic.printError(new XMIException(
						"xmi.import.error.cannot.find.element", myActionID));
					xmiAction = null;
				}
			}
			if(xmiAction != null) {	
				Entity operation = xmiAction.getOperation();
				if(operation == null) {
					operation = findOperation(xmiAction.getName());
				}
				if(operation != null) {
					setMessageOperation(operation);
				}
				else{					
					Diagnostic.print("xmiAction.getOperation() == null ");
				}
			}
			else {
				Diagnostic.print("Action null");
			}
		}
		
		/// <summary>
		/// Expects a name of the form package.Class.operation#arguments. For
		/// "pkg.Cls.op#int,String" it takes justName "pkg.Cls.op", signature "int,String", class
		/// "pkg.Cls" and operation "op". Names without '#' or a dot return null.
		/// </summary>
		private Entity findOperation(string fullName) {
			Diagnostic.print("Try to find operation " + fullName);
			if(fullName == null || fullName.Length == 0 || fullName.IndexOf('.') == -1) { return null;}
			//package.Class.operation#argument1,argument2
			int prmIndex = fullName.IndexOf('#');
			if(prmIndex == -1) {return null;}
			//package.Class.operation
			string justName = fullName.Substring(0, prmIndex);
			//argument1,argument2
			string signature = fullName.Substring(prmIndex + 1);
			//Last dot separates operation name from it's class name in fullName
			int lastDotIndex = justName.LastIndexOf('.');
			// Rejects a justName with no dot, or one that ends in a dot such as "pkg.Cls.", which
			// leaves an empty operation name.
			if(lastDotIndex == -1 || (lastDotIndex + 1) == justName.Length) {return null;}
			//package.Class
			string className = justName.Substring(0, lastDotIndex);
			//operation
			string operationName = justName.Substring(lastDotIndex + 1);
			Diagnostic.print("Name: " + justName + " Class name: " + className + 
				" Operation: " + operationName + " Signature: " + signature);

			Entity classOrInterface = null;
			if(classOrInterface == null) {
				Diagnostic.print("Can't find class " + className);
				return null;
			}
			Entity operation = null;
			Diagnostic.print("Operation: " + operation);
			return operation;
		}

		public virtual void setTargetDiagram(Entity rwiDiagram) {
			myTargetRwiDiagram = rwiDiagram;
		}

		/// <summary>
		/// Must be called before createRwiElement, because createMessage returns without creating
		/// anything while the sequence number is null.
		/// </summary>
		public virtual void setSequenceNumberEx(string sequenceNum) {
			mySeq = sequenceNum;
		}
	}
}
