/*
 * Models a UML action for XMI 1.1 exchange, both writing it out and filling it from imported
 * attributes. The constructors choose the element tag (UninterpretedAction, CallAction or Action)
 * and call init, which assigns the ID and creates the recurrence, target and script expressions.
 * writeXMI11Element writes the opening tag and its attributes, then calls writeXMI11Content for
 * the three expressions and an optional operation reference. On import, setProperties,
 * setReference and allowReference decide the operation ID, and getOperation resolves that ID to an
 * element.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIAction : XMIElementImpl
	{
		public const string ACTION = "Action";
		public const string UNINTERPRETEDACTION = "UninterpretedAction";
		public const string CALLACTION = "CallAction";

		public const string ACTION_RECURRENCE = "Action.recurrence";
		public const string ACTION_TARGET = "Action.target";
		public const string ACTION_SCRIPT = "Action.script";
		public const string IS_ASYNCHRONOUS = "isAsynchronous";
		public const string OPERATION = "operation";

		public const char NAME_SIGNATURE_DELIMITER = '#';


		protected internal XMIExpression myRecurrenceExpression;
		protected internal XMIExpression myTargetExpression;
		protected internal XMIExpression myScriptExpression;

		private bool myAsynchronous;

		private string myActionName;

		private string myOperationID;
  
  
		public override string getRegClass()
		{
			return "xmi:action";
		}

		private bool myReferenceAllowed = true;

		/// <summary>
		/// Does not call init, so no ID and no expressions are set here; setTarget does nothing
		/// until a target expression is supplied.
		/// </summary>
		public XMIAction()
		{
			myName = ACTION;
			myActionName = "";
			myReferenceAllowed = true;
			myAsynchronous = false;
		}
		
		public XMIAction(XMLWriter writer, string name) : base(writer, null)
		{
			myName = name;
			init();
		}
		
		public XMIAction(XMLWriter writer, Entity element) : base(writer, element)
		{
			// With no element the action is uninterpreted; an element whose metaclass is
			// "Operation" becomes a CallAction and keeps that operation's ID for the reference
			// written later.
			if (myElement == null)
			{
				myName = UNINTERPRETEDACTION;
			}
			else if ("Operation".Equals(myElement.getUniqueName().getMetaclass()))
			{
				myName = CALLACTION;
				myOperationID = XMI11Export.getElementID(myElement);
			}
			else
			{
				myName = ACTION;
			}
			init();
		}
		
		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			
			string name;
			if (myElement != null)
			{
				// Elements inside the project use their plain name; other elements get full name,
				// '#', then member signature, so a full name "P.C" with signature "m()" gives
				// "P.C#m()".
				if (InterchangeUtils.isInProject(myElement))
				{
					name = myElement.getPropertyValue(XMIPropertySet.NAME);
				}
				else
				{
					name = myElement.getPropertyValue(XMIPropertySet.FULL_NAME) + NAME_SIGNATURE_DELIMITER + myElement.getPropertyValue("$memberSignature");
				}
			}
			else
			{
				name = myActionName;
			}
			Diagnostic.print("Writing out " + myName + ", name = " + name + ", id = " + myID);
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", name, true);			
			myWriter.writeAttribute("visibility", "public");
			myWriter.writeAttribute("isSpecification", "false");
			myWriter.writeAttribute(IS_ASYNCHRONOUS, "false", true);
			writeStereotype();
			myWriter.writeCloseBrasket();
			writeXMI11Content();
			myWriter.writeEndTag("UML", myName);
		}

		public virtual void setName(string name)
		{
			myActionName = name;
		}
		
		protected internal virtual void writeXMI11Content()
		{
			myWriter.writeStartTag("UML", ACTION_RECURRENCE, true);
			myRecurrenceExpression.writeXMI11Element();
			myWriter.writeEndTag("UML", ACTION_RECURRENCE);

			myWriter.writeStartTag("UML", ACTION_TARGET, true);
			myTargetExpression.writeXMI11Element();
			myWriter.writeEndTag("UML", ACTION_TARGET);

			myWriter.writeStartTag("UML", ACTION_SCRIPT, true);
			myScriptExpression.writeXMI11Element();
			myWriter.writeEndTag("UML", ACTION_SCRIPT);

			// The operation reference is written only for a non-empty ID. Unisys export uses the
			// Foundation.Core.Operation tag.
			if (null != myOperationID && 0 != myOperationID.Length)
			{
				myWriter.writeStartTag("UML", myName + "." + OPERATION, true);
				if (XMI11Export.isUnisysExport())
				{
					myWriter.writeStartTag("Foundation.Core.Operation");
				}
				else
				{
					myWriter.writeStartTag("UML", "Operation");
				}

				// The xmi.idref attribute is added only for operations in the project; otherwise
				// the Operation element is written with no reference.
				if (InterchangeUtils.isInProject(myElement))
				{
					myWriter.writeAttribute("xmi.idref", myOperationID);
				}
				myWriter.writeCloseBrasket(true);
				myWriter.writeEndTag("UML", myName + "." + OPERATION);
			}
		}

		public override void setProperties(Hashtable attributes)
		{
			base.setProperties(attributes);

			//doesn't have an operation id, so set it to it's own id
			if (myOperationID == null)
			{
				myOperationID = myID;
			}

			// A missing "name" attribute leaves the current action name unchanged.
			string name = (string) attributes["name"];
			if (name != null)
			{
				myActionName = name;
			}
			// "true" and "false" set the flag. Any other value that is present reports an error
			// and leaves the flag as it was, and a missing attribute changes nothing.
			name = (string) attributes[IS_ASYNCHRONOUS];
			if ("true".Equals(name))
			{
				myAsynchronous = true;
			}
			else if ("false".Equals(name))
			{
				myAsynchronous = false;
			}
			else if (attributes.ContainsKey(IS_ASYNCHRONOUS))
			{
				Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value.in", IS_ASYNCHRONOUS, name, myName));
			}
			// The "body" attribute goes to the target expression's body, not to the action itself.
			name = (string) attributes["body"];
			if (name != null)
			{
				setTarget(name);
			}
			// xmi.idref is used only while allowReference has left references enabled. The
			// "operation" attribute is read last, so it overrides both idref and the fallback to
			// the action's own ID.
			name = (string) attributes["xmi.idref"];
			if (name != null)
			{
				if (myReferenceAllowed)
				{
					myOperationID = name;
				}
			}
			name = (string) attributes[OPERATION];
			if (name != null)
			{
				myOperationID = name;
			}
		}
		
		public virtual void allowReference(bool allow)
		{
			myReferenceAllowed = allow;
		}
		
		public override void setReference(string idref)
		{
			myOperationID = idref;
		}
		
		public override string getName()
		{
			return myActionName;
		}
		
		
		public virtual Entity getOperation()
		{
			// A null or empty ID returns null without a lookup.
			if (myOperationID == null || myOperationID.Length == 0)
			{
				return null;
			}
			
			Diagnostic.print("getOperation(): " + myOperationID);
			return XMIImportUtils.getRwiElement(myOperationID);
		}

		public virtual void setTargetExpression(XMIExpression xmiExpression)
		{
			// Only an ObjectSetExpression is accepted as the target; null or any other type throws
			// an XMIException naming this element and its ID.
			if (xmiExpression == null)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:" + myName, myID);
			}
			else if ("ObjectSetExpression".Equals(xmiExpression.getType()))
			{
				myTargetExpression = xmiExpression;
			}
			else
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:" + myName, myID);
			}
		}

		public virtual string getTarget()
		{
			return (myTargetExpression != null)?myTargetExpression.getBody():null;
		}
		public virtual void setTarget(string target)
		{
			if (myTargetExpression != null)
			{
				myTargetExpression.setBody(target);
			}
		}


		/// <summary>
		/// Callers must set myWriter before this runs, because each expression is built with it.
		/// The ID is assigned first, and tagged values are written last.
		/// </summary>
		protected internal virtual void init()
		{
			myID = XMI11Export.getDiagramElementID(this);
			myRecurrenceExpression = new XMIExpression(myWriter, "IterationExpression", null, null);
			myTargetExpression = new XMIExpression(myWriter, "ObjectSetExpression", null, null);
			myScriptExpression = new XMIExpression(myWriter, "ActionExpression", null, null);
			writeTaggedValues();
		}
	}
}
