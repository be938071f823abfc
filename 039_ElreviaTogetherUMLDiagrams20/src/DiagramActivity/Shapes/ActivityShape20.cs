/*
 * Builds and maintains the diagram shape for a UML activity, routing each child diagram element
 * into one of several nested containers. The constructor assembles a header with the stereotype
 * and name above a content area. In frame notation that area holds a horizontal and a vertical
 * partition stack plus a free-form box; otherwise it holds only the free-form box.
 * addDiagramElement and removeDiagramElement pick the container from the child's meta category and
 * metaclass. Other children are grouped by the set of partitions they are associated with: each
 * distinct set gets its own container, created lazily and cached in myChildContainers, whose
 * bounds are the intersection of those partitions' content areas.
 */
using Elrevia.Together.UMLDiagrams20.DiagramActivity.Util;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class ActivityShape20 : LayoutableContainerTopShape
    {
        /// <summary>
        /// Maps a StringCollection of partition uins to the registered container for children
        /// associated with exactly that set of partitions; an empty collection maps to the default
        /// children box's own container.
        /// </summary>
        private Hashtable myChildContainers = new Hashtable();
        /// <summary>
        /// Fixed when the shape is built; switching notation needs a new shape, which
        /// ActivityViewmap requests on modify.
        /// </summary>
        private bool myUseFrameNotation = true;

        private LayoutableShapeContainer myParameterContainer;
        private LayoutableShapeContainer myLinkContainer;
        private SliderStackContainerShape myHPartitionBox;
        private SliderStackContainerShape myVPartitionBox;
        private ContainerNodeShape myDefaultChildrenBox;

        public ActivityShape20(Reference reference, IDiagramElement parent) : base(reference, parent)
        {
            // Frame notation is the default and is dropped only when the reference carries the
            // "$annotation_view" property; when it is dropped, both partition boxes stay null.
            myUseFrameNotation = !reference.hasProperty("$annotation_view");

            myParameterContainer = new SimpleLayoutableShapeContainer(this, null, LCFlags.ALL);
            base.addShapeContainer(myParameterContainer);

            myLinkContainer = new SimpleLayoutableShapeContainer(this, null, LCFlags.DND);
            base.addShapeContainer(myLinkContainer);

            ContainerNodeShape hContentContainer = null;
            ContainerNodeShape vContentContainer = null;

            if (UseFrameNotation)
            {
                myHPartitionBox = new SliderStackContainerShape(true, 0, LCFlags.DND);
                myHPartitionBox.Transparent = true;
                myHPartitionBox.SliderCreated += new SliderCreated(PartitionBox_SliderCreated);
                myHPartitionBox.SplitedChanged += new ShapeBoxesChanged(PartitionBox_SplitedChanged);
                myVPartitionBox = new SliderStackContainerShape(false, 0, LCFlags.DND);
                myVPartitionBox.Transparent = true;
                myVPartitionBox.SliderCreated += new SliderCreated(PartitionBox_SliderCreated);
                myVPartitionBox.SplitedChanged += new ShapeBoxesChanged(PartitionBox_SplitedChanged);

                // vBlankShape is a spacer sized from the name label of the first vertical
                // partition, so the horizontal partition box placed after it is shifted by that
                // header strip; hBlankShape below does the mirror job for the vertical box.
                BlankShape vBlankShape = new BlankShape(myVPartitionBox.DefaultContainer, false);
                hContentContainer = new ContainerNodeShape();
                hContentContainer.Style = StyleFactory.Instance.createInnerNodeStyle();
                hContentContainer.DefaultContainer = new SimpleLayoutableShapeContainer(hContentContainer, new StackLayout(true), LCFlags.None);
                hContentContainer.DefaultContainer.add(vBlankShape);
                // The partition box takes the extra space, while the spacer keeps only its
                // computed size.
                hContentContainer.DefaultContainer.add(myHPartitionBox, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));

                BlankShape hBlankShape = new BlankShape(myHPartitionBox.DefaultContainer, true);
                vContentContainer = new ContainerNodeShape();
                vContentContainer.Style = StyleFactory.Instance.createInnerNodeStyle();
                vContentContainer.DefaultContainer = new SimpleLayoutableShapeContainer(vContentContainer, new StackLayout(false), LCFlags.None);
                vContentContainer.DefaultContainer.add(hBlankShape);
                vContentContainer.DefaultContainer.add(myVPartitionBox, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));
            }

            myDefaultChildrenBox = new ContainerNodeShape();
            myDefaultChildrenBox.Style = StyleFactory.Instance.createInnerNodeStyle();
            myDefaultChildrenBox.Transparent = true;
            myDefaultChildrenBox.DefaultContainer = new SimpleLayoutableShapeContainer(myDefaultChildrenBox, new XYLayout(), LCFlags.DD);

            // The partition stacks (frame notation only) and the free-form default children box
            // are all placed in one DeckLayout content area, with the default children box added
            // last.
            ContainerNodeShape contentContainer = new ContainerNodeShape();
            contentContainer.Style = StyleFactory.Instance.createInnerNodeStyle();
            contentContainer.DefaultContainer = new SimpleLayoutableShapeContainer(contentContainer, new DeckLayout(), LCFlags.None);
            if (UseFrameNotation)
            {
                contentContainer.DefaultContainer.add(hContentContainer);
                contentContainer.DefaultContainer.add(vContentContainer);
            }
            contentContainer.DefaultContainer.add(myDefaultChildrenBox);

            this.DefaultContainer.add(StereotypeShape);
            this.DefaultContainer.add(NameLabelShape);
            // Only the content area receives extra space, so the stereotype and name rows keep
            // their preferred heights.
            this.DefaultContainer.add(contentContainer, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));

            // Parameters, pins and links get their own registered containers, attached to this
            // shape rather than to the content area.
            registerDiagramElementContainer(this, myParameterContainer);
            registerDiagramElementContainer(this, myLinkContainer);
            if (UseFrameNotation)
            {
                registerDiagramElementContainer(myHPartitionBox);
                registerDiagramElementContainer(myVPartitionBox);
            }

            this.PreferredSize = new Size(350, 230);
        }

        protected override AbstractFigure createFigure()
        {
            return new ArcRectFigure();
        }

        /// <summary>
        /// Reorders the shapes in both partition stacks with ShapeYXPositionComparer on each
        /// update; it runs only in frame notation because the boxes are null otherwise.
        /// </summary>
        protected override void doSpecificUpdate()
        {
            if (UseFrameNotation)
            {
                myHPartitionBox.DefaultContainer.sort(ShapeYXPositionComparer.Instance);
                myVPartitionBox.DefaultContainer.sort(ShapeYXPositionComparer.Instance);
            }
        }

        /// <summary>
        /// The offset is the location of the container the child is placed in by addDiagramElement,
        /// so child coordinates are read relative to that container.
        /// </summary>
        public override Point getChildOffset(Reference child)
        {
            // Partitions should be placed to one of the Partition Boxes according
            // to their orientation, other children do not need offset calculation
            Point offset = Point.Empty;
            // Any value other than "horizontal", including a missing property, sends the partition
            // to the vertical box.
            bool isHorizontal = "horizontal" == child.getPropertyValue("$orientation");
            String childMetaclass = child.getUniqueName().getMetaclass();
            switch (childMetaclass)
            {
                case "ActivityPartition":
                    offset = isHorizontal ? myHPartitionBox.Location : myVPartitionBox.Location;
                    break;

                case "ActivityParameterNode20":
                case "OutputPin20":
                case "InputPin20":
                case "ValuePin20":
                    offset = this.Location;
                    break;

                default:
                    offset = myDefaultChildrenBox.Location;
                    break;
            }
            return offset;
        }

        public override bool addDiagramElement(IDiagramElement diagel)
        {
            // Returns false only when a partition arrives without frame notation; every other
            // metaclass is added somewhere.
            bool added = false;

            // Links are put in the link container only, and they do not reach the switch below.
            if (((Element)diagel.ElementEntity).getMetaInfo().TheMetaCategory == "Category_Link")
            {
                myLinkContainer.add(diagel);
                return true;
            }

            String metaclass = diagel.getMetaclass();
            switch(metaclass)
            {
                case "ActivityPartition":
                    // Without frame notation there are no partition boxes, so the partition is not
                    // added and false is returned.
                    if (!UseFrameNotation)
                        break;
                    bool isHorizontal = "horizontal" == ((PropertyMap)diagel.ElementReference).getPropertyValue("$orientation");
                    if (isHorizontal)
                    {
                        myHPartitionBox.DefaultContainer.add(diagel, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));
                    }
                    else
                    {
                        myVPartitionBox.DefaultContainer.add(diagel, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));
                    }
                    added = true;
                    break;

                case "ActivityParameterNode20":
                case "OutputPin20":
                case "InputPin20":
                case "ValuePin20":
                    myParameterContainer.add(diagel);
                    added = true;
                    break;

                // Other elements go to the container for their set of associated partitions; for
                // example, a node in partitions A and B lands in the container for {A, B}, created
                // on first use.
                default:
                    {
                        StringCollection contId = this.GetContainerId(diagel);
                        ILayoutableDiagramElementContainer cont = this.GetOrCreateAndRegisterContainer(contId);
                        cont.ShapeContainer.add(diagel);
                        added = true;
                    }
                    break;
            }
            return added;
        }

        public override bool removeDiagramElement(IDiagramElement diagel)
        {
            bool removed = false;
            // A link sits in the link container only, so the switch below finds no other container
            // for it.
            if (((Element)diagel.ElementEntity).getMetaInfo().TheMetaCategory == "Category_Link")
            {
                removed = myLinkContainer.remove(diagel);
            }

            String metaclass = diagel.getMetaclass();
            switch (metaclass)
            {
                case "ActivityPartition":
                    // A partition is looked for in the horizontal box first and then in the
                    // vertical box; the result is true if either held it.
                    if (!(removed = myHPartitionBox.DefaultContainer.remove(diagel)))
                        removed = myVPartitionBox.DefaultContainer.remove(diagel);
                    break;

                case "ActivityParameterNode20":
                case "OutputPin20":
                case "InputPin20":
                case "ValuePin20":
                    removed = myParameterContainer.remove(diagel);
                    break;

                default:
                    {
                        // The lookup goes through the inherited registry, which also covers the
                        // lazily created partition-group containers; when no container is found,
                        // removed stays false.
                        ILayoutableDiagramElementContainer cont = this.getDiagramElementContainer(diagel);
                        if (cont != null)
                        {
                            removed = cont.ShapeContainer.remove(diagel);
                        }
                    }
                    break;
            }
            return removed;
        }

        /// <summary>
        /// Builds the key used by the group containers: the uins of the partitions associated with
        /// the element that have a reference inside this activity. Without frame notation the key
        /// is always empty, so every such child goes to the default children box.
        /// </summary>
        private StringCollection GetContainerId(IDiagramElement diagel)
        {
            StringCollection contId = new StringCollection();
            if (UseFrameNotation)
            {
                Entity[] associatedPartitions = ActivityUtils.Model.FindAssociatedPartitions(diagel.ElementEntity);
                foreach (Entity e in associatedPartitions)
                {
                    Reference partitionReference = ActivityUtils.Model.GetPartitionReference(e, this.ElementReference);
                    if (partitionReference != null)
                    {
                        contId.Add(partitionReference.getUniqueName().getUin());
                    }
                }
            }

            return contId;
        }

        /// <summary>
        /// Compares two keys as sets by content: counts must match and each uin of the first must
        /// occur in the second, so {A, B} matches {B, A}.
        /// </summary>
        private bool AreContainersEqual(StringCollection first, StringCollection second)
        {
            bool result = false;
            if (first.Count == second.Count)
            {
                result = true;
                StringEnumerator uins = first.GetEnumerator();
                while (uins.MoveNext())
                {
                    String uin = (String)uins.Current;
                    if (!second.Contains(uin))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Scans all entries because Hashtable would compare StringCollection keys by reference,
        /// and a freshly built key is never the same object as the stored one.
        /// </summary>
        private ILayoutableDiagramElementContainer GetContainer(StringCollection id)
        {
            ILayoutableDiagramElementContainer cont = null;
            if (id != null)
            {
                IDictionaryEnumerator iter = myChildContainers.GetEnumerator();
                while (iter.MoveNext())
                {
                    if (AreContainersEqual(id, iter.Key as StringCollection))
                    {
                        cont = iter.Value as ILayoutableDiagramElementContainer;
                        break;
                    }
                }
            }
            return cont;
        }

        private ILayoutableDiagramElementContainer GetContainer(IDiagramElement diagel)
        {
            StringCollection contId = GetContainerId(diagel);
            return GetContainer(contId);
        }

        /// <summary>
        /// An empty key reuses the default children box's container; a non-empty key gets a new
        /// ActivityChildrenContainer added to that box. Either way the container is registered and
        /// cached under the key, so later lookups with an equal key return it.
        /// </summary>
        private ILayoutableDiagramElementContainer GetOrCreateAndRegisterContainer(StringCollection id)
        {
            ILayoutableDiagramElementContainer cont = GetContainer(id);
            if (cont == null)
            {
                ILayoutableShapeContainer shCont = null;

                if (id.Count == 0)
                {
                    // use DefaultContainer for children that don't fit partitions or don't fit in them
                    shCont = myDefaultChildrenBox.DefaultContainer;
                }
                else
                {
                    shCont = new ActivityChildrenContainer(id, this.Diagram);
                    myDefaultChildrenBox.addShapeContainer(shCont);
                }
                cont = registerDiagramElementContainer(myDefaultChildrenBox, shCont);
                myChildContainers.Add(id, cont);
            }

            return cont;
        }

        /// <summary>
        /// After a split between two neighbouring partitions changes, both are flagged as
        /// user-sized.
        /// </summary>
        private void PartitionBox_SplitedChanged(INodeShape top, INodeShape bottom)
        {
            top.UserSize = true;
            bottom.UserSize = true;
        }

        /// <summary>
        /// Gives every slider handle created by either partition box the "Resize_Element" type.
        /// </summary>
        private void PartitionBox_SliderCreated(SliderHandle handle)
        {
            handle.Type = "Resize_Element";
        }
        
        internal bool UseFrameNotation { get { return myUseFrameNotation; } }

        /// <summary>
        /// Group containers report the intersection of the visible content areas of their
        /// partitions, taken with VisibleRequest.OVERLAP; other containers use the inherited
        /// bounds.
        /// </summary>
        public override Rectangle getVisibleBounds(ILayoutableShapeContainer container)
        {
            if (container is ActivityChildrenContainer)
            {
                return ((ActivityChildrenContainer)container).getSpecificBounds(
                    delegate(ContainerNodeShape shape) { return shape.getVisibleRect(VisibleRequest.OVERLAP); });
            }
            return base.getVisibleBounds(container);
        }

        /// <summary>
        /// Container for children associated with a specific set of partitions; it has no owner
        /// shape and resolves the partitions through the model and the diagram each time bounds are
        /// asked for.
        /// </summary>
        private class ActivityChildrenContainer : SimpleLayoutableShapeContainer
        {
            private StringCollection myId;
            private IDiagramDrawing myDiagram;

            internal ActivityChildrenContainer(StringCollection id, IDiagramDrawing diagram)
                : base(null, new XYLayout(), LCFlags.DND | LCFlags.KEEP_INSIDE_PARENT)
            {
                myId = id;
                myDiagram = diagram;
            }

            public override Rectangle getBounds()
            {
                return getSpecificBounds(delegate(ContainerNodeShape shape) { return shape.DisplayBox; });
            }
            
            /// <summary>
            /// Intersects the content rectangles of the listed partitions that have a shape on the
            /// diagram; partitions without one are skipped. Example: contents (0,0,100,200) and
            /// (50,0,200,100) give (50,0,50,100).
            /// </summary>
            public Rectangle getSpecificBounds(BoundsProvider provider)
            {
                Rectangle rect = Rectangle.Empty;
                foreach (String uin in myId)
                {
                    Element partitionElement = ModelAccess.getInstance().findElement(uin);
                    PartitionShape20 part = (PartitionShape20)myDiagram.getDiagramElement(partitionElement.getUniqueName().getID());
                    if (part != null)
                    {
                        Rectangle partRect = provider(part.getContentShape());
                        if (rect == Rectangle.Empty)
                        {
                            rect = partRect;
                        }
                        else
                        {
                            rect = Rectangle.Intersect(rect, partRect);
                        }
                    }
                }
                return rect;
            }

            public delegate Rectangle BoundsProvider(ContainerNodeShape shape);
        }

        /// <summary>
        /// Spacer whose size in one direction follows the name label of the first partition in the
        /// referenced container: its width when vertical, its height otherwise.
        /// </summary>
        private class BlankShape : NodeShape
        {
            private ILayoutableShapeContainer myRefContainer;
            private bool myVertical;

            public BlankShape(ILayoutableShapeContainer refContainer, bool vertical)
            {
                myRefContainer = refContainer;
                myVertical = vertical;
                Style = StyleFactory.Instance.createInnerNodeStyle();
            }

            /// <summary>
            /// Raises the minimum to the optimized size in the tracked direction; with a 24-pixel
            /// name label, a vertical blank's minimum width becomes at least 24.
            /// </summary>
            public override Size getMinimumSize(Size size)
            {
                Size min = base.getMinimumSize(size);
                Size opt = getOptimizedPreferredSize(size);
                if (myVertical)
                {
                    if (min.Width < opt.Width) min.Width = opt.Width;
                }
                else
                {
                    if (min.Height < opt.Height) min.Height = opt.Height;
                }
                return min;
            }

            /// <summary>
            /// Caps the tracked direction at the optimized size, so together with the minimum the
            /// spacer settles at the label size. With an empty referenced container that size is
            /// zero, collapsing the spacer in that direction.
            /// </summary>
            public override Size getMaximumSize(Size size)
            {
                Size maximum = new Size(size.Width, size.Height);
                Size opt = getOptimizedPreferredSize(size);
                if (myVertical)
                {
                    if (maximum.Width > opt.Width) maximum.Width = opt.Width;
                }
                else
                {
                    if (maximum.Height > opt.Height) maximum.Height = opt.Height;
                }
                return maximum;
            }

            protected override Size getOptimizedPreferredSize(Size size)
            {
                Size res = Size.Empty;
                if (myRefContainer != null && !myRefContainer.IsEmpty)
                {
                    // Only the first partition in the stack is measured; the cast assumes the
                    // container holds PartitionShape20 shapes.
                    PartitionShape20 part = (PartitionShape20)myRefContainer.getShapeAt(0);
                    Size nameSize = (part.NameLabelShape).getPreferredSize(size);
                    if (myVertical)
                    {
                        res = new Size(nameSize.Width, size.Height);
                    }
                    else
                    {
                        res = new Size(size.Width, nameSize.Height);
                    }
                }
                return res;
            }
        }
    }
}
