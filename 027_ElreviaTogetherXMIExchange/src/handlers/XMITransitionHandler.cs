/*
 * Parses a UML transition into an XMITransition. It tracks whether parsing is inside a source,
 * target or trigger wrapper and passes that role to the transition. Guard elements are delegated
 * to the base handler, and the guard it produces is attached when Guard closes. Any other element
 * goes to the base handler.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {

  using System;
  using Elrevia.Together.XMIExchange.elements;
  using Elrevia.Together.XMIExchange.util;
  public class XMITransitionHandler:SimpleHandler
  {
    override protected internal XMIElement createXMIElement()
    {
      added = false;
      myRole = 0;         // No role by default
      // Subclasses replace null and "Transition" with the current element and their own label.
      return new XMITransition(null, "Transition");
    }
    
    private XMIGuard myXMIGuard;
    /// <summary>
    /// Role codes sent to the transition: 0 means none, 1 means inside Transition.source, 2 inside
    /// Transition.target, 3 inside Transition.trigger.
    /// </summary>
    protected internal int myRole;
    
    public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
    {
      XMIHandler retXMIHandler = this;        // This will almost always be the case
      myCurrentElement = localName;
      try
      {
        
        System.String namespaceValue = XMI11Import.getNamespace(qName);
        
        if (myNamespaceUml.Equals(namespaceValue))
        {
          if ("Transition.source".Equals(localName))
          {
            myRole = 1;
            ((XMITransition) myXMIElement).setCurrentRole(myRole);
            // Returning this keeps the wrapper's children on this handler, and the role set here
            // tells the transition where each child belongs.
            return this;
          }
          else if ("Transition.target".Equals(localName))
          {
            myRole = 2;
            ((XMITransition) myXMIElement).setCurrentRole(myRole);
            return this;
          }
          else if ("Transition.trigger".Equals(localName))
          {
            myRole = 3;
            ((XMITransition) myXMIElement).setCurrentRole(myRole);
            return this;
          }
          else if ("Guard".Equals(localName))
          {
            try
            {
              // If the base returns a handler that is not an XMIGuardHandler, the cast throws
              // before the assignment. In that case this handler is returned and no guard is
              // captured.
              retXMIHandler = (XMIGuardHandler) base.startElement(uri, localName, qName);
              myXMIGuard = (XMIGuard) retXMIHandler.getXMIElement();
            }
            catch (System.Exception)
            {
              
              Diagnostic.print("unexpected handler for Guard in " + myCurrentElement);
            }

            return retXMIHandler;
          }
          else
          {
            return base.startElement(uri, localName, qName);
          }
        }
        return base.startElement(uri, localName, qName);
      }
      catch (System.Exception e)
      {
        Diagnostic.printError(e);
        
        error(new XMIException("xmi.import.error.unknown.in", "UML:Transition"));
        return retXMIHandler;
      }
    }
    
    public override void  endElement(System.String uri, System.String localName, System.String qName)
    {
      try
      {
        
        System.String namespaceValue = XMI11Import.getNamespace(qName);
        
        if (myNamespaceUml.Equals(namespaceValue))
        {
          if ("Transition.source".Equals(localName))
          {
            // XMLParser calls endElement on the handler that was current when the child opened,
            // which is this handler for these wrappers and for Guard. That is why roles are
            // cleared and the guard is passed on here.
            myRole = 0;
            ((XMITransition) myXMIElement).setCurrentRole(myRole);
          }
          else if ("Transition.target".Equals(localName))
          {
            myRole = 0;
            ((XMITransition) myXMIElement).setCurrentRole(myRole);
          }
          else if ("Transition.trigger".Equals(localName))
          {
            myRole = 0;
            ((XMITransition) myXMIElement).setCurrentRole(myRole);
          }
          else if ("Guard".Equals(localName))
          {
            // Give the guard to our element
            
            ((XMITransition) myXMIElement).setGuard(myXMIGuard);
          }
        }
      }
      catch (System.Exception e)
      {
        Diagnostic.printError(e);
      }
    }
  }
}
