/*
 * Shows a UML 2.0 state machine as a rounded rectangle that stacks its stereotype, name, a
 * separator line and a region box, and registers the diagram's viewmaps and tools. Child elements
 * are routed by metaclass: regions into the region box, entry and exit points into a container
 * over the border, transition links into a link container, the rest to the base class. Removal
 * tries the same containers before falling back to the base. getChildOffset supplies the matching
 * coordinate origin for each kind. DiagramProvider ties model kinds to the small viewmaps at the
 * end, each building one shape type.
 */
using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using static Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface.Handles;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes
{
    /// <summary>
    /// UML 2.0 State Machine Shape
    /// </summary>
    
    public class StateMachineShape20 : CompartmentContainerTopShape
    {
        /// <summary>
        /// Line drawn between the name label and the region box.
        /// </summary>
        private LineSeparatorShape separator;
        private CompartmentShape myIntTransBox;
        /// <summary>
        /// Stacks the regions vertically with sliders between them; its location is the origin for
        /// region coordinates.
        /// </summary>
        private SliderStackContainerShape myRegionBox;
        /// <summary>
        /// Holds entry and exit points on top of the border, with coordinates relative to this
        /// shape's location.
        /// </summary>
        private LayoutableShapeContainer myEntryExitPointContainer;
        private LayoutableShapeContainer myLinkContainer;

        public StateMachineShape20(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
            this.separator = new LineSeparatorShape();

            // Preferred starting size of 300 × 150, before any regions are added or the user
            // resizes the shape.
            this.PreferredSize = new Size(300, 150);

            this.myRegionBox = new SliderStackContainerShape(true, LCFlags.LC_DND | LCFlags.LC_LEADER);
            // Each slider the box creates gets the resize type, and each split change marks both
            // neighbors as user-sized; see the handlers at the end of the class.
            this.myRegionBox.SliderCreated += new SliderCreated(this.RegionBox_SliderCreated);
            this.myRegionBox.SplitedChanged += new ShapeBoxesChanged(this.RegionBox_SplitedChanged);
            this.registerDiagramElementContainer(this.myRegionBox);

            // Both extra containers are given a null layout and are registered on this shape
            // itself rather than on the region box.
            this.myEntryExitPointContainer = new SimpleLayoutableShapeContainer(this, null, (LCFlags)31);
            this.addShapeContainer(this.myEntryExitPointContainer);
            this.registerDiagramElementContainer(this, this.myEntryExitPointContainer);

            this.myLinkContainer = new SimpleLayoutableShapeContainer(this, null, LCFlags.LC_DND | LCFlags.LC_LEADER);
            this.addShapeContainer(this.myLinkContainer);
            this.registerDiagramElementContainer(this, this.myLinkContainer);

            //  Add to default container
            this.DefaultContainer.add(this.StereotypeShape);
            // Stereotype, name, separator and region box are stacked in the order they are added,
            // and only the region box takes the spare height.
            this.DefaultContainer.add(this.NameLabelShape);
            this.DefaultContainer.add(this.separator);
            this.DefaultContainer.add(this.myRegionBox,
                new Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));
        }

        protected override AbstractFigure createFigure()
        {
            return new RoundRectFigure(10, 10);
        }

        public override Point getChildOffset(Reference child)
        {
            // region child shape at x=0, y=0 relate to myRegionBox
            String metaclass = child.getUniqueName().getMetaclass();
            // For example, a region stored at (0, 0) is drawn at the region box's top-left corner.
            if ("Region20".Equals(metaclass))
            {
                return this.myRegionBox.Location;
            }

            // getChildOffset gets called during layoutRefresh of this (which can be
            // during open diagram), at this time this.DefaultContainer is not filled.
            // Check some pseudostates which differ from metaclass 
            // to identify regular pseudostates, which are located in myRegionBox
            if ("PseudoState20".Equals(metaclass))
            {
                // getChildOffset gets called during add to container, 
                // at this time this.DefaultContainer is empty
                string pseudo = child.getEntity().getPropertyValue("@$kind");
                // Other pseudostate kinds, such as initial or choice, fall through to the base
                // offset.
                if ("entryPoint".Equals(pseudo) || "exitPoint".Equals(pseudo))
                {
                    // This shape's own location is used because entry and exit points live in a
                    // container registered on the shape itself, not in the region box.
                    return this.Location;
                }
            }

            return base.getChildOffset(child);
        }

        public override bool addDiagramElement(IDiagramElement diagel)
        {
            bool result = false;
            String metaclass = diagel.getMetaclass();
            switch (metaclass)
            {
                case "Region20":
                    // Every region gets the extra-space constraint, so regions are stretched into
                    // the box's spare height.
                    myRegionBox.DefaultContainer.add(diagel,
                        new Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));
                    result = true;
                    break;
                case "PseudoState20":
                    // entry and exit point pseudostates had to be placed over the border in a separate shape container 
                    // because it is not possible to select and move connected controlpoint to move it along the border
                    String kind = ((PropertyMap)diagel.ElementEntity).getPropertyValue("@$kind");
                    // Other pseudostate kinds are not placed here, and the method returns false
                    // for them without asking the base class.
                    if ("entryPoint".Equals(kind) || "exitPoint".Equals(kind))
                    {
                        myEntryExitPointContainer.add(diagel);
                        result = true;
                    }
                    break;
                case "TransitionLink20":
                    myLinkContainer.add(diagel);
                    result = true;
                    break;
                default:
                    result = base.addDiagramElement(diagel);
                    break;
            }
            return result;
        }

        public override bool removeDiagramElement(IDiagramElement diagel)
        {
            bool result = false;
            String metaclass = diagel.getMetaclass();
            switch (metaclass)
            {
                case "Region20":
                    // Each case only reports whether that container held the element. Any false
                    // result, including metaclasses with no case, falls back to the base removal.
                    result = myRegionBox.DefaultContainer.remove(diagel);
                    break;
                case "PseudoState20":
                    result = myEntryExitPointContainer.remove(diagel);
                    break;
                case "TransitionLink20":
                    result =  myLinkContainer.remove(diagel);
                    break;
            }

            if (!result)
            {
                result = base.removeDiagramElement(diagel);
            }

            return result;
        }

        protected override void doSpecificUpdate()
        {
            // Reorders the regions in the box with ShapeYXPositionComparer, so the stack follows
            // the positions the regions were placed at.
            this.myRegionBox.DefaultContainer.sort(ShapeYXPositionComparer.Instance);
        }

        protected override void createLinkHandles(ArrayList selfHandles)
        {
            // Offers a single link-creation handle with horizontal alignment; no other link
            // handles are added here.
            selfHandles.Add(new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.HORIZONTAL));
        }

        /// <summary>
        /// After a slider moves, both neighboring nodes are marked as user-sized, so their sizes
        /// count as set by the user. The casts assume both nodes are diagram elements.
        /// </summary>
        void RegionBox_SplitedChanged(INodeShape top, INodeShape bottom)
        {
            ((IDiagramElement)top).UserSize = true;
            ((IDiagramElement)bottom).UserSize = true;
        }

        void RegionBox_SliderCreated(SliderHandle handle)
        {
            handle.Type = "Resize_Element";
        }
    }


    /// <summary>
    /// Registers, for the group it is given, the viewmap for each state diagram element kind, the
    /// $name labels for entry, exit and choice nodes, the transition link satellites, and the move
    /// tools for border points.
    /// </summary>
    internal class DiagramProvider : DiagramExtensionProvider
    {
        public DiagramProvider(string group)
            : base(group)
        {
            addViewmap("StateDiagram20", new Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes.DiagramViewmap());
            addViewmap("State20", new StateViewmap());
            addViewmap("StateMachine", new StateMachineViewmap());
            // Pseudostates are keyed by kind as rc:pseudostate:<kind>. Entry and exit points
            // referenced through rc:cpreference use the same Entry and Exit viewmaps as the
            // pseudostates.
            addViewmap("rc:pseudostate:initial", new InitialViewmap());
            addViewmap("rc:pseudostate:deephistory", new DeepHistoryViewmap());
            addViewmap("rc:pseudostate:shallowhistory", new ShallowHistoryViewmap());
            addViewmap("rc:pseudostate:join", new JoinViewmap());
            addViewmap("rc:pseudostate:fork", new ForkViewmap());
            addViewmap("rc:pseudostate:entryPoint", new EntryViewmap());
            addViewmap("rc:pseudostate:exitPoint", new ExitViewmap());
            addViewmap("rc:pseudostate:terminate", new TerminateViewmap());
            // Junction reuses the initial node's StartShape, and choice reuses the activity
            // diagram's DecisionViewmap.
            addViewmap("rc:pseudostate:junction", new JunctionViewmap());
            addViewmap("rc:pseudostate:choice", new Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes.DecisionViewmap());
            addViewmap("rc:cpreference:entryPoint", new EntryViewmap());
            addViewmap("rc:cpreference:exitPoint", new ExitViewmap());
            addViewmap("Region20", new RegionViewmap());
            addViewmap("FinalState20", new FinalViewmap());
            addViewmap("TransitionLink20", new TransitionLinkViewmap());

            addViewmap("InternalTransition20", new InternalTransitionViewmap());

            // Entry points, exit points and choices each get a separate satellite element that
            // shows their $name property.
            addSatelliteViewmap("$name", "rc:pseudostate:entryPoint", new PropertySatelliteViewmap("$name"));
            addSatelliteViewmap("$name", "rc:pseudostate:exitPoint", new PropertySatelliteViewmap("$name"));
            addSatelliteViewmap("$name", "rc:cpreference:entryPoint", new PropertySatelliteViewmap("$name"));
            addSatelliteViewmap("$name", "rc:cpreference:exitPoint", new PropertySatelliteViewmap("$name"));
            
            addSatelliteViewmap("$name", "rc:pseudostate:choice", new PropertySatelliteViewmap("$name"));
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "TransitionLink20", TransitionLinkViewmap.getSatelliteViewmaps());

            // On StateDiagram20, moving an entry or exit point of either reference kind uses
            // PerimeterDragToolFactory, which fits their placement over the state machine's
            // border.
            addToolFactory("Move_Node", "rc:pseudostate:entryPoint", "StateDiagram20",
                new PerimeterDragToolFactory());
            addToolFactory("Move_Node", "rc:pseudostate:exitPoint", "StateDiagram20",
                new PerimeterDragToolFactory());

            addToolFactory("Move_Node", "rc:cpreference:entryPoint", "StateDiagram20",
                new PerimeterDragToolFactory());
            addToolFactory("Move_Node", "rc:cpreference:exitPoint", "StateDiagram20",
                new PerimeterDragToolFactory());
        }
    }

    public class EntryViewmap : BaseViewmap
    {
        /// <summary>
        /// Each viewmap below ignores the view argument and returns a new shape of one fixed type.
        /// </summary>
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            return new EntryShape20(reference, parent);
        }
    }

    public class ExitViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            // Exit points use the entry circle crossed by two diagonals.
            return new ExitShape20(reference, parent);
        }
    }

    public class InitialViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            return new Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes.StartShape(reference, parent);
        }
    }

    public class TermianteViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            return new TerminateShape20(reference, parent);
        }
    }

    public class JunctionViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            // Same StartShape as InitialViewmap, so junctions and initial nodes are drawn alike
            // here.
            return new Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes.StartShape(reference, parent);
        }
    }

    public class DeepHistoryViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            // The flag is true for deep history and false in ShallowHistoryViewmap.
            return new Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes.HistoryShape(reference, parent, true);
        }
    }

    public class ShallowHistoryViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            return new Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes.HistoryShape(reference, parent, false);
        }
    }

    public class ForkViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            // Fork and join both draw the same SyncBarShape.
            return new Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes.SyncBarShape(reference, parent);
        }
    }

    public class JoinViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            return new Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes.SyncBarShape(reference, parent);
        }
    }

    public class FinalViewmap : BaseViewmap
    {
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            return new Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes.EndShape(reference, parent);
        }
    }
}
