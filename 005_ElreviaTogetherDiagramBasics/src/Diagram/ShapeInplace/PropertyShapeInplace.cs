using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Inspector;

using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

namespace Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace
{

  /// <summary>
  /// A shape inplace which sets the property value.
  /// </summary>
  public class PropertyShapeInplace : IShapeInplace
  {

    public PropertyShapeInplace (IDiagramElement diagel, INodeShape shape, string propName)
      : this (diagel, shape, "TextField", propName)
    {
    }

    public PropertyShapeInplace (IDiagramElement diagel, INodeShape shape,
                                 string type, string propName)
       : this (diagel, shape, type, propName, null)
    {
    }

    public PropertyShapeInplace(IDiagramElement diagel, INodeShape shape,
                                string type, string propName, IPropertyValueConverter converter)
    {
      myElement = diagel;
      myType = type;
      myShape = shape;
      myPropName = propName;
      myConverter = converter;
    }

    /// <summary>
    /// Used by the controller to indicate the edit value.
    /// </summary>
    /// <param name="newValue">new value entered</param>
    public virtual void OnEditFinished (string newValue)
    {
      string old_value = Text;
      // An empty old value always triggers a set, even when the new value is also empty, so the
      // check and its message still run.
      if (old_value == null || old_value.Length == 0 || !old_value.Equals (newValue))
      {
        InplaceUtils.setPropertyValue (Reference, PropertyName, newValue, PropertyConverter);
      }
    }

    /// <summary>
    /// Returns the name of property this shape inplace is setting.
    /// </summary>
    public virtual string PropertyName
    {
      get { return myPropName; }
    }

    /// <summary>
    /// Returns the displayed value of the property this shape inplace sets.
    /// </summary>
    public virtual string Text
    { 
      get
      {
        // Read from the entity, not the reference, so reference-level properties are not shown
        // here.
        string value = ((PropertyMap) Reference.getEntity()).getPropertyValue (PropertyName);
        // A converter can hide a value: ExcludeConverter shows null for its excluded value, which
        // then counts as empty.
        return (PropertyConverter == null) ? value : PropertyConverter.ConvertToDisplayValue(value);
      }
    }

    /// <summary>
    /// Returns the tool tip for this inplace (null).
    /// </summary>
    public virtual string ToolTip
    {
      get { return null; }
    }

    /// <summary>
    /// Returns the shape bounds.
    /// </summary>
    public virtual Rectangle Bounds
    {
      // Assumes the shape also implements IVisibleObject; the cast throws otherwise.
      get { return ((IVisibleObject) myShape).DisplayBox; }
    }

    /// <summary>
    /// Returns the font of the shape style.
    /// </summary>
    public virtual Font Font
    {
      get { return myShape.Style.Font; }
    }

    public string Type
    {
      get { return myType; }
      set { myType = value; }
    }

    public Reference Reference
    {
      get { return myElement.ElementReference; }
    }

    public IDiagramElement Element
    {
      get { return myElement; }
    }

    public Entity Entity
    {
      get { return myElement.ElementEntity; }
    }
    
    /// <summary>
    /// The setter takes any IShape, while Font still needs the shape passed to the constructor as
    /// an INodeShape.
    /// </summary>
    public virtual IShape Shape
    {
      get { return myShape; }
      set { myShape = value; }
    }

    protected IPropertyValueConverter PropertyConverter
    {
      get { return myConverter; }
      set { myConverter = value; }
    }

    protected string myPropName;
    protected string myType;
    protected IShape myShape;
    protected IDiagramElement myElement;
    protected IPropertyValueConverter myConverter;
  }


  /// <summary>
  /// A shape inplace which sets the comma separated values of a multi-valued property.
  /// </summary>
  public class MultiPropertyShapeInplace : PropertyShapeInplace
  {
    public MultiPropertyShapeInplace (IDiagramElement diagel, INodeShape shape, string propName)
      : this (diagel, shape, "TextField", propName)
    {
    }

    public MultiPropertyShapeInplace (IDiagramElement diagel, INodeShape shape, string type,
                                      string propName)
      : this (diagel, shape, type, propName, null)
    {
    }

    public MultiPropertyShapeInplace(IDiagramElement diagel, INodeShape shape, string type,
                                     string propName, IPropertyValueConverter converter)
      : base (diagel, shape, type, propName, converter)
    {
    }

    /// <summary>
    /// Used by the editcontroller to indicate the edit value.
    /// </summary>
    /// <param name="newValue">new value entered</param>
    public override void OnEditFinished (string newValue)
    {
      string old_value = Text;
      // Text here is the joined list, so this compares the typed text against the whole comma
      // separated value.
      if (old_value == null || old_value.Length == 0 || !old_value.Equals (newValue))
      {
        InplaceUtils.setMultiPropertyValue (Reference, PropertyName, newValue, PropertyConverter);
      }
    }

    public override string Text
    {
      get
      {
        return InplaceUtils.getMultiPropertyValue(Reference.getEntity(), PropertyName, PropertyConverter);
      }
    }
  }

	/// <summary>
  /// A subclass of PropertyShapeInplace that only
  /// changes the texts on which the editor is initialized
  /// and the output given when finishing the editing. 
  /// </summary>
	public class NameShapeInplace : PropertyShapeInplace
  {
    /// <summary>
    /// Creates a new instance of the inplace editor.
    /// </summary>
    /// <param name="diagel"></param>
    /// <param name="shape"></param>
    public NameShapeInplace (IDiagramElement diagel, NodeShape shape)
      : base (diagel, shape, "$name")
    {
    }

    /// <summary>
    /// Used by the editcontroller to indicate the edit value.
    /// </summary>
    /// <param name="newValue">new value entered</param>
    public override void OnEditFinished (string newValue)
    {
      // Text shows the alias when one exists, so an edit is compared against and saved to the
      // alias, not the name.
      string old_value = Text;
      if (old_value == null || old_value.Length == 0 || !old_value.Equals (newValue))
      {
        InplaceUtils.setNameInplaceString (Reference, newValue);
      }
    }

    /// <summary>
    /// Returns the alias of the element or, if there is none, its name.
    /// </summary>
    public override string Text
    {
      get
      {
        return InplaceUtils.getNameInplaceString (Reference);
      }
    }
  }
}
