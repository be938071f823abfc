/*
 * Draws a model link as an orthogonal diagram link. At construction, filled arrow decorations are
 * set from the model's link-direction property: an end arrow for any non-null value, plus a start
 * arrow when the direction is bidirectional. Colors come from the model for each element state.
 * Selection applies the Selected colors and a thicker line as a named style state, which is
 * cancelled again on deselection. Child elements aren't supported.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Drawing;

namespace Branetec.Studio.LBVis
{
    /// <summary>
    /// Custom representation for link in the drawing
    /// </summary>
    public class LBLinkShape : DiagramLinkShape, ILBElement
    {
        /// <summary>
        /// Stays -1 only until the constructor stores the model id; the colors and the direction
        /// are looked up by it.
        /// </summary>
        private int myModelId = -1;

        public LBLinkShape(int id, int modelId, IDElement parent, IDElement source,
                           IDElement dest)
            : base(id, parent, source, dest)
        {
            myModelId = modelId;
            // set end decorations on the line
            string linkDir = Model.getProperty(myModelId, LBModelProperties.LinkDir);
            // A null direction leaves the default decorations; any other value, SourceToDest
            // included, gets the end arrow.
            if (linkDir != null)
            {
                // custom decor (filled arrow)
                AutomaticArrowDecor arrow = new LBArrow(true);
                arrow.setFilled(true);
                LinkStyle.AutomaticEndDecoration = arrow;
                switch (linkDir)
                {// add another arrow if bidirectional
                    case LBLinkDirection.Bidirectional:
                        AutomaticArrowDecor arrowStart = new LBArrow(false);
                        arrowStart.setFilled(true);
                        LinkStyle.AutomaticStartDecoration = arrowStart;
                        break;
                }
            }
        }

        #region IDElement Members

        public override string Kind
        {
            get { return LBElementKind.Link; }
        }

        public override bool Orthogonal
        {
            get { return true; }
        }

        public override bool SmoothAngles
        {
            // Smoothing is on whenever the diagram has a non-null "SmoothedLines" option, whatever
            // its value.
            get { return Diagram.getOption("SmoothedLines") != null; }
        }

        #endregion IDElement Members

        private ILBModel Model
        {
            // The owning diagram must be an LBDiagram, or this cast throws.
            get { return ((LBDiagram)Diagram).Model; }
        }

        #region ILBElement

        public int ModelId
        {
            get { return myModelId; }
        }

        /// <summary>
        /// Always throws NotSupportedException, so callers must not give a link child elements.
        /// </summary>
        public void addChildElement(IDElement child)
        {
            // decor arrows are LeafShape, so they don't use children
            throw new NotSupportedException();
        }

        public void removeChildElement(IDElement child)
        {
            throw new NotSupportedException();
        }

        #endregion ILBElement

        /// <summary>
        /// Update the shape style based on the version in the model
        /// </summary>
        protected override void updateStyle()
        {
            // Normal-state colors from the model; FOREGROUND is fixed afterwards as a style state.
            Style.ForegroundColor = Color.FromArgb(Model.getForeground(
                                                       myModelId, LBElementState.Normal));
            Style.BackgroundColor = Color.FromArgb(Model.getBackground(
                                                       myModelId, LBElementState.Normal));
            Style.fixState(StyleStates.FOREGROUND);
        }

        /// <summary>
        /// Update the shape style based on the version in the model
        /// </summary>
        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);
            // "LBLinkSelected" is the state name that OnStateChanged fixes on selection and
            // cancels on deselection, so both calls must use the same name.
            OnStateChanged(selected, LBElementState.Selected, "LBLinkSelected");
        }

        internal void OnStateChanged(bool state, int stateId, string stateName)
        {
            if (state)
            {
                Style.ForegroundColor = Color.FromArgb(Model.getForeground(
                                                           myModelId, stateId));
                Style.BackgroundColor = Color.FromArgb(Model.getForeground(
                                                           myModelId, stateId));
                Style.LineWidth = 2f; // make line thicker
                Style.fixState(stateName);
            }
            else
            {
                // Cancelling the named state drops the selection colors and line width set above.
                Style.cancelState(stateName);
            }
        }

        // auxiliary arrow
        private class LBArrow : AutomaticArrowDecor
        {
            public LBArrow(bool reverse)
                : base("LBLinkDecor", reverse, 22, 12, 11)
            {
            }

            protected override PointF[] createPolygon(PointF p, float mainAngle)
            {
                // Four points: the tip p, two points at OuterRadius back from the tip at mainAngle
                // + 180 minus and plus ArrowAngle, and p again to close the outline.
                PointF[] pts = new PointF[4];

                pts[0] = p;
                pts[1] = getPointRelative(p, OuterRadius, mainAngle + 180 - ArrowAngle);
                pts[2] = getPointRelative(p, OuterRadius, mainAngle + 180 + ArrowAngle);
                pts[3] = p;

                return pts;
            }

            public override PointF getLinkAttachPoint()
            {
                // The link line attaches at the decoration's myCenter.
                return myCenter;
            }
        }
    }
}
