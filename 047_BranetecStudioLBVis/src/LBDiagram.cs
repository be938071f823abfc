/*
 * Diagram that holds the LB model, the drawing it is shown on and a layout flag. It also sets the
 * diagram's look: font, a horizontal WhiteSmoke-to-Beige gradient, and a 10-pixel dot grid that is
 * hidden but snaps. Updates run as a diagram batch through execute, which calls invokeUpdater to
 * apply either a delta or a total update from DiagramUpdater. The root node is an LBRootNode, so
 * the root itself can act as an ILBElement.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Shapes;
using Elrevia.Together.Diagram.Tools;


namespace Branetec.Studio.LBVis
{
    class LBDiagram : Elrevia.Together.Diagram.Diagram
    {
        private ILBDrawing myLBDrawing;
        private ILBModel myModel = null;
        private bool myNeedLayout;

        const bool SHOW_GRID = false;

        public LBDiagram()
        {
            Style.FontName = "Microsoft Sans Serif";
            Style.FontSizePX = 12;
            BackgroundColor = Color.WhiteSmoke;
            BackgroundColor2 = Color.Beige;
            GradientMode = LinearGradientMode.Horizontal;
            ShowGrid = SHOW_GRID;
            GridStyle = GridStyle.Dot;
            GridColor = Color.LightGray;
            GridSize = new Size(10, 10);
            /* Makes dot by dot moves more accurate to the mouse movements.
             * If a node can not be inside by one diagram position, then it
             * is now if the mouse has moved the slightest pixel it can be.
             */
            SnapToGrid = true;
        }
        internal ILBDrawing LBDrawing
        {
            get
            {
                return myLBDrawing;
            }
            set
            {
                myLBDrawing = value;
            }
        }
        public ILBModel Model
        {
            get
            {
                return myModel;
            }
            set
            {
                // remove any and all elements
                if (myModel != null)
                {
                    // The base diagram is reset only when a model was already set, so the first
                    // assignment keeps any content the diagram already has.
                    base.reset();
                }
                myModel = value;
            }
        }
        protected override void specificInit()
        {
            // Clears the field directly, bypassing the setter and its reset.
            myModel = null;
        }
        /* This function has the effect of stablishing the root node class
         * to LBRootNode instead of RootNode.
         */
        protected override Elrevia.Together.Diagram.Diagram.RootNode createRootNode()
        {
            return new LBRootNode(this, base.Container);
        }
        public ILBElement AsLBElement
        {
            get
            {
                // The cast holds because createRootNode returns an LBRootNode.
                return (ILBElement)RootDiagramNode;
            }
        }
        protected override ICollection getFilters(IDElement diagel)
        {
            // A new empty list for every element, so no filters apply.
            return new ArrayList();
        }
        public void update( bool deltaUpdate )
        {
            // deltaUpdate travels as the first element of the batch data array, which
            // invokeUpdater reads back and casts to bool.
            execute( new DiagramBatch( invokeUpdater ), deltaUpdate );
        }

        private void invokeUpdater( params object[] data )
        {
          bool deltaUpdate = (bool) data[0] ;
          // Any exception from the updater is swallowed, so callers of update never see a failure.
          try
          {
            if( deltaUpdate )
              DiagramUpdater.Instance.UpdateDelta( this ) ;
            else
              DiagramUpdater.Instance.UpdateTotal( this ) ;
          }
          catch( Exception )
          {
          }
        }
        /// <summary>
        /// Stored here only; nothing in this class reads or sets it.
        /// </summary>
        internal bool NeedLayout
        {
            get
            {
                return myNeedLayout;
            }
            set
            {
                myNeedLayout = value;
            }
        }

        private class LBRootNode : Elrevia.Together.Diagram.Diagram.RootNode, ILBElement
        {
            public LBRootNode(LBDiagram diagram, DiagramContainer container) :
                                  base(diagram, container)
            {}

            public int ModelId
            {
                get
                {
                    // The root has no model element, so it reports -1, the same id the link tool
                    // uses for elements without one.
                    return -1;
                }
            }

            /// <summary>
            /// Explicit interface members forward to the base RootNode's child methods.
            /// </summary>
            void ILBElement.addChildElement(IDElement b)
            {
                base.addChildElement(b);
            }

            void ILBElement.removeChildElement(IDElement b)
            {
                base.removeChildElement(b);
            }
        }
    }
}
