/*
 * Converts activity-diagram action states, including signal receipt and signal sending, to and
 * from XMI 1.1 UML elements. Construction runs the XMIState setup first. It then replaces the tag
 * name chosen there with one picked from the entity's metaclass, recomputes the id and registers
 * the object through XMI11Export.addState. On export, writeXMI11Element stops the inherited writer
 * from emitting a plain state tag and writes its own tag around the shared state content. On
 * import, createRwiElement maps the tag name back to a metaclass and creates the child entity
 * under the given parent.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
    public class XMIActionState : XMIState
    {
        public const System.String ACTIONSTATE = "ActionState";
        public const System.String SIGNALSENDING = "SignalSending";
        public const System.String SIGNALRECEIPT = "SignalReceipt";
        public const System.String ACTIONSTATE_DYNAMICARGUMENTS = "ActionState.dynamicArguments";
        public const System.String ACTIONSTATE_DYNAMICMULTIPLICITY = "ActionState.dynamicMultiplicity";

        /// <summary>
        /// Attribute name for the dynamic flag; its value always comes from isDynamicValue.
        /// </summary>
        public const System.String IS_DYNAMIC = "isDynamic";

        public XMIActionState():base()
        {
        }

        public XMIActionState(System.String name):base(name)
        {
        }

        public XMIActionState(XMLWriter writer, Elrevia.Together.OpenAPI3.Model.Elements.Entity element, XMIDiagram diagram):base(writer, element, diagram)
        {
            // The base constructor's init has already set myName, to "State" for these metaclasses
            // because init matches none of them, so it is overwritten here. Unmatched metaclasses
            // keep ACTIONSTATE; for example "Signal Receipt" becomes "SignalReceipt".
            myName = ACTIONSTATE;

            System.String entityType = myElement.getUniqueName().getMetaclass();

            if ("Activity".Equals(entityType))
            {
                myName = ACTIONSTATE;
            }
            else if ("Signal Receipt".Equals(entityType))
            {
                myName = SIGNALRECEIPT;
            }
            else if ("Signal Sending".Equals(entityType))
            {
                myName = SIGNALSENDING;
            }

            // The id is fetched again only after the tag name is settled, and the object is then
            // registered with the export.
            myID = XMI11Export.getModelID(myElement);
            XMI11Export.addState(this);
            needwrite = false;
        }

        public override void  writeXMI11Element()
        {
            // With needWrite cleared, XMIState.writeXMI11Element runs only its own base call and
            // returns before writing any tag. The flag is set back to true straight after, so the
            // state's other output paths keep their normal behaviour.
            needWrite = false;
            base.writeXMI11Element();
            needWrite = true;
            System.String theName = myElement.getPropertyValue(XMIPropertySet.NAME);

            Diagnostic.print("Writing out " + myName + ", name = " + theName + ", id = " + myID);

            //Write ActionState tag
            myWriter.writeStartTag("UML", myName);
            myWriter.writeAttribute("xmi.id", myID);
            myWriter.writeAttribute("name", theName, true);
            myWriter.writeAttribute("visibility", visibilityValue());
            myWriter.writeAttribute("isSpecification", isSpecificationValue());
            myWriter.writeAttribute(IS_DYNAMIC, isDynamicValue());

            writeStereotype();

            myWriter.writeCloseBrasket();
            myWriter.writeStartTag("UML", ACTIONSTATE_DYNAMICARGUMENTS);
            myWriter.writeCloseBrasket();

            // The arguments slot gets an expression element whose two trailing constructor
            // arguments are null.
            new XMIExpression(myWriter, "ArgListsExpression", null, null).writeXMI11Element();

            myWriter.writeEndTag("UML", ACTIONSTATE_DYNAMICARGUMENTS);
            myWriter.writeStartTag("UML", ACTIONSTATE_DYNAMICMULTIPLICITY);
            myWriter.writeCloseBrasket();

            new XMIMultiplicity(myWriter, "0").writeXMI11Element();

            myWriter.writeEndTag("UML", ACTIONSTATE_DYNAMICMULTIPLICITY);

            // Shared state content follows: subvertices for composites, outgoing transition
            // references, deferred events and internal transitions, all before the closing tag.
            writeXMI11Content();

            myWriter.writeEndTag("UML", myName);
        }

        public override Elrevia.Together.OpenAPI3.Model.Elements.Entity createRwiElement(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent)
        {
            Diagnostic.print("XMIActionState.createRwiElement(), myName = " + myName + " parent = " + parent.GetType().Name);
            // This reverses the constructor's metaclass-to-tag mapping; any other tag name falls
            // back to "Activity".
            System.String metaclass = "Activity";
			
            if (ACTIONSTATE.Equals(myName))
            {
                metaclass = "Activity";
            }
            else if (SIGNALRECEIPT.Equals(myName))
            {
                metaclass = "Signal Receipt";
            }
            else if (SIGNALSENDING.Equals(myName))
            {
                metaclass = "Signal Sending";
            }

            // Any exception raised while creating the child is logged and rethrown as an
            // XMIException keyed "xmi.import.error.cannot.create" with the tag name.
            try
            {
                if ("Package".Equals(parent.getUniqueName().getMetaclass()))
                {
                    Elrevia.Together.OpenAPI3.Model.Elements.Entity pkg = parent;
                    myElement = XMIImportUtils.createChildLog(metaclass, null, pkg);
                }
                else
                    myElement = XMIImportUtils.createChildLog(metaclass, null, parent);
            }
            catch (System.Exception e)
            {
                Diagnostic.print("Failed to create Entity ");
                Diagnostic.printError(e);
                throw new XMIException("xmi.import.error.cannot.create", myName);
            }
            if (myElement != null)
                Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
            // The null check above only guards the log line; the caller receives whatever
            // createChildLog returned.
            return myElement;
        }

        /// <summary>
        /// The dynamic flag is written as the constant "false" for every action state.
        /// </summary>
        private System.String isDynamicValue()
        {
            return "false";
        }
    }
}
