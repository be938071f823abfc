/*
 * Writes a system boundary to XMI 1.1. A UML Boundary wrapper is written only for an export that
 * is TCC-specific and not Rose-specific. In every other case the boundary is recorded as
 * incompatible, and only its children are written, directly into the enclosing element. The
 * constructor picks the mode once and stores it in a flag, and writeXMI11Element reads that flag
 * both before and after the children. On import, a "System Boundary" child is created under the
 * given parent.
 */
namespace Elrevia.Together.XMIExchange.elements
{
   using Elrevia.Together.OpenAPI3.Model.Elements;
   using Elrevia.Together.OpenAPI3.Model.Enums;
   using Elrevia.Together.XMIExchange.util;

   public class XMISystemBoundary : XMIElementImpl
   {
      public const string BOUNDARY = "Boundary";

      /// <summary>
      /// Decided once in the constructor. When false, no ID, tagged values or wrapper tags are
      /// produced, and only the children are written.
      /// </summary>
      private bool myWriteBoundaryTag;
      
      public override string getRegClass()
      {
         return "xmi:system_boundary";
      }
      
      public XMISystemBoundary()
      {
      }

      public XMISystemBoundary(XMLWriter writer, Entity element, XMIDiagram diagram)
         : base(writer, element, diagram)
      {
         myName = BOUNDARY;

         myWriteBoundaryTag = false;

         // For a non-TCC export the boundary is incompatible. For a TCC export that is also
         // Rose-specific it is incompatible too. Only TCC without Rose reaches the else branch and
         // sets the flag.
         if (!XMI11Export.isTCCSpecificExport())
         {
            XMI11Export.addIncompatibleElement(element, null);
         }
         else if (XMI11Export.isRoseSpecificExport())
         {
            XMI11Export.addIncompatibleElement(element, null);
         }
         else
         {
            myWriteBoundaryTag = true;
         }

         if (myWriteBoundaryTag)
         {
            // The ID and tagged values are fetched only when a Boundary tag will carry them.
            myID = XMI11Export.getElementID(myElement);

            writeTaggedValues();
         }
      }

      public override void writeXMI11Element()
      {
         base.writeXMI11Element();

         if (myWriteBoundaryTag)
         {
            Diagnostic.print("Writing boundary " + myElement.getPropertyValue(XMIPropertySet.NAME));

            // This exported check sits inside the flag block. A boundary written before returns
            // before its children too, but when the flag is false nothing stops the children from
            // being written on every call.
            if (XMI11Export.isExported(myElement))
            {
               return;
            }

            XMI11Export.addExportedElement(myElement, myID);

            string name = myElement.getPropertyValue(XMIPropertySet.NAME);

            myWriter.writeStartTag("UML", myName);
            myWriter.writeAttribute("xmi.id", myID);
            myWriter.writeAttribute("name", name, true);
            myWriter.writeAttribute("visibility", visibilityValue());
            myWriter.writeAttribute("isSpecification", isSpecificationValue());
            myWriter.writeAttribute("isAbstract", isAbstractValue(), true);

            writeStereotype();

            myWriter.writeCloseBrasket();

            // A Unisys export also names the namespace. It uses the model ID when the element has
            // one and otherwise the element's own ID.
            if (XMI11Export.isUnisysExport())
            {
               myWriter.writeStartTag("UML", "ModelElement.namespace", true);
               myWriter.writeStartTag("Foundation.Core.Namespace");

               string nsId = "";
               if (XMI11Export.hasModelID(myElement))
               {
                  nsId = XMI11Export.getModelID(myElement);
               }
               else
               {
                  nsId = XMI11Export.getElementID(myElement);
               }
               myWriter.writeAttribute("xmi.idref", nsId);
               myWriter.writeCloseBrasket(true);

               myWriter.writeEndTag("UML", "ModelElement.namespace");
            }

            // Opened here and closed below under the same flag, so the children nest inside the
            // Boundary only when the wrapper is written.
            myWriter.writeStartTag("UML", "Namespace.ownedElement", true);
         }

         Entity parent = myElement;

         if (parent != null)
         {
            EntityEnumeration entities = parent.childEntities();

            while (entities.hasMoreElements())
            {
               Entity child = entities.next();
               ElementWriter.writeElement(myWriter, child, myDiagram);
            }
         }

         if (myWriteBoundaryTag)
         {
            myWriter.writeEndTag("UML", "Namespace.ownedElement");
            myWriter.writeEndTag("UML", myName);
         }
      }

      public override string getMetaclass()
      {
         // The metaclass used on import is "System Boundary", while the exported tag name is
         // "Boundary".
         return "System Boundary";
      }

      public override Entity createRwiElement(Entity parent)
      {
         myElement = XMIImportUtils.createChildThrow("System Boundary", null, parent);

         if (myElement != null)
         {
            Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
         }
         else
         {
            Diagnostic.print("Failed to create Boundary");
         }

         return myElement;
      }
   }
}
