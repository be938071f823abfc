/*
 * Abstract base shared by the import element handlers. It stores the handler's own namespace and
 * tag, an error handler, the Entity being built and the current and parent XMIElement.
 * setParentHandler copies the parent handler's element state into a new child through init. The
 * parsing callbacks themselves are left to subclasses.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.Registry;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public abstract class AbstractXMLParserHandler : IXMIHandler, XMLParserHandler
    {
        protected internal XMIErrorHandler myErrorHandler;
        private string myHandledTag;
        private string myHandledNamespace;
        /// <summary>
        /// The Entity that this handler's element belongs to; it is taken from the parent through
        /// init.
        /// </summary>
        protected internal Entity myRwiElement;
        protected internal XMIElement myXMIElement;
        /// <summary>
        /// Set to the same element as myXMIElement by init, so it keeps the parent's element after
        /// a subclass replaces myXMIElement.
        /// </summary>
        protected internal XMIElement parentXMIElement;
        protected internal string myNamespaceUml;

        public abstract void endElement(string uri, string localName, string qName);

        public abstract XMLParserHandler startElement(string uri, string localName, string qName);

        public abstract void setAttrLIst(Hashtable list);

        public abstract void setValue(string value);

        public AbstractXMLParserHandler()
        {
            myHandledTag = null;
            myHandledNamespace = null;
            myRwiElement = null;
            myXMIElement = null;
            // The UML namespace is read once, when each handler is constructed.
            myNamespaceUml = XMI11Import.getUMLNamespace();
        }

        public virtual void setAttribute(string url, string localName, string value)
        {
        }

        /// <summary>
        /// Set error handler to show messages in Together message window
        /// </summary>
        public virtual void setErrorHandler(XMIErrorHandler errorHandler)
        {
            myErrorHandler = errorHandler;
        }

        public virtual XMLParserErrorHandler getErrorHandler()
        {
            return myErrorHandler;
        }

        /// <summary>
        /// With no error handler set, errors are only written to the diagnostic output, and warning
        /// below drops them silently.
        /// </summary>
        public virtual void error(XMIException exc)
        {
            if (myErrorHandler != null)
            {
                myErrorHandler.error(exc);
            }
            else
            {
                Diagnostic.print("Cannot show Error message: myErrorHandler null");
            }
        }

        public virtual void warning(XMIException exc)
        {
            if (myErrorHandler != null)
            {
                myErrorHandler.warning(exc);
            }
        }

        protected internal virtual string getHandledTag()
        {
            return myHandledTag;
        }

        protected internal virtual string getHandledNamespace()
        {
            return myHandledNamespace;
        }

        public virtual void setHandledTag(string tag)
        {
            myHandledTag = tag;
        }

        public virtual void setHandledNamespace(string nmspc)
        {
            myHandledNamespace = nmspc;
        }

        public virtual XMIElement getXMIElement()
        {
            return myXMIElement;
        }

        public virtual Entity getRwiElement()
        {
            return myRwiElement;
        }

        /// <summary>
        /// Points both myXMIElement and parentXMIElement at the parent's element. Until a subclass
        /// assigns its own element, the child writes into the parent's.
        /// </summary>
        protected internal virtual void init(Entity parent, XMIElement xmiElement)
        {
            myRwiElement = parent;
            myXMIElement = xmiElement;
            parentXMIElement = xmiElement;
        }

        /// <summary>
        /// Prefers the parent's XMIElement and takes its Entity through an XMIAbstractElement cast,
        /// which throws InvalidCastException for other implementations. If the parent has no
        /// element, only its Entity is taken, with a null element. If both are null, the fields
        /// stay as they were.
        /// </summary>
        public virtual void setParentHandler(IXMIHandler handler)
        {
            XMIElement xmiElem = handler.getXMIElement();
            if (xmiElem != null)
            {
                init(((XMIAbstractElement) xmiElem).getRwiElement(), xmiElem);
            }
            else
            {
                if (handler.getRwiElement() != null)
                {
                    init(handler.getRwiElement(), null);
                }
            }
        }
    }
}
