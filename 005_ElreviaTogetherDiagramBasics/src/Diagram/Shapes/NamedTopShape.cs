/*
 * Serves as a base for top-level diagram nodes that show a name label. The constructor builds a
 * centred multi-line text shape with 5-pixel side margins and, by default, a name editor bound to
 * it. On each updateView the label text is resolved from the element reference and word wrap
 * follows the "Diagram.NodesLabelsWrap" option before the base update runs. The label also bounds
 * the background box in caption background modes, and its colour and style state reflect the
 * element's "@url" and "@__req" properties.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;

#region VSCode dependencies

using Elrevia.Together.DrawingSurface;
using System.Collections.Specialized;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram.Util;

#endregion

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes {
public abstract class NamedTopShape : TopShape {

    public NamedTopShape(Reference reference, IDiagramElement parent) : this( reference, parent, true ) {}

    /// <summary>
    /// With defaultNameInplace false no name editor is created, so NameInplace stays null until a
    /// subclass sets it.
    /// </summary>
    public NamedTopShape(Reference reference, IDiagramElement parent, bool defaultNameInplace)
                          : base( reference, parent ) {
      myNameLabel = new MultiTextShape();
      myNameLabel.UsePreferredHeightAsMinimum = true;
      myNameLabel.Alignment = System.Drawing.StringAlignment.Center;
      myNameLabel.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createNameStyle();
      myNameLabel.LeftTextMargin = 5;
      myNameLabel.RightTextMargin = 5;

      if( defaultNameInplace ) {
        NameInplace = new NameShapeInplace(this, NameLabelShape);
      }
    }

    /// <summary>
    /// An element found through InplacePropertyName supplies its own editor first; the name editor
    /// is used only when none is found.
    /// </summary>
    public override IShapeInplace BaseShapeInplace {
      get {

        IDiagramElement diagramel = DEUtil.GetReferencedPropertyElement(this, InplacePropertyName);
        if (diagramel != null) {
          return diagramel.BaseShapeInplace;
        }
        else {
          return NameInplace;
        }
      }
    }

    /// <summary>
    /// Only a point inside the visible name label yields an editor; any other point gives null.
    /// </summary>
    public override IShapeInplace getShapeInplace(System.Drawing.Point p) {
      if( NameLabelShape.containsPoint( p.X, p.Y, VisibleRequest.Visible ) ) {
        return NameInplace;
      }

      return null;
    }

    public override void updateView() {
      setNameLabelText();

      // Wrapping is left unchanged when the option is absent.
      Object wrapOption = Diagram.getOption("Diagram.NodesLabelsWrap");
      if( wrapOption != null ) {
        updateWrap((bool)wrapOption);
      }

      base.updateView();
    }

    protected virtual string resolveNameLabelText() {
      return InplaceUtils.getNameInplaceString(ElementReference);
    }

    /// <summary>
    /// Appends the current name label text to the labels the base class collects.
    /// </summary>
    public override StringCollection getLabelCollection() {

      System.Collections.Specialized.StringCollection texts = base.getLabelCollection();
      texts.Add(NameLabelShape.Text);

      return texts;
    }

    protected virtual void setNameLabelText() {
      NameLabelShape.Text = resolveNameLabelText();
    }

    protected virtual void updateWrap( bool wrapLabel ) {
      NameLabelShape.WordWrap = wrapLabel;
    }

// ---- > properties --------------------

    public override System.Drawing.Rectangle BackgroundBox {
      // In "Caption" and "CaptionAndCompartments" modes the box keeps its origin and width but
      // ends LAYOUT_GAP below the name label; e.g. a top at y=10 and a label bottom at 40 give a
      // height of 30 plus the gap.
      get { 
        System.Drawing.Rectangle res = base.BackgroundBox;
        if (BackgroundAreaValue == "Caption" || BackgroundAreaValue == "CaptionAndCompartments") {
           res = new System.Drawing.Rectangle( res.X, res.Y, 
             res.Width,
             NameLabelShape.DisplayBox.Bottom - res.Y + TopShape.LAYOUT_GAP
           );
        }
        return res;
      }
    }

    protected override void setHyperlinkStyle() {
      if( Diagram.getOption("NoHyperlinksToShow") != null ) {
        return;
      }

      string url = ( (PropertyMap)ElementEntity).getPropertyValue( "@url" );
      if( url != null && url.Trim().Length > 0 ) {
        NameLabelShape.Style.ForegroundColor = System.Drawing.Color.Blue;
        NameLabelShape.Style.fixState( StyleStates.HYPERLINK );
      } else {
        NameLabelShape.Style.cancelState( StyleStates.HYPERLINK );
      }
    }

    protected override void setRequirementStyle() {
      string reqIds = ( (PropertyMap)ElementEntity).getPropertyValue( "@__req" );
      if( reqIds != null && reqIds.Trim().Length > 0 ) {
        NameLabelShape.Style.ForegroundColor = System.Drawing.Color.Green;
        NameLabelShape.Style.fixState( StyleStates.REQUIREMENT );
      } else {
        NameLabelShape.Style.cancelState( StyleStates.REQUIREMENT );
      }
    }

    /// <summary>
    /// When NO_CHILDS is set, no children are drawn through this shape at all.
    /// </summary>
    protected override void putChildren( ILayerSet ls, IDrawingGraphics g, int parentLayer ) {
      // Children are drawn only when NO_CHILDS is clear in the graphics mode.
      if( ( g.Mode & PaintMode.NO_CHILDS ) == 0 ) {
        base.putChildren( ls, g, parentLayer );
      }
    }

    public MultiTextShape NameLabelShape {
      get {
        return myNameLabel;
      }
      set {
        myNameLabel = value;
      }
    }

    protected IShapeInplace NameInplace {
      get {
        return myNameInplace;
      }
      set {
        myNameInplace = value;
      }
    }

    private IShapeInplace myNameInplace;
    private MultiTextShape myNameLabel;
}
}
