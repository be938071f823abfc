using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.Diagram.Shapes
{
   /// <summary>
   /// CompartmentContainerTopShape is a simple view container shape containing children identified by unique Region identifiers.
   /// Diagram elements are contained in <see cref="ContainerNodeShape"/>s identified by their id. These shape identified by their 
   /// id are contained within a parent top shape.  
   /// The top level shape is identified by a Region.
   /// </summary>
   public abstract class SimpleCompartmentContainerTopShape : NamedTopShape
   {
      private Hashtable regionId2Compartments = new Hashtable();

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="id">The shape's per-parent-unique identifier.</param>
      /// <param name="parent">The shape's parent.</param>
      public SimpleCompartmentContainerTopShape(int id, IDElement parent)
         : base(id, parent)
      {
      }

      /// <override/>
      public override Point getChildOffset(IDElement de)
      {
         Point offset = Point.Empty;
         // The compartment is looked up by the element's Kind; with no matching compartment the
         // offset is the origin.
         ContainerNodeShape sn = getCompartment(de.Kind);
         if (sn != null)
         {
            offset = sn.DefaultContainer.getBounds().Location;
         }
         return offset;
      }

      /// <summary>
      /// Adds the diagram element in the view using the registered compartment as parent.
      /// </summary>
      /// <param name="diagElem">The diagram element.</param>
      /// <param name="regId">The compartment's identifier.</param>
      /// <returns>True if the compartment with the given identifier exists.</returns>
      public virtual bool addDiagramElement(IDElement diagElem, String regId)
      {
         bool result = false;
         ContainerNodeShape compShape = getCompartment(regId);
         if (compShape != null)
         {
            compShape.DefaultContainer.add(diagElem);
            result = true;
         }
         return result;
      }

      public virtual bool removeDiagramElement(IDElement diagElem, string regId)
      {
         bool result = false;
         // A null region means every compartment is tried until one removes the element; the order
         // of Hashtable values is not defined.
         if (regId != null)
         {
            ContainerNodeShape compShape = getCompartment(regId);
            if (compShape != null)
            {
               result = compShape.DefaultContainer.remove(diagElem);
            }
         }
         else
         {
            foreach (ContainerNodeShape ver in regionId2Compartments.Values)
            {
               // The assignment is intended: the loop stops at the first compartment that removed
               // the element.
               if (result = ver.DefaultContainer.remove(diagElem))
               {
                  break;
               }
            }
         }

         return result;
      }

      protected virtual ContainerNodeShape getCompartment(string regId)
      {
         // A missing region identifier gives null, not an exception.
         return (ContainerNodeShape)regionId2Compartments[regId];
      }
      protected virtual void registerCompartment(ContainerNodeShape containerShape, string regId)
      {
         // Registering the same region identifier again replaces the map entry but adds another
         // container to the list.
         regionId2Compartments[regId] = containerShape;
         registerDiagramElementContainer(new LayoutableContainer(containerShape));
      }

      protected virtual ICollection getCompartments()
      {
         return regionId2Compartments.Values;
      }

      #region ILayoutableDiagramElementContainer
      class LayoutableContainer : LayoutableDiagramElementContainer
      {
         public LayoutableContainer(ContainerNodeShape containerShape)
            : base(containerShape, containerShape.DefaultContainer)
         {
         }
         /// <summary>
         /// Compartment elements keep their order; moving to the front is ignored.
         /// </summary>
         public override void  moveElementToFront(IDElement diagel)
         {
         }
      }
      #endregion
   }
}
