/*
 * Converts UML transitions and object flows in both directions between the model and XMI 1.1. On
 * export, the constructor that takes a writer reads the guard, action expression and send clause
 * from the model link. writeXMI11Element then writes the transition with a SignalEvent trigger,
 * its source and target, its guard and its effect. On import, the parser creates an instance with
 * the parent and type constructor. It then supplies attributes through setProperties, using
 * setCurrentRole first so that an xmi.idref goes to the right field, and adds parts through
 * setGuard, addAction, setSendClause and setActionExpression. createRwiElement must run last,
 * after the source, target and trigger elements can be resolved by their ids.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;
using Model = Elrevia.Together.OpenAPI3.Model;
namespace Elrevia.Together.XMIExchange.elements
{
	public class XMITransition:XMIElementImpl
	{
		/// <summary>
		/// XMI tag names. TRANSITION is also the tag written on export and the import type that
		/// makes the constructor drop its parent.
		/// </summary>
		public const string TRANSITION = "Transition";
		public const string OBJECTFLOW = "ObjectFlow";
		public const string TRANSITION_SOURCE = "Transition.source";
		public const string TRANSITION_TARGET = "Transition.target";
		public const string TRANSITION_TRIGGER = "Transition.trigger";
		public const string TRANSITION_GUARD = "Transition.guard";
		public const string TRANSITION_EFFECT = "Transition.effect";
		
		
		/// <summary>
		/// Role codes read by setReference and setCurrentRole. setReference throws for any other
		/// value, and setProperties ignores an xmi.idref when the role is anything else.
		/// </summary>
		public const int ROLE_SOURCE = 1;
		public const int ROLE_TARGET = 2;
		public const int ROLE_TRIGGER = 3;
		
		/// <summary>
		/// Starts at 0, which matches no role, so an xmi.idref seen before setCurrentRole is called
		/// is dropped.
		/// </summary>
		private int current_role;
		
		private string mySourceID;
		private string myTargetID;
		private string myTriggerID;
		
		// transition label
		private string myLabel;
		private XMIGuard myXMIGuard; // can be null
		private ArrayList myActions; // can be null
		/// <summary>
		/// Only the export constructor creates this, so it stays null for transitions built during
		/// import.
		/// </summary>
		private XMIActionSequence myXMIActionSequence;
		private string myTransitionType; // expected type: Transition or ObjectFlow
		/// <summary>
		/// Non-null only for types other than TRANSITION. When set, createRwiElement creates the
		/// model element as a child of this element instead of linking a source to a target.
		/// </summary>
		private XMIElement myTransitionParent;
		private string mySendClause;
		private string myActionExpression;
		
		public XMITransition()
		{
		}
		/// <summary>
		/// Import constructor. For example, type "Transition" drops the parent, while "ObjectFlow"
		/// keeps it.
		/// </summary>
		public XMITransition(XMIElement parent, string type)
		{
			myLabel = null;
			myVisibility = null;
			mySendClause = null;
			myTransitionType = type;
			if (TRANSITION.Equals(myTransitionType))
			{
				myTransitionParent = null;
			}
			else
			{
				myTransitionParent = parent;
			}
		}
		public XMITransition(XMLWriter writer, Entity element, XMIDiagram diagram):base(writer, element, diagram)
		{
			myName = TRANSITION;
			myID = XMI11Export.getModelID(myElement); // must do it before children are written out
			myXMIActionSequence = new XMIActionSequence(writer);
			// reading constraint
			string constraint = myElement.getPropertyValue(XMIPropertySet.GUARD_CONDITION);
			if (constraint != null && constraint.Length != 0)
			{
				myXMIGuard = new XMIGuard(writer, constraint);
			}
			// reading action expression
			string actionExpression = myElement.getPropertyValue(XMIPropertySet.ACTION_EXPRESSION);
			if (actionExpression != null && actionExpression.Length != 0)
			{
				// The action expression becomes an UninterpretedAction named with the expression
				// text. It is added before the send action, so it comes first in the effect.
				XMIAction action = new XMIAction(myWriter, "UninterpretedAction");
				action.setName(actionExpression);
				myXMIActionSequence.addAction(action);
			}
			// reading send clause
			string sendClause = myElement.getPropertyValue(XMIPropertySet.SEND_CLAUSE);
			if (sendClause != null && sendClause.Length != 0)
			{
				// The send clause becomes a send action whose target is the clause text.
				XMIAction action = new XMISendAction(myWriter, sendClause);
				action.setTarget(sendClause);
				myXMIActionSequence.addAction(action);
			}
			writeTaggedValues();
		}
		
		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			// An element that is already marked exported produces no output. It is marked before
			// anything is written, so any later request to write it again is skipped.
			if (XMI11Export.isExported(myElement))
				return ;
			XMI11Export.addExportedElement(myElement, myID);
			Link element = myElement;
			string name = myElement.getPropertyValue(XMIPropertySet.NAME);
			Diagnostic.print("Writing out " + myName + ", name = " + name + ", id = " + myID);
			string label = myElement.getPropertyValue(XMIPropertySet.LABEL);
			// A non-empty label replaces the name in the output. For example, name "t1" with label
			// "go [x>0]" is written as name="go [x>0]".
			if (label != null && label.Length > 0)
			{
				Diagnostic.print("Change name '" + name + "' to label '" + label + "'");
				name = label;
			}
			mySourceID = XMI11Export.getModelID(element.Source);
			myTargetID = XMI11Export.getModelID(element.Destination);
			writeElementComments((Entity) element.Source, (Entity) element.Destination);
			
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", name, true);
			myWriter.writeAttribute("visibility", visibilityValue());
			myWriter.writeAttribute("isSpecification", isSpecificationValue());
			// In the default mode, source and target are written as attributes. When
			// isUnisysExport() is true, they are written instead as StateVertex child references
			// further below.
			if (!XMI11Export.isUnisysExport())
			{
				myWriter.writeAttribute("source", mySourceID);
				myWriter.writeAttribute("target", myTargetID);
			}
			writeStereotype();
			myWriter.writeCloseBrasket();
			
			Diagnostic.print(myName + " CLASS = " + element.GetType().Name);
			Diagnostic.print("Writing out " + myName + " source and target");
			string eventName = myElement.getPropertyValue(XMIPropertySet.EVENT_NAME);
			string eventArgs = myElement.getPropertyValue(XMIPropertySet.EVENT_ARGUMENTS);
			// default value
			if (eventName == null || eventName.Length == 0)
			{
				// An empty event name still produces a trigger, so every exported transition
				// refers to a SignalEvent.
				eventName = "";
			}
			// events (SignalEvent) and ChangeEvent in rose but not in UML spec
			// they must be written because there is no other way for unisys to read events
			XMIEvent myEvent = new XMIEvent(myWriter, "SignalEvent", eventName, eventArgs);
			myWriter.writeStartTag("UML", TRANSITION_TRIGGER, true);
			if (XMI11Export.isUnisysExport())
			{
				myWriter.writeStartTag("Behavioral_Elements.State_Machines.Event");
				// Both branches point at the new event through its model id and differ only in the
				// tag name used for the event reference.
				myWriter.writeAttribute("xmi.idref", XMI11Export.getModelID(myEvent));
				myWriter.writeCloseBrasket(true);
			}
			else
			{
				myWriter.writeStartTag("UML", "Event");
				myWriter.writeAttribute("xmi.idref", XMI11Export.getModelID(myEvent));
				myWriter.writeCloseBrasket(true);
			}
			myWriter.writeEndTag("UML", TRANSITION_TRIGGER);
			
			if (XMI11Export.isUnisysExport())
			{
				myWriter.writeStartTag("UML", TRANSITION_SOURCE, true);
				myWriter.writeStartTag("Behavioral_Elements.State_Machines.StateVertex");
				myWriter.writeAttribute("xmi.idref", mySourceID);
				myWriter.writeCloseBrasket(true);
				myWriter.writeEndTag("UML", TRANSITION_SOURCE);
				
				myWriter.writeStartTag("UML", TRANSITION_TARGET, true);
				myWriter.writeStartTag("Behavioral_Elements.State_Machines.StateVertex");
				myWriter.writeAttribute("xmi.idref", myTargetID);
				myWriter.writeCloseBrasket(true);
				myWriter.writeEndTag("UML", TRANSITION_TARGET);
			}
			
			if (myXMIGuard != null)
			{
				myWriter.writeStartTag("UML", TRANSITION_GUARD, true);
				myXMIGuard.writeXMI11Element();
				myWriter.writeEndTag("UML", TRANSITION_GUARD);
			}
			// Because the export constructor always creates the sequence, an effect tag is written
			// even when there are no actions.
			if (myXMIActionSequence != null)
			{
				myWriter.writeStartTag("UML", TRANSITION_EFFECT, true);
				myXMIActionSequence.writeXMI11Element();
				myWriter.writeEndTag("UML", TRANSITION_EFFECT);
			}
			myWriter.writeEndTag("UML", myName);
		}
		
		public virtual void  setReference(int role, string idref)
		{
			Diagnostic.print("Setting reference " + idref + " role = " + role);
			// A null or empty id leaves all references unchanged and returns before the role is
			// even checked.
			if (idref == null || idref.Length == 0)
			{
				return ;
			}
			if (role == ROLE_SOURCE)
			{
				mySourceID = idref;
			}
			else if (role == ROLE_TARGET)
			{
				myTargetID = idref;
			}
			else if (role == ROLE_TRIGGER)
			{
				myTriggerID = idref;
			}
			else
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Transition");
			}
		}
		
		public override Entity createRwiElement(Entity parent)
		{
			// The parent argument is ignored; the model parent comes from myTransitionParent, or
			// the transition is created from the resolved source element.
			return createRwiElement();
		}
		
		public override string getRegClass()
		{
			return "xmi:transition";
		}

		public virtual Entity createRwiElement()
		{
			if (myID == null)
			{
				// The empty string is used so that myID can be put into error messages without
				// being null.
				myID = "";
			}
			// Parented types are created as a child of the parent's model element with no
			// template, so source and target are not used in this branch.
			if (myTransitionParent != null)
			{
				myElement = XMIImportUtils.createChildThrow(myTransitionType, null, myTransitionParent.getRwiElement());
				
				if (myElement == null)
				{
					throw new XMIException("xmi.import.error.cannot.create.link2", myTransitionType, myID, "", "", "", "");
				}
			}
			else
			{
				// Both ends are looked up by the ids they had in the imported file, so the source
				// and target must already have been created in the model; otherwise an
				// XMIException is thrown.
				Entity source = XMIImportUtils.getRwiElement(mySourceID);
				if (source == null)
				{
					throw new XMIException("xmi.import.error.cannot.find.transition.source", mySourceID, myLabel);
				}
				string sourceName = source.getPropertyValue(XMIPropertySet.NAME);
				string sourceClass = source.getUniqueName().getMetaclass();
				Diagnostic.print("Transition source " + mySourceID + " " + source.getUniqueName().getMetaclass() + " " + source.getPropertyValue(XMIPropertySet.NAME));
				Entity target = XMIImportUtils.getRwiElement(myTargetID);
				if (target == null)
				{
					throw new XMIException("xmi.import.error.cannot.find.transition.target", myTargetID, myLabel);
				}
				string targetName = target.getPropertyValue(XMIPropertySet.NAME);
				string targetClass = target.getUniqueName().getMetaclass();
				Diagnostic.print("Transition target " + myTargetID + " " + target.getUniqueName().getMetaclass() + " " + target.getPropertyValue(XMIPropertySet.NAME));
				Entity linkTemplate = target.getModel().createEntityTemplate();
				string srcID = source.getUniqueName().getID().ToString();
				string dstID = target.getUniqueName().getID().ToString();
				// The template sets CLIENT to the source's model id and SUPPLIER to the target's,
				// and the link is then created as a child of the source.
				XMIImportUtils.setPropertyThrow(linkTemplate, XMIPropertySet.CLIENT, srcID);
				XMIImportUtils.setPropertyThrow(linkTemplate, XMIPropertySet.SUPPLIER, dstID);
				myElement = XMIImportUtils.createChildThrow(myTransitionType, linkTemplate, source);
				if (myElement == null)
				{
					throw new XMIException("xmi.import.error.cannot.create.link2", TRANSITION, myID, sourceClass, sourceName, targetClass, targetName);
				}
			}
			if (myLabel != null)
			{
				// An empty label still sets LABEL but leaves NAME as it is.
				if (myLabel.Length > 0)
				{
					setPropertyLog(XMIPropertySet.NAME, myLabel);
				}
				setPropertyLog(XMIPropertySet.LABEL, myLabel);
			}
			XMIEvent xmiEvent = null;
			try
			{
				// If the trigger lookup or the cast to XMIEvent throws, the error is logged rather
				// than rethrown, and the event properties are skipped.
				xmiEvent = (XMIEvent) XMIImportUtils.getXMIElement(myTriggerID);
			}
			catch (System.Exception)
			{
				Diagnostic.printError(new XMIException("xmi.import.error.cannot.find.element", myTriggerID));
			}
			if (xmiEvent != null)
			{
				string name = xmiEvent.getName();
				setPropertyLog(XMIPropertySet.EVENT_NAME, name);
				string argument = xmiEvent.getArgument();
				Diagnostic.print("Event arg = " + argument);
				setPropertyLog(XMIPropertySet.EVENT_ARGUMENTS, argument);
			}
			else
			{
				Diagnostic.print("Event Null");
			}
			if (myXMIGuard != null)
			{
				Diagnostic.print("Guard not null");
				string condition = myXMIGuard.getCondition();
				Diagnostic.print("Guard Condition = " + condition);
				// For the type "Deferred Event", the guard text is stored as CONDITION rather than
				// GUARD_CONDITION.
				if ("Deferred Event".Equals(myTransitionType))
				{
					setPropertyLog(XMIPropertySet.CONDITION, condition);
				}
				else
				{
					setPropertyLog(XMIPropertySet.GUARD_CONDITION, condition);
				}
			}
			else
			{
				Diagnostic.print("Guard Null");
			}
			if (myActions != null)
			{
				for (int i = 0; i < myActions.Count; i++)
				{
					XMIElement action = (XMIElement) myActions[i];
					// Only send actions and plain actions are copied; actions with any other
					// registry class are skipped.
					if ("xmi:send_action".Equals(action.getRegClass()))
					{
						string target = ((XMISendAction) action).getTarget();
						setPropertyLog(XMIPropertySet.SEND_CLAUSE, target);
					}
					else if ("xmi:action".Equals(action.getRegClass()))
					{
						string actionExpression = ((XMIAction) action).getName();
						setPropertyLog(XMIPropertySet.ACTION_EXPRESSION, actionExpression);
					}
				}
			}
			// These explicitly set values are applied after the action list, so they are the last
			// values written for their properties.
			if (myActionExpression != null)
			{
				setPropertyLog(XMIPropertySet.ACTION_EXPRESSION, myActionExpression);
			}
			if (mySendClause != null)
			{
				setPropertyLog(XMIPropertySet.SEND_CLAUSE, mySendClause);
			}

            if (myElement != null)
            {
                Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
            }
            else
            {
                Diagnostic.print("Failed to create RwiElement");
            }

            return myElement;
		}
		
		// for setting properties that are not paired with rwi properties
		public override void  setEntityProperties()
		{
		}
		
        public override void setProperties(Hashtable attributes)
        {
            base.setProperties(attributes);

            // The transition is registered under myID, not under the attribute value read here, so
            // that other elements can refer to it.
            string value = (string)attributes["xmi.id"];
            if (value != null)
            {
                // references to this transition from Unisys XMI
                XMI11Import.addTransition(myID, this);
            }

            value = (string)attributes["name"];
            if (value != null)
            {
                myLabel = value;
            }

			value = (string) attributes["visibility"];
			if (value != null)
			{
				myVisibility = value;
			}

			value = (string) attributes["source"];
			if (value != null)
			{
                mySourceID = value;
            }

			value = (string) attributes["target"];
			if (value != null)
			{
                myTargetID = value;
            }
			
			value = (string) attributes["xmi.idref"];
			if (value != null)
			{
				// An xmi.idref is routed by the role most recently set through setCurrentRole;
				// when no role matches, it is dropped.
				if (current_role == ROLE_SOURCE)
				{
					mySourceID = value;
				}
				else if (current_role == ROLE_TARGET)
				{
					myTargetID = value;
				}
				else if (current_role == ROLE_TRIGGER)
				{
					myTriggerID = value;
				}
			}
		}
		
		public virtual void  setCurrentRole(int role)
		{
			current_role = role;
		}
		public virtual void  setGuard(XMIGuard xmiGuard)
		{
			Diagnostic.print("Transition: Setting guard");
			if (xmiGuard != null)
			{
				Diagnostic.print("Guard not null");
			}
			else
			{
				Diagnostic.print("Guard null");
			}
			myXMIGuard = xmiGuard;
		}
		
		public virtual void  setSendClause(string name)
		{
            mySendClause = name;
		}
		
		public virtual void  addAction(XMIElement action)
		{
			if (myActions == null)
			{
				// The list is created on first use, so myActions stays null, and createRwiElement
				// skips the action loop, when no action is ever added.
				myActions = new ArrayList(10);
			}
			myActions.Add(action);
		}
		public virtual XMIElement getTransitionParent()
		{
			return myTransitionParent;
		}
		
		public virtual string getTransitionType()
		{
			return myTransitionType;
		}

		public virtual void setTransitionParent(XMIElement parent)
		{
			myTransitionParent = parent;
		}
		public virtual void setActionExpression(string expression)
		{
			myActionExpression = expression;
		}
    }
}
