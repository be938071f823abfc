/*
 * Adapts a layoutable shape container to ILayoutableDiagramElementContainer by pairing it with an
 * owning container shape and forwarding element queries and z-order moves to the container.
 * Equality and hash code use only the wrapped container, so two wrappers around one container are
 * equal whatever their owners.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

#region VSCode dependencies

using Elrevia.Together.DrawingSurface;

#endregion

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes {
  public class LayoutableDiagramElementContainer : ILayoutableDiagramElementContainer {
    public LayoutableDiagramElementContainer( IContainerShape owner, ILayoutableShapeContainer container ) {
      myOwner = owner;
      myContainer = container;
    }

    public IContainerShape Owner {
      get {
        return myOwner;
      }
    }

    public virtual ICollection getDiagramElements() {
      return myContainer.Shapes;
    }

    public virtual bool contains( IDiagramElement diagel ) {
      return myContainer.containsShape( diagel );
    }

    public virtual void moveElementToFront( IDiagramElement diagel ) {
      myContainer.moveToFront( diagel );
    }

    public virtual void moveElementToBack( IDiagramElement shape ) {
      myContainer.moveToBack( shape );
    }

    public virtual ILayoutableShapeContainer ShapeContainer {
      get {
        return myContainer;
      }
    }

    /// <summary>
    /// Equal only to another instance of this class or a subclass whose wrapped container equals
    /// this one; the owner is ignored.
    /// </summary>
    public override bool Equals( object obj ) {
      LayoutableDiagramElementContainer lc = obj as LayoutableDiagramElementContainer;
      return lc != null && lc.myContainer.Equals( myContainer );
    }

    public override int GetHashCode() {
      return myContainer.GetHashCode();
    }

    private ILayoutableShapeContainer myContainer;
    private IContainerShape myOwner;
  }
}
