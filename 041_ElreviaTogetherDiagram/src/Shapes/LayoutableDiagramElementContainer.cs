/*
 * Adapts a layoutable shape container to the diagram-element container interface and pairs it with
 * the shape that owns it. Every element query and z-order move goes unchanged to the wrapped
 * container, while the owner is only stored and returned. TopShape builds these objects when it
 * registers containers. Subclasses may override the virtual forwarders, as the compartment variant
 * does to make moves to the front do nothing.
 */
using System;
using System.Collections;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.ShapeLayout;

namespace Elrevia.Together.Diagram.Shapes
{
   /// <summary>
   /// Exposes a layoutable shape container as a container of diagram elements.
   /// </summary>
   public class LayoutableDiagramElementContainer : ILayoutableDiagramElementContainer
   {
      #region Data members
      IContainerShape owner;
      ILayoutableShapeContainer container;
      #endregion

      #region Constructor
      /// <summary>
      /// Creates a container proxy that operates on <paramref name="container"/>.
      /// </summary>
      public LayoutableDiagramElementContainer(IContainerShape owner, ILayoutableShapeContainer container)
      {
         this.owner = owner;
         this.container = container;
      }
      #endregion

      public IContainerShape Owner
      {
         get
         {
            return this.owner;
         }
      }

      public virtual ICollection getDiagramElements()
      {
         return container.Shapes;
      }

      public virtual bool contains(IDElement diagel)
      {
         return container.containsShape(diagel);
      }

      public virtual void moveElementToFront(IDElement diagel)
      {
         container.moveToFront(diagel);
      }
      
      public virtual void moveElementToBack(IDElement shape)
      {
         container.moveToBack(shape);
      }

      public virtual ILayoutableShapeContainer ShapeContainer
      {
         get
         {
            return this.container;
         }
      }
      /// <override/>
      public override bool Equals(Object obj)
      {
         LayoutableDiagramElementContainer other = obj as LayoutableDiagramElementContainer;
         // Equality ignores the owner and the concrete proxy type. Any two proxies over an equal
         // container compare equal, so a subclass proxy and a base proxy wrapping the same
         // container are equal.
         return other != null && other.container.Equals(container);
      }
      /// <override/>
      public override Int32 GetHashCode()
      {
         // Hashes only the container, which keeps the hash consistent with Equals.
         return container.GetHashCode();
      }
   }
}
