/*
 * Writes a UML Subsystem element to XMI 1.1 output, and on import creates a Subsystem child under
 * a parent entity. On export it writes the start tag and attributes, then walks the entity's
 * children inside Namespace.ownedElement. Components, interface classes and nested subsystems are
 * written in place, each by its own writer object. Dependency Link children are held in a list
 * during that walk and written only after the Subsystem end tag. An element already recorded as
 * exported is written once only.
 */
namespace Elrevia.Together.XMIExchange.elements
{
   using System.Collections;
   using Elrevia.Together.OpenAPI3.Model.Elements;
   using Elrevia.Together.OpenAPI3.Model.Enums;
   using Elrevia.Together.XMIExchange.util;

   public class XMISubsystem : XMIElementImpl
   {
      public const string SUBSYSTEM = "Subsystem";
      public const string COMPONENT_VIEW = "Component View";

      /// <summary>
      /// Filled by writeChild while the owned elements are written, then drained after the end tag,
      /// so dependencies come out as siblings of the subsystem rather than as owned elements.
      /// </summary>
      private ArrayList myDependencies;

      public override string getRegClass()
      {
         return "xmi:subsystem";
      }

      public XMISubsystem()
      {
         myName = SUBSYSTEM;
      }

      public XMISubsystem(XMLWriter writer, Entity element, XMIDiagram diagram)
         : base(writer, element, diagram)
      {
         myName = SUBSYSTEM;
         myID = XMI11Export.getElementID(myElement);
         writeTaggedValues();
         // The capacity of 10 is only a starting size; the list grows if there are more
         // dependencies.
         myDependencies = new ArrayList(10);
      }

      public override void writeXMI11Element()
      {
         base.writeXMI11Element();

         // The ID is registered right after this check and before the children are written, so a
         // second visit to the same subsystem, including a recursive one, returns here instead of
         // writing a duplicate element.
         if (XMI11Export.isExported(myElement))
         {
            return;
         }

         XMI11Export.addExportedElement(myElement, myID);
         string name = myElement.getPropertyValue(XMIPropertySet.NAME);

         Diagnostic.print("Writing out " + myName + ", name = " + name + ", id = " + myID);

         myWriter.writeStartTag("UML", myName);
         myWriter.writeAttribute("xmi.id", myID);
         myWriter.writeAttribute("name", name, true);
         myWriter.writeAttribute("visibility", visibilityValue());
         myWriter.writeAttribute("isSpecification", isSpecificationValue());

         writeStereotype();

         // Ends the attribute list of the start tag; the owned-element content must follow it
         // before the end tag.
         myWriter.writeCloseBrasket();
         writeXMI11Content();
         myWriter.writeEndTag("UML", myName);

         // This must run after writeXMI11Content, which is what fills the list; run earlier, the
         // list would still be empty.
         for (int i = 0; i < myDependencies.Count; i++)
         {
            ElementWriter.writeElement(myWriter, (Entity)myDependencies[i], myDiagram);
         }
      }

      public override Entity createRwiElement(Entity parent)
      {
         myElement = XMIImportUtils.createChildThrow(SUBSYSTEM, null, parent);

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

      public override string getMetaclass()
      {
         return SUBSYSTEM;
      }

      protected internal virtual void writeXMI11Content()
      {
         myWriter.writeStartTag("UML", "Namespace.ownedElement", true);

         // Children are walked only when the entity's metaclass is really Subsystem; otherwise an
         // empty Namespace.ownedElement is written.
         if (SUBSYSTEM.Equals(myElement.getUniqueName().getMetaclass()))
         {
            Entity child;
            EntityEnumeration entities = myElement.childEntities();

            while (entities.hasMoreElements())
            {
               child = entities.next();
               writeChild(child);
            }
         }
         myWriter.writeEndTag("UML", "Namespace.ownedElement");
      }

      /// <summary>
      /// Null and deleted children are skipped. Component children, and Class children that have
      /// the interface property, go to XMIComponent. Subsystem children recurse through a new
      /// XMISubsystem with its own dependency list. Dependency Link children are deferred, and any
      /// other metaclass is not written at all.
      /// </summary>
      protected internal virtual void writeChild(Entity child)
      {
         if (child == null)
         {
            return;
         }

         if (child.isDeleted())
         {
            return;
         }

         string type = child.getUniqueName().getMetaclass();

         if ("Component".Equals(type) 
             || ("Class".Equals(type)
                 && child.hasProperty(XMIPropertySet.IS_INTERFACE)))
         {
            new XMIComponent(myWriter, child, myDiagram)
               .writeXMI11Element();
         }
         else if (SUBSYSTEM.Equals(type))
         {
            new XMISubsystem(myWriter, child, myDiagram)
               .writeXMI11Element();
         }
         else if ("Dependency Link".Equals(type))
         {
            myDependencies.Add(child);
         }
      }
   }
}
