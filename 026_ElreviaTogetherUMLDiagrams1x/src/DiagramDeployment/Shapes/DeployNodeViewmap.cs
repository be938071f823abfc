/*
 * Draws deployment nodes as cubes. The viewmap creates a DeployNodeShape for top-level nodes and
 * forwards child add and remove calls to it. The shape stacks a registration mark, the stereotype,
 * the underlined name, a collapsible explanation and the content area. NodeTranslator converts
 * between the displayed "name:type" label and the $name, $type and @stereotype properties.
 * NodeInplace applies edited label text back through it.
 */
using System;

using System.Collections.Specialized;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.ShapeLayout;

using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Shapes
{
  /// <summary>
  /// Viewmap for Node elements; the container calls assume the parent is always a DeployNodeShape.
  /// </summary>
  public class DeployNodeViewmap : MutableNodeViewmap
  {
    #region constructor
    public DeployNodeViewmap()
      : base()
    {
    }
    #endregion
    #region MutableNodeViewmap
    public override string getChildShapeView(
        IDiagramElement parent, Reference reference)
    {
      // Children are drawn in Top view only inside a parent in Top view; otherwise they are hidden
      // as Nothing.
      if ("Top" == parent.ShapeView)
      {
        return "Top";
      }
      else
      {
        return "Nothing";
      }
    }
    protected override IDiagramElement createTopShape(
        Reference reference, IDiagramElement parent)
    {
      return new DeployNodeShape(reference, parent);
    }
    #endregion
    #region container implementation
    public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
    {
      return ((DeployNodeShape)parent).addDiagramElement(child);
    }
    public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
    {
      return ((DeployNodeShape)parent).removeDiagramElement(child);
    }
    #endregion
  }
  /// <summary>
  /// Node shape. Layout order comes from the DefaultContainer adds in the constructor, and the
  /// content area takes any extra vertical space.
  /// </summary>
  public class DeployNodeShape : LayoutableContainerTopShape
  {
    /// <summary>
    /// Holds the $explanation text; it sits inside myExpandableShape, which is shown only while
    /// that text is non-empty.
    /// </summary>
    private MultiTextShape myExplanationShape;
    private ExpandableShape myExpandableShape;
    private IShapeInplace myExplInplace;

    public DeployNodeShape(Reference reference, IDiagramElement parent)
      : base(reference, parent)
    {
      // The name is underlined and the underline state is fixed, so style changes do not remove
      // it.
      NameLabelShape.Style.FontStyleUnderline = true;
      NameLabelShape.Style.fixState("underline", null);
      ((NodeShape)ContentShape).PreferredSize = new Size(85, 40);
      IResProvider lm = ResourcesAccess.ResManager.CallerResourceProvider();
      TextShape stereotypeShape = new TextShape();
      stereotypeShape.UsePreferredHeightAsMinimum = true;
      stereotypeShape.Style = StyleFactory.Instance.createStereotypeStyle();
      stereotypeShape.Alignment = StringAlignment.Center;
      // Device and execution-environment registrations get a localized «…» mark above the
      // stereotype; other nodes leave this text shape empty.
      if ("Device20" == ElementEntity.getPropertyValue("$registrationClass"))
      {
        stereotypeShape.Text = "<<" + lm.GetString("DeployNodeShape.DeviceMark") + ">>";
      }
      else if ("ExecutionEnvironment20" == ElementEntity.getPropertyValue("$registrationClass"))
      {
        stereotypeShape.Text = "<<" + lm.GetString("DeployNodeShape.ExecutionEnvironmentMark") + ">>";
      }
      myExplanationShape = new MultiTextShape();
      myExplanationShape.Style = StyleFactory.Instance.createMultiTextStyle();
      // The explanation section starts hidden and collapsed; doSpecificUpdate reveals it once an
      // explanation exists.
      myExpandableShape = new ExpandableShape(true, true);
      myExpandableShape.AutoExpand = false;
      myExpandableShape.Visible = false;
      myExpandableShape.Header.Style = StyleFactory.Instance.createExplanationStyle();
      ((TextShape)myExpandableShape.Header).Text = lm.GetString("DeployNodeShape.Explanation");
      myExpandableShape.ContentContainer.add(myExplanationShape);

      this.DefaultContainer.add(stereotypeShape);
      this.DefaultContainer.add(StereotypeShape);
      this.DefaultContainer.add(NameLabelShape);
      this.DefaultContainer.add(myExpandableShape);
      this.DefaultContainer.add(ContentShape,
          new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));
      // The name label edits through NodeInplace so that "name:type" text is split into
      // properties, and the explanation area edits $explanation as a text area.
      NameInplace = new NodeInplace(this, NameLabelShape);
      myExplInplace = new PropertyShapeInplace(this,
          myExpandableShape, "TextArea", "$explanation");
    }
    protected override bool AllowRoundCorners
    {
      get { return true; }
    }
    public override IShapeInplace getShapeInplace(Point p)
    {
      IShapeInplace i = base.getShapeInplace(p);
      // A point not claimed by the base shape falls to the explanation editor, but only while the
      // explanation section is visible.
      if (null == i && myExpandableShape.containsPoint(p.X, p.Y, VisibleRequest.VISIBLE)) i = myExplInplace;
      return i;
    }
    protected override AbstractFigure createFigure()
    {
      return new CubicFigure();
    }
    protected override void doSpecificUpdate()
    {
      setExplanationText();
    }
    private void setExplanationText()
    {
      // Null or empty explanation hides the section, so stale text is never displayed.
      string sValue = ElementEntity.getPropertyValue("$explanation");
      if (sValue != null && sValue.Length > 0)
      {
        myExpandableShape.Visible = true;
        myExplanationShape.Text = sValue;
      }
      else myExpandableShape.Visible = false;
    }
    protected override string resolveNameLabelText()
    {
      // Shows "name:type", as built by NodeTranslator.
      return NodeTranslator.getDisplayString(ElementEntity);
    }
    public override StringCollection getLabelCollection()
    {

      StringCollection sl = base.getLabelCollection();

      // Adds the explanation text to the base labels.
      sl.Add(myExplanationShape.Text);
      return sl;
    }
    protected override void OnSelected(bool selected)
    {
      base.OnSelected(selected);
      // Keeps the explanation section's selection state in step with the node.
      myExpandableShape.Selected = selected;
    }
  }

  public class NodeInplace : PropertyShapeInplace
  {
    public NodeInplace(IDiagramElement diagel, TextShape shape)
      : base(diagel, shape, null)
    { }
    public override void OnEditFinished(string newValue)
    {
      string oldText = Text;
      // Properties are written only when the old label is empty or the text actually changed, so
      // confirming an unchanged label writes nothing.
      if (oldText == null || oldText.Length == 0 || !oldText.Equals(newValue))
      {
        NodeTranslator.parseDisplayString(newValue, Reference);
      }
    }
    public override string Text
    {
      get
      {
        return ((TextShape)Shape).Text;
      }
    }
  }
  /// <summary>
  /// Converts between a node's label and its properties. A label is the name, then ":type" when a
  /// non-blank type is set.
  /// </summary>
  public class NodeTranslator
  {
    public static string getDisplayString(Entity entity)
    {
      System.Text.StringBuilder result = new System.Text.StringBuilder();
      string name = entity.getPropertyValue("$name");
      string type = entity.getPropertyValue("$type");
      result.Append(name);
      // For example, name "web" and type "Server" give "web:Server"; with a blank type the label
      // is just "web".
      if (type != null && type.Trim().Length > 0)
      {
        result.Append(":" + type);
      }
      return result.ToString();
    }
    public static void parseDisplayString(string display, Reference reference)
    {
      // Splits on every colon: "web:Server" sets $name "web" and $type "Server", while "a:b:c"
      // keeps only "b" as the type.
      string[] pair = display.Split(':');
      if (pair.Length > 0)
      {
        string name = pair[0];
        // A stereotype written in the name part is split off into @stereotype before the rest is
        // stored as the trimmed name.
        if (InplaceUtils.stereotypeIsPresent(name))
        {
          string[] nameAndStereotype = InplaceUtils.getNameAndStereotype(name);
          InplaceUtils.setPropertyValue(reference, "@stereotype", nameAndStereotype[0]);
          name = nameAndStereotype[1];
        }
        InplaceUtils.setPropertyValue(reference, "$name", name.Trim());
      }
      // Without a colon, $type is left unchanged rather than cleared.
      if (pair.Length > 1)
      {
        InplaceUtils.setPropertyValue(reference, "$type", pair[1].Trim());
      }
    }
  }

}
