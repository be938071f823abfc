/*
 * Default import handler. On each child element it looks up a registered handler, using this
 * handler's namespace and tag as the parent key. It then returns that handler wired to this one as
 * its parent, or returns itself so that unregistered content stays here. It pushes attribute
 * tables and trimmed text into the current XMIElement. Through the added flag, it can attach that
 * element to its parent element at most once.
 */
using System;
using System.Collections;
using Elrevia.Together.XMIExchange.Registry;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    /// <summary>
    /// Summary description for XMIHandler.
    /// </summary>
    public class XMIHandler : AbstractXMLParserHandler
    {
        protected internal string myCurrentElement;
        /// <summary>
        /// Starts as true, so setAttrLIst attaches the element to its parent only when a subclass
        /// has cleared this flag; it is reset after one attach.
        /// </summary>
        protected internal bool added = true;

        public XMIHandler()
        {
        }

        /// <summary>
        /// Any failure, including a lookup that finds nothing, leaves this handler in charge, so
        /// the child's content is processed here. An XMIException is also reported through error.
        /// </summary>
        public override XMLParserHandler startElement(string uri, string localName, string qName)
        {
            XMLParserHandler parserHandler = this;
            try
            {
                // Recorded before the lookup, so it reflects the latest child tag even when
                // another handler takes over.
                myCurrentElement = localName;
                // The child's namespace comes from the prefix of its qualified name; localName is
                // the tag used in the lookup key.
                string nsp = XMI11Import.getNamespace(qName);
                XMIRegistryAccess registry = XMIRegistryAccess.get_Instance();
                string myHandledNamespace = getHandledNamespace();
                string myHandledTag = getHandledTag();
                IXMIHandler handler = (IXMIHandler) registry.getHandler(myHandledNamespace, myHandledTag, nsp, localName);
                if (handler != null)
                {
                    handler.setParentHandler(this);
                    // The child shares this handler's error handler, so messages from nested
                    // handlers reach the same output.
                    handler.setErrorHandler(this.myErrorHandler);
                    parserHandler = handler;
                }
                return parserHandler;
            }
            catch (XMIException exc)
            {
                Diagnostic.printError(exc);
                error(exc);
                return this;
            }
            catch (Exception ex)
            {
                Diagnostic.printError(ex);
                return this;
            }
        }

        public override void endElement(string uri, string localName, string qName)
        {
        }


        /// <summary>
        /// Does nothing without an element. A null table skips only the properties; the attach to
        /// the parent element still happens when added is false.
        /// </summary>
        public override void setAttrLIst(Hashtable table)
        {
            if (myXMIElement != null)
            {
                if (table != null)
                {
                    myXMIElement.setProperties(table);
                }
                if (!added)
                {
                    XMIImportUtils.addXMIElement(myXMIElement, parentXMIElement);
                    added = true;
                }
            }
        }

        /// <summary>
        /// Sets value of myXMIElement (if it's not null).
        /// </summary>
        /// <param name="value">Value, which should be set.value could be null.</param>
        public override void setValue(string value)
        {
            // Surrounding whitespace is trimmed before storing, and a null value is passed through
            // as null.
            if (value != null)
            {
                value = value.Trim();
            }

            if (myXMIElement != null)
            {
                myXMIElement.setValue(value);
            }
        }
    }
}
