/*
 * A named top shape whose child diagram elements go into a lazily created content shape. Adding
 * and removing children are forwarded to that content shape's default container, and each child's
 * offset is the content shape's location.
 */
namespace Elrevia.Together.Diagram.Shapes{

using Elrevia.Together.DrawingSurface;

using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
public abstract class LayoutableContainerTopShape : NamedTopShape, IDElementContainerSet
{
  private ContainerNodeShape m_contentShape = null;

  public LayoutableContainerTopShape(int id, IDElement parent) : base(id, parent)
  {
  }

  /// <summary>
  /// Always reports true; the container's add result is not checked.
  /// </summary>
  public virtual bool addDiagramElement(IDElement diagElem)
  {
    ContentShape.DefaultContainer.add(diagElem);
    return true;
  }

  public virtual bool removeDiagramElement(IDElement diagElem)
  {
    return ContentShape.DefaultContainer.remove(diagElem);
  }

  public override Point getChildOffset(IDElement de)
  {
    return ContentShape.Location;
  }

  /// <summary>
  /// On first access this builds the content shape with the inner-node style, the layout from
  /// createContentContainerLayout (XYLayout by default) and ACCEPT_SIZE. It then sets the preferred
  /// size from ContentPreferredSize, 70×30 by default.
  /// </summary>
  public ContainerNodeShape ContentShape
  {
    get
    {
      if (m_contentShape == null)
      {
        ContainerNodeShape contentShape = new ContainerNodeShape();
        contentShape.Style = StyleFactory.Instance.createInnerNodeStyle();
        contentShape.DefaultContainer = new SimpleLayoutableShapeContainer(contentShape, createContentContainerLayout(), LCFlags.ACCEPT_SIZE);
        // Assigning through the setter also registers the shape as a diagram element container.
        ContentShape = contentShape;
        ContentShape.PreferredSize = ContentPreferredSize;
      }
      return m_contentShape;
    }
    protected set
    {
      m_contentShape = value;
      registerDiagramElementContainer(m_contentShape);
    }
  }

  protected virtual IShapeLayout createContentContainerLayout()
  {
    return new XYLayout();
  }

  protected virtual Size ContentPreferredSize
  {
    get
    {
      return new Size(70, 30);
    }
  }

}
}
