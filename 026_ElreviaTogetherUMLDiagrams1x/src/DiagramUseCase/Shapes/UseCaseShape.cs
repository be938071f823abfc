/*
 * Draws a use case as an ellipse holding a stereotype, a name label, an optional explanation area
 * and an extension point compartment, refreshed from the element's properties. doSpecificUpdate
 * reads $explanation through setExplanationText to show or hide the explanation area, and reads
 * $abstract to toggle an italic name. getShapeInplace falls back to an editor for the explanation
 * area, which targets that same $explanation property, and OnSelected forwards selection to that
 * area.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes 
{
  public class UseCaseShape : CompartmentContainerTopShape
  {
    MultiTextShape myExplanationShape;
    ExpandableShape myExpandableShape;
    IShapeInplace myExplInplace;

    public UseCaseShape(Reference reference, IDiagramElement parent) 
      :base(reference, parent, "$editor.usecase.stereotype")
    {
      myExplanationShape = new MultiTextShape();
      myExplanationShape.Style = 
        DrawingSurface.Shapes.StyleFactory.Instance.createMultiTextStyle();

      myExpandableShape = new ExpandableShape(true, true);
      myExpandableShape.Header.Style = StyleFactory.Instance.createExplanationStyle();
      // Starts hidden; setExplanationText makes it visible only when $explanation is non-empty.
      myExpandableShape.AutoExpand = false;
      myExpandableShape.Visible = false;
      myExpandableShape.Header.Text = ResManager.CallerResourceProvider().GetString("UseCaseShape.Explanation");
      myExpandableShape.ContentContainer.add(myExplanationShape);

      CompartmentShape extPointCompartment = new CompartmentShape(this, "Extension Point", true);
      extPointCompartment.Header.Text = ResManager.CallerResourceProvider().GetString("UseCaseShape.ExtensionPoints");
      ((TextShape)extPointCompartment.Header).Alignment = StringAlignment.Near;
      ((ExpandableShape)extPointCompartment).AutoExpand = true;
      ((ExpandableShape)extPointCompartment).AutoVisible = true;
      extPointCompartment.Visible = false;
      // The literal equals the value of DiagramCreateAction.CREATE_EXTENSION_POINT but is not tied
      // to it, so the two must change together.
      extPointCompartment.setActionHandle("$create_extension_point", GetAddToCompImage());
      
      // Registered under the same text that was passed to the compartment's constructor.
      this.registerCompartment(extPointCompartment, "Extension Point");

      DefaultContainer.add((IShape)StereotypeShape);
      DefaultContainer.add(NameLabelShape);
      DefaultContainer.add(myExpandableShape);
      
      DefaultContainer.add(extPointCompartment);

      // Built last because it wraps myExpandableShape and targets $explanation, the property that
      // setExplanationText displays.
      myExplInplace = new Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.PropertyShapeInplace(this, myExpandableShape, "TextArea", "$explanation");
    }

    public override IShapeInplace getShapeInplace(Point p)
    {
      IShapeInplace inplace = base.getShapeInplace(p);
      // Only when the base finds no editor does a hit inside the explanation area yield
      // myExplInplace, so base editors win where the two overlap.
      if (inplace == null && myExpandableShape.containsPoint(p.X, p.Y, VisibleRequest.ANY))
        inplace = myExplInplace;
      return inplace;
    }

    protected override Elrevia.Together.DrawingSurface.Shapes.Figure.AbstractFigure createFigure()
    {
      return new EllipseFigure();
    }

    protected override void doSpecificUpdate()
    {
      this.setExplanationText();

      // The stored $abstract text becomes one flag that drives both the italics and the ABSTRACT
      // style state, keeping the two in step.
      bool toRedraw = ViewmapUtil.convertFromString(((PropertyMap)this.ElementEntity).getPropertyValue("$abstract"));
      this.NameLabelShape.Style.FontStyleItalic = toRedraw;          
      
      if (toRedraw)
      {
        this.NameLabelShape.Style.fixState(StyleStates.ABSTRACT);
      }
      else
      {
        this.NameLabelShape.Style.cancelState(StyleStates.ABSTRACT);
      }
    }

    private void setExplanationText()
    {
      string value = ((PropertyMap)ElementEntity).getPropertyValue("$explanation");

      // Null and empty both hide the area; the previous text stays in myExplanationShape, and
      // getLabelCollection still reports it.
      if (value != null && value.Length > 0)
      {
        myExpandableShape.Visible = true;
        myExplanationShape.Text = value;
      }
      else
      {
        myExpandableShape.Visible = false;
      }
    }

    public override StringCollection getLabelCollection()
    {
      StringCollection strings = base.getLabelCollection();
      strings.Add(myExplanationShape.Text);
      return strings;
    }

    protected override void OnSelected(bool selected)
    {
      base.OnSelected(selected);
      myExpandableShape.Selected = selected;
    }
  }
}
