/*
 * Parses a UML TemplateParameter into an XMITemplateParameter and opens its template or parameter
 * section while the matching tag is open. TemplateParameter.template drives the template flag,
 * while TemplateParameter.parameter and TemplateParameter.defaultElement both drive the parameter
 * flag. Each flag is set on the opening tag and cleared on the closing tag. Every opening tag is
 * still delegated to the base handler.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public class XMITemplateParameterHandler : SimpleHandler
    {
        protected internal override XMIElement createXMIElement()
        {
            added = false;
            return new XMITemplateParameter();
        }

        public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
        {
            try
            {
                // Recorded for every child tag, UML or not, before any check can fail.
                myCurrentElement = localName;
                System.String ns = XMI11Import.getNamespace(qName);
                if (myNamespaceUml.Equals(ns))
                {
                    if ("TemplateParameter.template".Equals(localName))
                    {
                        ((XMITemplateParameter)myXMIElement).setTemplateAllowed(true);
                    }
                    else if ("TemplateParameter.parameter".Equals(localName))
                    {
                        ((XMITemplateParameter)myXMIElement).setParameterAllowed(true);
                    }
                    else if ("TemplateParameter.defaultElement".Equals(localName))
                    {
                        ((XMITemplateParameter)myXMIElement).setParameterAllowed(true);
                    }
                }
                // Delegating after setting the flag means the flag is already set while the base
                // handler runs.
                return base.startElement(uri, localName, qName);
            }
            catch (System.Exception e)
            {
                // Any failure is logged and reported as an unknown error in UML:TemplateParameter,
                // and this handler stays active.
                Diagnostic.printError(e);
                error(new XMIException("xmi.import.error.unknown.in", "UML:TemplateParameter"));
                return this;
            }
        }

        public override void endElement(System.String uri, System.String localName, System.String qName)
        {
            try
            {
                System.String ns = XMI11Import.getNamespace(qName);
                if (myNamespaceUml.Equals(ns))
                {
                    // Example: <UML:TemplateParameter.defaultElement> opens the parameter flag and
                    // its closing tag shuts it, exactly as for TemplateParameter.parameter.
                    if ("TemplateParameter.template".Equals(localName))
                    {
                        ((XMITemplateParameter)myXMIElement).setTemplateAllowed(false);
                    }
                    else if ("TemplateParameter.parameter".Equals(localName))
                    {
                        ((XMITemplateParameter)myXMIElement).setParameterAllowed(false);
                    }
                    else if ("TemplateParameter.defaultElement".Equals(localName))
                    {
                        ((XMITemplateParameter)myXMIElement).setParameterAllowed(false);
                    }
                }
            }
            catch (System.Exception e)
            {
                Diagnostic.printError(e);
                error(new XMIException("xmi.import.error.unknown.in", "UML:TemplateParameter"));
            }
        }
    }
}
