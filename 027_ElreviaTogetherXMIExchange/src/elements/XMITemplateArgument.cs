/*
 * Collects a template argument's model-element and binding IDs during XMI import. Named attributes
 * fill these IDs directly. A bare xmi.idref is routed by two flags, which the caller must set
 * before calling setProperties.
 */
namespace Elrevia.Together.XMIExchange.elements
{
   using System.Collections;

   public class XMITemplateArgument : XMIElementImpl
   {
	   public const string TEMPLATE_ARGUMENT = "TemplateArgument";
      public const string ARGUMENT_ELEMENT = "TemplateArgument.modelElement";
      public const string ARGUMENT_BINDING = "TemplateParameter.binding";
      public const string ELEMENT = "modelElement";
      public const string BINDING = "binding";

      /// <summary>
      /// Argument takes precedence. If both flags are true, an xmi.idref goes to the argument, and
      /// if neither is set it is ignored.
      /// </summary>
      private bool myArgumentAllowed;
      private bool myBindingAllowed;
      private string myArgument;
      private string myBinding;

      public override string getRegClass()
      {
         return "xmi:template_argument";
      }

      public XMITemplateArgument()
      {
         myName = TEMPLATE_ARGUMENT;
      }

      public override void setProperties(Hashtable attributes)
      {
         if (attributes.ContainsKey(ELEMENT))
         {
            myArgument = (string)attributes[ELEMENT];
         }
         if (attributes.ContainsKey(BINDING))
         {
            myBinding = (string)attributes[BINDING];
         }
         // This runs after the named attributes, so an xmi.idref overrides a modelElement or
         // binding value from the same table; for example, with both modelElement and xmi.idref
         // present and arguments allowed, the xmi.idref value wins.
         if (attributes.ContainsKey("xmi.idref"))
         {
            if (myArgumentAllowed)
            {
               myArgument = (string)attributes["xmi.idref"];
            }
            else if (myBindingAllowed)
            {
               myBinding = (string)attributes["xmi.idref"];
            }
         }
         base.setProperties(attributes);
      }

      /// <summary>
      /// Null until an attribute has supplied an argument ID.
      /// </summary>
      public virtual string getArgumentId()
      {
         return myArgument;
      }

      public virtual string getBindingId()
      {
         return myBinding;
      }

      public virtual void setArgumentAllowed(bool val)
      {
         myArgumentAllowed = val;
      }

      public virtual void setBindingAllowed(bool val)
      {
         myBindingAllowed = val;
      }
   }
}
