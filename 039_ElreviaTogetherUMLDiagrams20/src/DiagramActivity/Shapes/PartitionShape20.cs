/*
 * Draws an activity partition (swimlane) as a name label stacked with a slider stack container
 * that holds the partition's child elements. The "$orientation" property sets the direction of
 * both the slider box and the outer stack, and the label runs perpendicular to the lanes. When
 * painted, children are clipped to the partition's display box by a pair of paint callbacks that
 * save and restore the clip through a shared field. When selected and bit 0 of the graphics mode
 * is clear, an inset border is drawn with a replaceable selection pen.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Util;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System;
using Elrevia.Together.DrawingSurface.Handles;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class PartitionShape20 : LayoutableContainerTopShape
    {
        /// <summary>
        /// A shared static pen used whenever no custom SelectionPen has been set.
        /// </summary>
        private static readonly Pen myDefaultSelectionPen = new Pen(TopShape.SelectionColor, 2);
        private bool myIsHorizontal = true;
        private Rectangle myOldClip;
        private SliderStackContainerShape myPartitionBox;
        private Pen mySelectionPen = null;

        public PartitionShape20(Reference reference, IDiagramElement parent) : base(reference, parent)
        {
            // Only the exact value "horizontal" gives a horizontal partition; a missing value or
            // any other value gives a vertical one.
            myIsHorizontal = "horizontal" == reference.getPropertyValue("$orientation");
            NameLabelShape.IsHorizontal = !myIsHorizontal;
            NameLabelShape.Style.NeedDrawBorder = true;
            NameLabelShape.Style.LineWidth = 2;
            NameLabelShape.Style.fixState("constr");
            NameLabelShape.UsePreferredHeightAsMinimum = false;
            NameLabelShape.UsePreferredHeightAsMinimum = false;
            NameLabelShape.TextColor = Color.Crimson;
            NameLabelShape.WordWrap = false;

            // Uses the same orientation as the partition, so its sliders split child lanes along
            // that axis.
            myPartitionBox = new SliderStackContainerShape(myIsHorizontal, 0, LCFlags.DIMCHANGE | LCFlags.POSCHANGE);
            myPartitionBox.Transparent = true;
            myPartitionBox.SliderCreated += new SliderCreated(PartitionBox_SliderCreated);
            myPartitionBox.SplitedChanged += new ShapeBoxesChanged(PartitionBox_SplitedChanged);


            // The outer stack runs opposite to the partition box, and USEEXTRASPACE lets the box
            // take all space the label leaves over.
            DefaultContainer = new SimpleLayoutableShapeContainer(this, new StackLayout(!myIsHorizontal), LCFlags.NONE);
            DefaultContainer.add(NameLabelShape);
            DefaultContainer.add(myPartitionBox, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));

            // Child diagram elements are managed inside myPartitionBox, which addDiagramElement
            // and removeDiagramElement also use directly.
            registerDiagramElementContainer(myPartitionBox);

            LayoutRoot = false;
            Movable = true;

            Transparent = true;
        }

        /// <summary>
        /// Reports one level lower than the base class computes.
        /// </summary>
        public override int Level => base.Level - 1;

        protected override ShapeStyle createStyle()
        {
            return new PartitionStyle();
        }

        protected override void doSpecificUpdate()
        {
            // Child lanes are reordered by Y and then X position on each update before the change
            // is signalled.
            myPartitionBox.DefaultContainer.sort(ShapeYXPositionComparer.Instance);
            changed(2);
        }

        /// <summary>
        /// Empty override, so the base class's wrap handling never runs and the label keeps
        /// WordWrap false from the constructor.
        /// </summary>
        protected override void updateWrap(bool wrapLabel)
        {
        }

        public override Point getChildOffset(Reference child)
        {
            // Every child is offset by the partition box location, whatever the child reference
            // is.
            Point loc = myPartitionBox.Location;
            return loc;
        }

        public override bool addDiagramElement(IDiagramElement diagel)
        {
            // The element is always accepted and given extra space in the stack.
            myPartitionBox.DefaultContainer.add(diagel, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));
            return true;
        }

        public override bool removeDiagramElement(IDiagramElement diagel)
        {
            return myPartitionBox.DefaultContainer.remove(diagel);
        }

        internal ContainerNodeShape getContentShape()
        {
            return myPartitionBox;
        }

        public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
            base.putPaint(ls, g, parentLayer);
            // Selection is drawn only when bit 0 of g.Mode is clear and the shape is selected.
            if (((g.Mode & 1) == 0) && Selected)
            {
                ls.put(new Paint(paintSelection), getPaintLayer(parentLayer));
            }
        }

        protected override void putChildren(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
            // The before and after callbacks share myOldClip, so they must run as a pair around
            // the children; otherwise the saved clip is overwritten or never restored.
            ls.put(new Paint(paintBeforeChildren), getPaintLayer(parentLayer));
            base.putChildren(ls, g, parentLayer);
            ls.put(new Paint(paintAfterChildren), getPaintLayer(parentLayer));
        }

        private void paintBeforeChildren(IDrawingGraphics g)
        {
            myOldClip = g.GetClip();
            // Children that extend past the partition are clipped to its display box.
            g.IntersectClip(DisplayBox);
        }

        private void paintAfterChildren(IDrawingGraphics g)
        {
            g.SetClip(myOldClip);
        }

        protected virtual void paintSelection(IDrawingGraphics g)
        {
            GeomFigure.paintHighlightBorder(g, getSelectionBounds(), SelectionPen);
        }

        private Rectangle getSelectionBounds()
        {
            Rectangle r = DisplayBox;
            // The offset is negative, so the border moves inward. With the default 2-pixel pen the
            // offset is -3, and a DisplayBox of (10,10,100,50) becomes (13,13,94,44).
            int offset = -1 - (int)SelectionPen.Width;
            return new Rectangle(r.X - offset, r.Y - offset, r.Width + 2 * offset, r.Height + 2 * offset);
        }

        protected override IList createSelfHandles()
        {
            // Returns an empty list, so the partition gets no resize or other handles of its own.
            return new ArrayList();
        }

        private void PartitionBox_SplitedChanged(INodeShape top, INodeShape bottom)
        {
            // After a slider moves, both neighbouring lanes are marked user-sized so that the
            // layout keeps their new sizes.
            top.UserSize = true;
            bottom.UserSize = true;
        }

        private void PartitionBox_SliderCreated(SliderHandle handle)
        {
            handle.Type = "Resize_Element";
        }

        internal Pen SelectionPen
        {
            get
            {
                // Setting the property to null restores the shared default pen.
                if (mySelectionPen == null)
                {
                    return myDefaultSelectionPen;
                }
                else
                {
                    return mySelectionPen;
                }
            }
            set
            {
                mySelectionPen = value;
            }
        }

        internal void highlightName(bool on)
        {
            // When on, the label is drawn with the TextColor set in the constructor; when off,
            // that color is not used.
            NameLabelShape.UseSpecifiedTextColor = on;
        }

        #region Inner classes

        private class PartitionStyle : DynamicShapeStyle
        {
            static private Hashtable table;

            static PartitionStyle()
            {
                // Capacity 3 with load factor 1 fits the two entries below. The table is static
                // and shared by all partitions.
                table = new Hashtable(3, 1);
                table[ShapeStyleProperties.DrawShadow] = false;
                table[ShapeStyleProperties.LineWidth] = 2.0f;
            }

            protected override Hashtable getInitialState()
            {
                return table;
            }
        }
        #endregion
    }
}
