using System.Drawing;
using System.Collections.Specialized;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;


namespace Elrevia.Together.Diagram.Shapes
{
   /// <summary>
   /// Top shape that contains a name label.
   /// </summary>
   public abstract class NamedTopShape : TopShape
   {

      /// <summary>
      /// The inplace edit.
      /// </summary>
      IShapeInplace nameInplace;

      /// <summary>
      /// The label of the shape.
      /// </summary>
      private MultiTextShape nameLabelShape;

      /// <summary>
      /// Returns the element's name.
      /// </summary>
      /// <returns>The element's name.</returns>
      protected abstract string getNameLabelText();

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="id">The shape's identifier.</param>
      /// <param name="parent">The shape's parent</param>
      public NamedTopShape(int id, IDElement parent)
         : base(id, parent)
      {
         // The label is created only after the base constructor has finished, so the base
         // constructor's virtual calls cannot reach it.
         nameLabelShape = new MultiTextShape();
         // Using the preferred height as the minimum keeps the text from being clipped vertically.
         nameLabelShape.UsePreferredHeightAsMinimum = true;
         nameLabelShape.Alignment = StringAlignment.Center;
         nameLabelShape.Style = StyleFactory.Instance.createNameStyle();
         nameLabelShape.LeftTextMargin = 5;
         nameLabelShape.RightTextMargin = 5;
      }
      public override IShapeInplace getShapeInplace(Point p)
      {
         // Inplace editing is offered only when the point hits the name label; elsewhere the
         // result is null.
         if (NameLabelShape.containsPoint(p.X, p.Y, VisibleRequest.COLLIDE_SHAPEMATIC))
         {
            return NameInplace;
         }
         return null;
      }
      public override IShapeInplace BaseShapeInplace
      {
         get
         {
            return NameInplace;
         }
      }

      #region Update
      /// <summary>
      /// When this view is attached or re-attached to a diagram element(updating environment),
      /// it will reset all it's dependent objects with content of the other just arrived.
      /// The hierarchy of shapes resets will be retrieved recursivelly using the <see cref="Shape.traverse"/> method.
      /// All last minute resets (after shape tree is built) should be triggered from here.
      /// </summary>
      public override void updateView()
      {
         // The label text is set and wrapped before the base update, so the base update and its
         // ViewChanged listeners see the new name.
         setNameLabelText();
         updateWrap();
         base.updateView();
      }
      #endregion
      public override INodeShape NameShape
      {
         get
         {
            return nameLabelShape;
         }
      }
      /// <summary>
      /// Returns the strings used for the node
      /// This is currenly only used for the autosize function.
      /// </summary>
      public override StringCollection getLabelCollection()
      {
         StringCollection stringList = base.getLabelCollection();
         stringList.Add(NameLabelShape.Text);
         return stringList;
      }

      /// <summary>
      /// Gets the label's text from the associated element and sets it's text.
      /// </summary>
      /// <see cref="getNameLabelText"/>
      protected void setNameLabelText()
      {
         NameLabelShape.Text = getNameLabelText();
      }

      /// <summary>
      /// Updates the wrapping of the name label; does nothing by default.
      /// </summary>
      protected virtual void updateWrap()
      {
      }

      ///<summary>
      /// includes the label to gradient background area
      ///</summary>
      public override Rectangle BackgroundBox
      {
         get
         {
            Rectangle bg = base.BackgroundBox;
            // For caption backgrounds the box is cut to end at the name label's bottom plus the
            // layout gap; for example with bg.Y 100 and label bottom 130 the height becomes 30.
            if (BackgroundAreaValue == "Caption" ||
                BackgroundAreaValue == "CaptionAndCompartments")
            {
               bg = new Rectangle(bg.X, bg.Y, bg.Width, NameLabelShape.DisplayBox.Bottom - bg.Y + LAYOUT_GAP);
            }
            return bg;
         }
      }

      #region Paint
      /// <override/>
      protected override void putChildren(ILayerSet ls, IDrawingGraphics g, int parentLayer)
      {
         // Children are skipped when bit 8 of the graphics mode is set.
         if ((g.Mode & PaintMode.NO_CHILDS) == 0)
         {
            base.putChildren(ls, g, parentLayer);
         }
      }
      #endregion

      #region Compartment Shape
      public MultiTextShape NameLabelShape
      {
         get { return nameLabelShape; }
         set { nameLabelShape = value; }
      }

      protected IShapeInplace NameInplace
      {
         get { return nameInplace; }
         set { nameInplace = value; }
      }
      #endregion
   }
}
