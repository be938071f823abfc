/*
 * Defines a container shape that holds child diagram elements without arranging them, and a
 * combined fragment frame built on it. NoLayoutShape creates a container with the size, location
 * and delegate-layout flag bits, and its add and remove calls are where CombinedFragmentViewmap
 * sends children. CombinedFragmentShape adds a pentagon that shows the _operators property, a
 * thick transparent style and a single left-side link handle. It also reports its own location as
 * every child's offset.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Resources;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class NoLayoutShape : TopShape
    {
        private SimpleLayoutableShapeContainer myNoLayoutContainer;

        public NoLayoutShape(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {   // LCFlags.SIZE             = 1<<0;     
		    // LCFlags.LOCATION         = 1<<1;     
		    // LCFlags.DELEGATELAYOUT   = 1<<4;     
		
            myNoLayoutContainer = new SimpleLayoutableShapeContainer(this, null, (LCFlags)(1 << 4 | 1 << 1 | 1 << 0));

            myNoLayoutContainer.Insets = new Insets(0, 0, 0, 0);
            this.addShapeContainer(NoLayoutContainer, true);
            // The container is registered both as a shape container and as the holder of child
            // diagram elements, the same container that addDiagramElement fills.
            registerDiagramElementContainer(this, NoLayoutContainer);

            LayoutRoot = false;
        }

        /// <summary>
        /// Always reports a user-set size and ignores assignments.
        /// </summary>
        public override Boolean UserSize
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns true unconditionally, whereas removal passes on the container's own result.
        /// </summary>
        public Boolean addDiagramElement(IDiagramElement diagElem)
        {
            myNoLayoutContainer.add(diagElem);
            return true;
        }

        public Boolean removeDiagramElement(IDiagramElement diagElem)
        {
            return myNoLayoutContainer.remove(diagElem);
        }

        protected ILayoutableShapeContainer NoLayoutContainer
        {
            get
            {
                return myNoLayoutContainer;
            }
        }
    }

    /// <summary>
    ///  This class handles combined fragments.
    /// </summary>

    public class CombinedFragmentShape : NoLayoutShape, WithPentagonElement
    {
        private TextShape pentagon;
        public CombinedFragmentShape(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
            DefaultContainer.Insets = new Insets(1, 1, 1, 1);
            // Turns LayoutRoot back on after the base constructor set it to false, so the fragment
            // frame is a layout root while a bare NoLayoutShape is not.
            LayoutRoot = true;

            // PENTAGON
            pentagon = new PentagonShape();
            pentagon.PaintLayerShift += 1;
            DefaultContainer.add(pentagon);

            // Preferred size 
            PreferredSize = new Size(50, 40);
            MinimumSize = new Size(0, 0);
            MaximumSize = new Size(9000, 90000);
        }

        protected override bool AllowRoundCorners
        {
            get
            {
                return true;
            }
        }

        private class CombinedFragmentStyle : DynamicShapeStyle
        {
            /// <summary>
            /// Built once in the static constructor and returned by getInitialState for every
            /// instance; it sets a line width of 2 and a transparent background.
            /// </summary>
            private static Hashtable table;

            static CombinedFragmentStyle()
            {
                table = new Hashtable(3, 1F);
                table[ShapeStyleProperties.LineWidth] = 2F;
                table[ShapeStyleProperties.BackColor] = Color.Transparent;
            }

            protected override Hashtable getInitialState()
            {
                return table;
            }

            public CombinedFragmentStyle()
            {
            }
        }

        protected override ShapeStyle createStyle()
        {
            return new CombinedFragmentStyle();
        }


        public override int Level
        {
            get
            {
                return 2;
            }
        }

        public override System.Drawing.Point getChildOffset(Reference child)
        {
            // Every child gets the fragment's own Location as its offset, whatever the child
            // reference.
            return Location;
        }

        // methods form the interface WithPentagonElement

        public INodeShape getPentagonNode()
        {
            return pentagon;
        }

        protected override void doSpecificUpdate()
        {
            base.doSpecificUpdate();
            setPentagonText();
        }

        private void setPentagonText()
        {
            string name = ((PropertyMap)ElementEntity).getPropertyValue("_operators");
            // Expects _operators to be non-null, since Equals is called on it; an event of
            // category 3 is raised only when the text differs, and before the new text is
            // assigned.
            if (!(name.Equals(pentagon.Text)))
            {
                updateEventCategory(3);
            }
            pentagon.Text = name;
        }

        public override StringCollection getLabelCollection()
        {
            StringCollection names = base.getLabelCollection();
            // Appends the pentagon text after whatever labels the base collection supplies.
            names.Add(pentagon.Text);
            return names;
        }

        protected override void createLinkHandles(ArrayList selfHandles)
        {
            // Adds only this one left-aligned handle, with 10 dynamic positions, and does not call
            // the base method.
            CreateLinkHandle handle = new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.PA_LEFT);
            handle.PosiiblePositions = 10;
            handle.DynamicPosition = true;
            selfHandles.Add(handle);
        }
    }
}
