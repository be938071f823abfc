/*
 * Parses a UML Message into an XMIMessage and tells it which of its roles is currently open.
 * Opening Message.sender, Message.receiver, Message.communicationConnection or Message.action sets
 * role 1, 2, 3 or 4. Closing the same tag puts the role back to 0. Every opening tag, recognised
 * or not, is still passed to the base handler, while closing tags are handled only here.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public class XMIMessageHandler : SimpleHandler
    {
        /// <summary>
        /// Role number last sent to the message: 0 none, 1 sender, 2 receiver, 3 communication
        /// connection, 4 action.
        /// </summary>
        private int myCurrentRole;

        protected internal override XMIElement createXMIElement()
        {
            added = false;
            return new XMIMessage();
        }

        protected internal override void init(Entity parent, XMIElement xmiElement)
        {
            base.init(parent, xmiElement);
            // A new message starts with no role open.
            myCurrentRole = 0;
        }

        public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
        {
            XMLParserHandler returnHandler = this;
            try
            {
                // Recorded before the namespace check, so every child tag, UML or not, updates it.
                myCurrentElement = localName;

                System.String ns = XMI11Import.getNamespace(qName);
                if (myNamespaceUml.Equals(ns))
                {
                    if ("Message.sender".Equals(localName))
                    {
                        myCurrentRole = 1;
                        ((XMIMessage)myXMIElement).setCurrentRole(myCurrentRole);
                    }
                    else if ("Message.receiver".Equals(localName))
                    {
                        myCurrentRole = 2;
                        ((XMIMessage)myXMIElement).setCurrentRole(myCurrentRole);
                    }
                    else if ("Message.communicationConnection".Equals(localName))
                    {
                        myCurrentRole = 3;
                        ((XMIMessage)myXMIElement).setCurrentRole(myCurrentRole);
                    }
                    else if ("Message.action".Equals(localName))
                    {
                        myCurrentRole = 4;
                        ((XMIMessage)myXMIElement).setCurrentRole(myCurrentRole);
                    }
                    // The role is set before delegating, so it is already in place while the base
                    // handler processes the tag.
                    return base.startElement(uri, localName, qName);
                }
                return base.startElement(uri, localName, qName);
            }
            catch (System.Exception e)
            {
                // Any failure is logged and reported to the error handler, and this handler stays
                // active for the following tags.
                Diagnostic.printError(e);
                error(new XMIException("xmi.import.error.unknown.in", "UML:Message"));
                return returnHandler;
            }
        }

        public override void endElement(System.String uri, System.String localName, System.String qName)
        {
            try
            {
                System.String ns = XMI11Import.getNamespace(qName);
                if (myNamespaceUml.Equals(ns))
                {
                    // Example: after <UML:Message.receiver> the role is 2. Its closing tag sets
                    // the role to 0, so the message has no open role until the next role tag
                    // opens.
                    if ("Message.sender".Equals(localName))
                    {
                        myCurrentRole = 0;
                        ((XMIMessage)myXMIElement).setCurrentRole(myCurrentRole);
                    }
                    else if ("Message.receiver".Equals(localName))
                    {
                        myCurrentRole = 0;
                        ((XMIMessage)myXMIElement).setCurrentRole(myCurrentRole);
                    }
                    else if ("Message.communicationConnection".Equals(localName))
                    {
                        myCurrentRole = 0;
                        ((XMIMessage)myXMIElement).setCurrentRole(myCurrentRole);
                    }
                    else if ("Message.action".Equals(localName))
                    {
                        myCurrentRole = 0;
                        ((XMIMessage)myXMIElement).setCurrentRole(myCurrentRole);
                    }
                }
            }
            catch (System.Exception e)
            {
                Diagnostic.printError(e);
                error(new XMIException("xmi.import.error.unknown.in", "UML:Message"));
            }
        }
    }
}
