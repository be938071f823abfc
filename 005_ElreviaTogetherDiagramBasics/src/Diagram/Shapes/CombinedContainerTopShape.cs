/*
 * Extends the compartment-based top shape with a fallback content area: child elements that no
 * compartment claims go into a lazily built inner container node, and offsets and removal fall
 * back to that same node. The base class is always asked first, so compartments keep priority and
 * the content node only receives what they reject.
 */
using System.Drawing;
using Elrevia.Together.OpenAPI3.Model.Elements;

#region VSCode dependencies

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;

#endregion

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes {
  public abstract class CombinedContainerTopShape : CompartmentContainerTopShape {
    private ContainerNodeShape myContentShape;

    public CombinedContainerTopShape( Reference reference, IDiagramElement parent ) : this( reference, parent, true ) {}

    public CombinedContainerTopShape( Reference reference, IDiagramElement parent, string editorId) : base(reference, parent, editorId) { }

    public CombinedContainerTopShape(Reference reference, IDiagramElement parent, bool defaultNameInplace) : base(reference, parent, defaultNameInplace) {}

    /// <summary>
    /// The base returns Point.Empty when no compartment holds the child, and then the content
    /// shape's location is used. A compartment whose content bounds really start at (0,0) also
    /// returns Empty and so gets this offset.
    /// </summary>
    public override Point getChildOffset( Reference child ) {
      Point ret = base.getChildOffset( child );
      if (Point.Empty == ret) {
        ret = ContentShape.Location;
      }

      return ret;
    }

    /// <summary>
    /// If no compartment took the element, it is added to the content shape's default container, so
    /// this override reports success for every element.
    /// </summary>
    public override bool addDiagramElement( IDiagramElement diagElem ) {
      bool ret = base.addDiagramElement( diagElem );
      if( !ret ) {
        ContentShape.DefaultContainer.add( diagElem );
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Removal from the content node is tried only after every compartment has declined the
    /// element.
    /// </summary>
    public override bool removeDiagramElement( IDiagramElement diagElem ) {
      bool ret = base.removeDiagramElement( diagElem );
      if( !ret ) {
        ret = (ContentShape.DefaultContainer as IShapeContainer).remove( diagElem );
      }

      return ret;
    }

    /// <summary>
    /// Built on first access with the inner node style, a background-flagged layoutable container
    /// using createContentContainerLayout, and ContentPreferredSize, then registered as a diagram
    /// element container. The setter stores a node without registering it.
    /// </summary>
    protected ContainerNodeShape ContentShape {
      get {
        if( myContentShape == null ) {
          myContentShape = new ContainerNodeShape();
          myContentShape.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createInnerNodeStyle();
          myContentShape.DefaultContainer = new SimpleLayoutableShapeContainer( myContentShape, createContentContainerLayout(), LCFlags.BACKGOUND );
          myContentShape.PreferredSize = ContentPreferredSize;

          registerDiagramElementContainer( myContentShape );
        }
        return myContentShape;
      } // -> get ContentShape
      set {
        myContentShape = value;
      }
    }

    protected virtual IShapeLayout createContentContainerLayout() {
      return new XYLayout();
    }

    /// <summary>
    /// Default size of the content area is 70 by 30; subclasses override it to resize the area.
    /// </summary>
    protected virtual System.Drawing.Size ContentPreferredSize {
      get {
        return new Size( 70, 30 );
      }
    }
  }
}
