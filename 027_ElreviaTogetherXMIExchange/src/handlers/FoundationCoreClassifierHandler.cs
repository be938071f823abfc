/*
 * Handles a Foundation.Core classifier element whose only effect is an "xmi.idref" attribute. It
 * records the attribute's value as a reference on the XMIElement supplied to the constructor.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    /// <summary>
    /// Summary description for FoundationCoreClassifierHandler.
    /// </summary>
    public class FoundationCoreClassifierHandler : XMIHandler
    {
        /// <summary>
        /// The element is supplied directly here; a later setParentHandler call would replace it
        /// through init.
        /// </summary>
        public FoundationCoreClassifierHandler(XMIElement xmiElement) : base()
        {
            Diagnostic.print("Fondation_Core_ClassifierHandler");
            myXMIElement = xmiElement;
        }

        /// <summary>
        /// Every attribute other than "xmi.idref" is ignored. An XMIException goes to the error
        /// handler, while other exceptions are only logged.
        /// </summary>
        public override void setAttribute(string url, string localName, string value)
        {
            Diagnostic.print("Setting attribute " + localName + "; Handler = " + this.GetType().FullName);
            try
            {
                if (myXMIElement != null && "xmi.idref".Equals(localName))
                {
                    Diagnostic.print("Setting reference " + value);
                    ((XMIAbstractElement) myXMIElement).setReference(value);
                }
            }
            catch (XMIException exc)
            {
                Diagnostic.printError(exc);
                error(exc);
            }
            catch (Exception ex)
            {
                Diagnostic.printError(ex);
            }
        }
    }
}
