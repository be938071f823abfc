using System;
using System.Drawing;
using System.Collections;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.algorithm;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.impl.nlayout.alg.tree;
using com.tormera.modules.nlayout.identification;
namespace com.tormera.modules.impl.nlayout.alg.tree
{
    /// <summary>
    /// The Class contains parameters of the TreeAlgorithm.
    /// </summary>

    public class Parameters : ModuleProperties
    {
        /// <summary>
        /// Option name under which the orientation is read; the value must equal one of the two
        /// strings below, and anything other than "Vertical" makes the layout horizontal.
        /// </summary>
        public const System.String HIERARCHY_ORIENTATION_ON = "option.layout.tree.hierarchy";
        public const System.String HIERARCHY_ORIENTATION_OPN = "option.layout.tree.hierarchy.publicname";
        public const System.String HIERARCHY_ORIENTATION_OD = "option.layout.tree.hierarchy.description";
        public const System.String HIERARCHY_ORIENTATION_OV_HORIZONTAL = "Horizontal";
        public const System.String HIERARCHY_ORIENTATION_OV_VERTICAL = "Vertical";
        public static readonly System.String HIERARCHY_ORIENTATION_OV_DF = HIERARCHY_ORIENTATION_OV_VERTICAL;
        public const System.String REVERSE_ON = "option.layout.tree.reverse";
        public const System.String REVERSE_OPN = "option.layout.tree.reverse.publicname";
        public const System.String REVERSE_OD = "option.layout.tree.reverse.description";
        public const System.Boolean REVERSE_OV_DF = false;
        public const System.String NON_TREE_EDGE_ON = "option.layout.tree.nontreeedge";
        public const System.String NON_TREE_EDGE_OPN = "option.layout.tree.nontreeedge.publicname";
        public const System.String NON_TREE_EDGE_OD = "option.layout.tree.nontreeedge.description";
        public const System.Boolean NON_TREE_EDGE_DF = true;
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_ON = "option.layout.tree.justification";
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OPN = "option.layout.tree.justification.publicname";
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OD = "option.layout.tree.justification.description";
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_TOP = "Top";
        /// <summary>
        /// Static readonly field initialised from a const declared below it; constants are
        /// substituted at compile time, so this yields "Center" despite the order.
        /// </summary>
        public static readonly System.String VERTEX_BOX_ALIGN_STRATEGY_OV_DF = VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER;
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER = "Center";
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_BOTTOM = "Bottom";
        public const System.String MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_ON = "option.layout.tree.minVerticalDistance";
        public const System.String MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OPN = "option.layout.tree.minVerticalDistance.publicname";
        public const System.String MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OD = "option.layout.tree.minVerticalDistance.description";
        /// <summary>
        /// Both distances are clamped into 7..700 when read, so a stored 1000 becomes 700 and a
        /// stored 3 becomes 7.
        /// </summary>
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MAX = 700;
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MIN = 7;
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_DF = 60;
        public const System.String MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_ON = "option.layout.tree.minHorizontalDistance";
        public const System.String MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OPN = "option.layout.tree.minHorizontalDistance.publicname";
        public const System.String MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OD = "option.layout.tree.minHorizontalDistance.description";
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MAX = 700;
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MIN = 7;
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_DF = 80;

        // the module name
        public const System.String MODULE_NAME = "com.tormera.modules.impl.nlayout.alg.tree";

        // the module name
        public virtual System.String ModuleName
        {
            get
            {
                return MODULE_NAME;
            }

        }
        /// <summary>
        /// Descriptors are static and shared by every Parameters instance; they stay null until
        /// init runs on the first properties or getPropertyDescriptor call.
        /// </summary>
        public static SelectPropertyDescriptor ourHierarchyOrientation;
        public static BooleanPropertyDescriptor ourReverse;
        public static BooleanPropertyDescriptor ourNonTreeEdge;
        public static SelectPropertyDescriptor ourVertexAlign;
        public static IntPropertyDescriptor ourMinVerticalDistance;
        public static IntPropertyDescriptor ourMinHorizontalDistance;


        private static System.Collections.Hashtable ourPropertiesMap;


        /// <summary>
        /// Iterate by the list of all properties
        /// </summary>
        /// <returns> Iterate  iterator by the list of all properties
        /// </returns>
        public virtual System.Collections.IEnumerator properties()
        {
            // Lazy initialisation with no locking; two threads arriving together can both run
            // init, and the second pass replaces the map and descriptors built by the first.
            if (ourPropertiesMap == null)
            {
                init();
            }

            return ourPropertiesMap.Values.GetEnumerator();
        }// end of method properties()


        /// <summary>
        /// returns the description of the property of the algorithm concerning by the name.
        /// </summary>
        /// <param name="optionName">optionName the name of the property</param>
        /// <returns>The description of the property if the property exists and null
        /// else
        /// </returns>
        public virtual PropertyDescriptor getPropertyDescriptor(System.String optionName)
        {
            // A null name returns null here because a Hashtable indexer throws on a null key.
            if (optionName == null)
            {
                return null;
            }
            if (ourPropertiesMap == null)
            {
                init();
            }

            // An unknown name yields null rather than an exception, since the Hashtable indexer
            // returns null for a missing key.
            return (PropertyDescriptor)ourPropertiesMap[optionName];
        }// end of method getPropertyDescriptor(string)

        /// <summary>
        /// initialise
        /// </summary>
        /// <returns></returns>
        private static void init()
        {
            // The factory must already be set up on LayoutAccess before the first descriptor
            // lookup, or this line fails.
            PropertyDescriptorFactory factory = LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory;

            ourHierarchyOrientation = factory.createSelectPropertyDescriptor(HIERARCHY_ORIENTATION_ON);
            ourHierarchyOrientation.Description = HIERARCHY_ORIENTATION_OD;
            ourHierarchyOrientation.PublicName = HIERARCHY_ORIENTATION_OPN;
            {
                IList lst = new System.Collections.ArrayList();
                lst.Add(HIERARCHY_ORIENTATION_OV_HORIZONTAL);
                lst.Add(HIERARCHY_ORIENTATION_OV_VERTICAL);
                ourHierarchyOrientation.Values = lst;
            }
            // The index points into the list above, so reordering the values means updating this
            // index too; 1 is "Vertical", matching HIERARCHY_ORIENTATION_OV_DF.
            ourHierarchyOrientation.DefaultValueIndex = 1; //HIERARCHY_ORIENTATION_OV_VERTICAL

            ourReverse = factory.createBooleanPropertyDescriptor(REVERSE_ON);
            ourReverse.Description = REVERSE_OD;
            ourReverse.PublicName = REVERSE_OPN;
            ourReverse.DefaultValue = REVERSE_OV_DF;

            ourNonTreeEdge = factory.createBooleanPropertyDescriptor(NON_TREE_EDGE_ON);
            ourNonTreeEdge.Description = NON_TREE_EDGE_OD;
            ourNonTreeEdge.PublicName = NON_TREE_EDGE_OPN;
            ourNonTreeEdge.DefaultValue = NON_TREE_EDGE_DF;

            ourVertexAlign = factory.createSelectPropertyDescriptor(VERTEX_BOX_ALIGN_STRATEGY_ON);
            ourVertexAlign.Description = VERTEX_BOX_ALIGN_STRATEGY_OD;
            ourVertexAlign.PublicName = VERTEX_BOX_ALIGN_STRATEGY_OPN;
            {
                IList lst = new System.Collections.ArrayList();
                lst.Add(VERTEX_BOX_ALIGN_STRATEGY_OV_TOP);
                lst.Add(VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER);
                lst.Add(VERTEX_BOX_ALIGN_STRATEGY_OV_BOTTOM);
                ourVertexAlign.Values = lst;
            }
            // Index 1 is "Center" in the list just built; keep it in step with
            // VERTEX_BOX_ALIGN_STRATEGY_OV_DF.
            ourVertexAlign.DefaultValueIndex = 1; // VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER

            ourMinVerticalDistance = factory.createIntPropertyDescriptor(MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_ON);
            ourMinVerticalDistance.Description = MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OD;
            ourMinVerticalDistance.PublicName = MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OPN;
            ourMinVerticalDistance.MinValue = MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MIN;
            ourMinVerticalDistance.MaxValue = MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MAX;
            ourMinVerticalDistance.DefaultValue = MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_DF;

            ourMinHorizontalDistance = factory.createIntPropertyDescriptor(MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_ON);
            ourMinHorizontalDistance.Description = MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OD;
            ourMinHorizontalDistance.PublicName = MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OPN;
            ourMinHorizontalDistance.MinValue = MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MIN;
            ourMinHorizontalDistance.MaxValue = MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MAX;
            ourMinHorizontalDistance.DefaultValue = MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_DF;

            // Keyed by descriptor Name, the same option-name strings a caller passes to
            // getPropertyDescriptor.
            ourPropertiesMap = new Hashtable(6);
            ourPropertiesMap[ourHierarchyOrientation.Name] = ourHierarchyOrientation;
            ourPropertiesMap[ourReverse.Name] = ourReverse;
            ourPropertiesMap[ourNonTreeEdge.Name] = ourNonTreeEdge;
            ourPropertiesMap[ourVertexAlign.Name] = ourVertexAlign;
            ourPropertiesMap[ourMinVerticalDistance.Name] = ourMinVerticalDistance;
            ourPropertiesMap[ourMinHorizontalDistance.Name] = ourMinHorizontalDistance;
        }// end of method init()
    }

    /// <summary>
    /// This algorithm sets graph vertices in a tree.
    /// </summary>

    public class TreeAlgorithm : com.tormera.modules.nlayout.algorithm.Algorithm
    {
        /// <summary>
        /// Parameter.
        /// Signs arrangement of the vertex above the top
        /// </summary>
        /// 
        public const sbyte TOP = 0;

        /// <summary>
        /// Parameter.
        /// Signs arrangement of the vertex by the top
        /// </summary>
        /// 
        public const sbyte CENTER = 1;

        /// <summary>
        /// Parameter.
        /// Signs arrangement of the vertex below the top.
        /// </summary>
        /// 
        public const sbyte BOTTOM = 2;

        /// <summary>
        /// arranged informations of it picture is drawn accordingly
        /// </summary>
        /// 
        private Hierarchy myHierarchy;

        /// <summary>
        /// The next free main coordinate while the vertex positions are set.
        /// </summary>
        /// 
        private int myCurrentFreePosition;

        /// <summary>
        /// Starting values match the Parameters defaults (60 and 80), so a request without a
        /// property manager still lays out with the usual spacing.
        /// </summary>
        public TreeAlgorithm()
        {
            InitBlock();
        }

        private void InitBlock()
        {
            myMinVertDist = 60;
            myMinHorDist = 80;
            // The coordinate manager is a shared singleton that doLayoutItself configures with
            // this instance, so its behaviour follows the orientation and alignment read for the
            // current request.
            myCoordinateManager = CoordinateManager.Manager;
        }

        /// <summary>
        /// Adjustment of the picture
        /// </summary>
        /// <returns>defines does it arrangement of the picture accordingly
        /// </returns>
        /// 
        public virtual bool HierarchyIsVertical
        {
            get
            {
                return myHierarchyIsVertical;
            }

        }


        private bool myHierarchyIsVertical = true;


        /// <summary>
        /// Adjustment alignment  of the picture
        /// </summary>
        /// <returns>defines not there is an arrangement of the top above, by or below
        /// </returns>
        /// 
        public virtual sbyte VertexAlign
        {
            get
            {
                return myVertexAlign;
            }

        }


        private sbyte myVertexAlign = CENTER;

        /// <summary>
        /// reports role direction of the picture. 
        /// </summary>
        private bool myReverse;

        /// <summary>
        /// reports nontreeedges will or the condition like will not be processed
        /// </summary>
        private bool myNonTreeEdgesShouldBeProcessed;

        /// <summary>
        /// Minimum vertical distance between the boxes of parent vertices.
        /// </summary>
        /// 
        private int myMinVertDist;

        /// <summary>
        /// Minimum horizontal distance between the boxes of parent vertices.
        /// </summary>
        /// 
        private int myMinHorDist;


        /// <summary>
        /// It is Adjustment of adjustment MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES
        /// It is a minimal vertical distance between 
        /// sides of the boxes of two parents vertices.
        /// </summary>
        /// <returns>defines minimal vertical distance between 
        /// sides of the boxes of two parents vertices in pixels.
        /// </returns>
        /// 
        public virtual int MinVertDist
        {
            get
            {
                return myMinVertDist;
            }

        }


        /// <summary>
        /// It is Adjustment of adjustment MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES
        /// It is a minimal horizontal distance between 
        /// sides of the boxes of two parents vertices.
        /// </summary>
        /// <returns>defines minimal horizontal distance between 
        /// sides of the boxes of two parents vertices in pixels.
        /// </returns>
        /// 
        public virtual int MinHorDist
        {
            get
            {
                return myMinHorDist;
            }

        }

        /// <summary>
        /// share Adjustment of the picture of den managers
        /// </summary>
        /// 
        private CoordinateManager myCoordinateManager;

        /// <summary>
        /// relate of field myVisibleAreaProportion to the borders of a diagram
        /// </summary>
        private double myVisibleAreaProportion = 1;

        /// <summary>
        /// Runs the tree layout.
        /// </summary>
        /// <param name="ManagerRequest">request. contains graph</param>
        /// <param name="ManagerResponse">response. contains graph with results of algorithm.</param>
        /// <returns>defines, layout processed correctly or not</returns>
        public virtual bool doLayout(ManagerRequest request, ManagerResponse response)
        {
            // A null request or response reports failure without touching any state.
            if (request == null || response == null) { return false; }  // validate manager 
            Graph graphToLayout = request.Graph;
            // Parameters must be read before the layout runs, because the coordinate manager is
            // configured from these fields inside doLayoutItself.
            scanAlgorithmParameters(request.PropertyManager);
            scanRequestData(request);
            if (!doLayoutItself(graphToLayout)) { return false; }
            response.Graph = graphToLayout;

            return true;
        }

        /// <summary>
        /// to scan parameters of the request.
        /// </summary>
        /// <param name="ManagerRequest">request request with parameters of the request.
        /// </param>
        private void scanRequestData(ManagerRequest request)
        {
            myVisibleAreaProportion = request.VisibleAreaProportion;
            // The proportion is raised to at least 0.7, so a request giving 0.5 packs as if it
            // gave 0.7; larger values pass through unchanged.
            myVisibleAreaProportion = Math.Max(0.7, myVisibleAreaProportion);
        }

        /// <summary>
        /// Reads the adjustment of the algorithm from the property manager.
        /// </summary>
        /// <param name="PropertyManager">propertyManager contains the adjustment of an algorithm
        /// </param>
        private void scanAlgorithmParameters(PropertyManager propertyManager)
        {
            // With no property manager the settings from the previous call (or the constructor)
            // stay in force.
            if (propertyManager == null) { return; }

            String hierarchyIsVertical = propertyManager.getValue(com.tormera.modules.impl.nlayout.alg.tree.Parameters.HIERARCHY_ORIENTATION_ON, com.tormera.modules.impl.nlayout.alg.tree.Parameters.HIERARCHY_ORIENTATION_OV_DF);
            myHierarchyIsVertical = com.tormera.modules.impl.nlayout.alg.tree.Parameters.HIERARCHY_ORIENTATION_OV_VERTICAL.Equals(hierarchyIsVertical);

            String vertexAlign = propertyManager.getValue(com.tormera.modules.impl.nlayout.alg.tree.Parameters.VERTEX_BOX_ALIGN_STRATEGY_ON, com.tormera.modules.impl.nlayout.alg.tree.Parameters.VERTEX_BOX_ALIGN_STRATEGY_OV_DF);
            // An alignment string matching none of the three options leaves the earlier alignment
            // unchanged instead of resetting it to Center.
            if (com.tormera.modules.impl.nlayout.alg.tree.Parameters.VERTEX_BOX_ALIGN_STRATEGY_OV_TOP.Equals(vertexAlign))
            {
                myVertexAlign = TOP;
            }
            else if (com.tormera.modules.impl.nlayout.alg.tree.Parameters.VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER.Equals(vertexAlign))
            {
                myVertexAlign = CENTER;
            }
            else if (com.tormera.modules.impl.nlayout.alg.tree.Parameters.VERTEX_BOX_ALIGN_STRATEGY_OV_BOTTOM.Equals(vertexAlign))
            {
                myVertexAlign = BOTTOM;
            }

            String reverse = propertyManager.getValue(com.tormera.modules.impl.nlayout.alg.tree.Parameters.REVERSE_ON, System.Convert.ToString(com.tormera.modules.impl.nlayout.alg.tree.Parameters.REVERSE_OV_DF));
            // Boolean.Parse accepts only "True"/"False" in any case; any other stored text throws
            // FormatException out of doLayout.
            myReverse = Boolean.Parse(reverse);

            String nonTreeEdges = propertyManager.getValue(com.tormera.modules.impl.nlayout.alg.tree.Parameters.NON_TREE_EDGE_ON, System.Convert.ToString(com.tormera.modules.impl.nlayout.alg.tree.Parameters.NON_TREE_EDGE_DF));
            myNonTreeEdgesShouldBeProcessed = Boolean.Parse(nonTreeEdges);

            String minVertDist = propertyManager.getValue(com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_ON, System.Convert.ToString(com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_DF));
            // Starts from the default so that a value that is not a number falls back to 60; a
            // parsed number is clamped into 7..700, so "5" gives 7.
            int i = com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_DF;
            try
            {
                i = System.Int32.Parse(minVertDist);
                i = Math.Min(i, com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MAX);
                i = Math.Max(i, com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MIN);
            }
            catch (System.FormatException)
            {
            }
            // OverflowException from a value beyond the int range is not caught here and escapes
            // doLayout.
            myMinVertDist = i;

            String minHorDist = propertyManager.getValue(com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_ON, System.Convert.ToString(com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_DF));
            int j = com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_DF;
            try
            {
                j = System.Int32.Parse(minHorDist);
                j = Math.Min(j, com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MAX);
                j = Math.Max(j, com.tormera.modules.impl.nlayout.alg.tree.Parameters.MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MIN);
            }
            catch (System.FormatException)
            {
            }
            myMinHorDist = j;
        }

        /// <summary>
        /// Makes direct arrangement of the graph
        /// </summary>
        /// <param name="Graph">
        /// it is arranged of the graph accordingly
        /// </param>
        /// <returns>false when laying out the graph throws; the error is written to the error stream</returns>
        private bool doLayoutItself(Graph graphToLayout)
        {
            // Configuring the shared coordinate manager before the try means a failure here
            // escapes to the caller.
            CoordinateManager.Manager.configure(this);
            try
            {
                myHierarchy = new Hierarchy(graphToLayout);
                // Every edge body is emptied first; later routing relies on an empty body meaning
                // the edge is not yet routed.
                nullEdges(graphToLayout);

                IList roots = myHierarchy.Roots;
                for (int i = 0; i < roots.Count; i++)
                {
                    Vertex root = (Vertex)roots[i];

                    // Every tree is laid out from main coordinate 0, so trees overlap until
                    // packComponents moves them apart.
                    myCurrentFreePosition = 0;
                    setAbsoluteVertexXPoistions(graphToLayout, root);

                    setAbsoluteVertexYPoistions(graphToLayout, root, 0);
                }

                // Packing has to follow positioning of all trees (bounds are measured) and come
                // before routing, because bends are computed from final box positions.
                packComponents();

                for (int i = 0; i < roots.Count; i++)
                {
                    Vertex root = (Vertex)roots[i];
                    routTreeEdges(graphToLayout, root);
                    // Both branches run once per root; the one without a root walks the whole
                    // graph each time, recomputing only bodies still empty.
                    if (myNonTreeEdgesShouldBeProcessed)
                    {
                        routOtherEdges(graphToLayout, root);
                    }
                    else
                    {
                        routOtherEdges(graphToLayout);
                    }
                }
                // Reversal runs last, after routing, so it can mirror vertices together with their
                // routed bends.
                if (myReverse)
                {
                    IList components = myHierarchy.getConnectedConponents(graphToLayout);
                    for (int i = 0; i < components.Count; i++)
                    {
                        GraphSubset component = (GraphSubset)components[i];
                        myCoordinateManager.reverseComponent(component);
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                SupportClass.WriteStackTrace(ex, Console.Error);
                return false;
            }
            finally
            {
                // Runs even on failure so the hierarchy never keeps this graph's data between
                // calls; it assumes the Hierarchy constructor succeeded.
                myHierarchy.clear();
            }
        }

        /// <summary>
        /// nulls the brisk edges
        /// </summary>
        private void nullEdges(Graph graph)
        {
            System.Collections.IEnumerator iter = graph.edges().GetEnumerator();
            while (iter.MoveNext())
            {
                Edge edge = (Edge)iter.Current;
                edge.Body.reset(null);
            }
        }

        /// <summary>
        /// arrangement of the position of the top
        /// </summary>
        /// <param name="Graph">graph it is the arranged graph </param>
        /// <param name="root">root component of the picture</param>
        private void setAbsoluteVertexXPoistions(Graph graph, Vertex root)
        {
            GraphElementId id = root.Id;
            IList children = myHierarchy.getChildren(id);
            for (int i = 0; i < children.Count; i++)
            {
                setAbsoluteVertexXPoistions(graph, (Vertex)children[i]);
            }

            // A leaf takes the next free slot; a parent is positioned from its already placed
            // children, and both return the new free position.
            if (children.Count == 0)
            {
                myCurrentFreePosition = myCoordinateManager.setMainCoordinate(root, myCurrentFreePosition);
            }
            else
            {
                myCurrentFreePosition = myCoordinateManager.calculateParentMainCoordinate(root, children, myCurrentFreePosition);
            }
        }

        /// <summary>
        /// Sets the auxiliary coordinate of the vertex and then of its children.
        /// </summary>
        /// <param name="Graph">graph it is the arranged graph </param>
        /// <param name="root">root component accordingly to the basis of owner is set </param>
        /// <param name="position">position the auxiliary coordinate for the vertex</param>
        private void setAbsoluteVertexYPoistions(Graph graph, Vertex root, int position)
        {
            int freePosition = myCoordinateManager.setAuxiliaryCoordinate(root, position);

            IList children = myHierarchy.getChildren(root.Id);
            // The level gap after a parent depends on its children, so all siblings start at the
            // same auxiliary position.
            freePosition += myCoordinateManager.getAuxSizeAmendment(children);
            for (int i = 0; i < children.Count; i++)
            {
                Vertex sunElement = (Vertex)children[i];

                setAbsoluteVertexYPoistions(graph, sunElement, freePosition);
            }
        }// end of method setAbsoluteVertexYPoistions(Graph, Vertex, int)


        private void packComponents()
        {
            IList roots = myHierarchy.Roots;
            int size = roots.Count;
            Rectangle[] bounds = new Rectangle[size];
            Size[] sizes = new Size[size];
            for (int i = 0; i < size; i++)
            {
                Vertex root = (Vertex)roots[i];
                Rectangle initialBound = Rectangle.Empty;
                bounds[i] = myHierarchy.calculcateComponentBound(root, ref initialBound);
                sizes[i] = bounds[i].Size;
            }

            // The gap between packed trees is a third of the larger spacing; with the defaults 60
            // and 80 that is max(20, 26) = 26 (integer division).
            int baseOffset = Math.Max(myMinVertDist / 3, myMinHorDist / 3);
            Point[] newLocations = LayoutAccess.UtilManager.GraphUtil.packBoxes(sizes, baseOffset, baseOffset, myVisibleAreaProportion);
            for (int i = 0; i < size; i++)
            {
                Rectangle initialBound = bounds[i];
                Point newLocation = newLocations[i];
                // Each tree is shifted by the difference between its packed location and its
                // measured bound, keeping its internal layout intact.
                myHierarchy.moveComponent((Vertex)roots[i], newLocation.X - initialBound.X, newLocation.Y - initialBound.Y);
            }
        }

        /// <summary>
        /// Rout the edges which are the edges of the tree.
        /// </summary>
        /// <param name="Graph">graph it is the arranged graph </param>
        /// <param name="vertex">vertex it is vertex we will route</param>
        private void routTreeEdges(Graph graph, Vertex root)
        {
            GraphElementFactory factory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            IList children = myHierarchy.getChildren(root.Id);
            IList childrenBounds = new System.Collections.ArrayList();

            for (int i = 0; i < children.Count; i++)
            {
                childrenBounds.Add(((Vertex)children[i]).getBoundsTo(Rectangle.Empty));
            }

            IList busyPositions = new System.Collections.ArrayList();

            for (int i = 0; i < children.Count; i++)
            {
                Point newBend = Point.Empty;
                Vertex child = (Vertex)children[i];
                IList edges = getAllEdgesToRoot(graph, child, root);

                for (int j = 0; j < edges.Count; j++)
                {
                    Edge edge = (Edge)edges[j];
                    // The default straight body is rebuilt first; bends are added only when that
                    // line crosses a sibling box.
                    edge.calculateDefaultBody();
                    for (int s = 0; s < childrenBounds.Count; s++)
                    {
                        if (s != i)
                        {
                            Rectangle otherVertexBorder = (Rectangle)childrenBounds[s];

                            if (edge.Body.intersectsWithRectangle(otherVertexBorder))
                            {
                                Point otherVertexBorderLocation = otherVertexBorder.Location;
                                Point bend = myCoordinateManager.getBendForTreeEdge(edge, ref otherVertexBorderLocation, child);
                                otherVertexBorder.Location = otherVertexBorderLocation;
                                // The first crossed sibling gives the bend; later crossings only
                                // shift it away from positions used by earlier edges.
                                if (newBend.IsEmpty)
                                {
                                    newBend = bend;
                                }
                                else
                                {
                                    myCoordinateManager.updateBend(ref newBend, busyPositions);
                                }
                            }
                        }
                    }
                    if (!newBend.IsEmpty)
                    {
                        Point rootBend = myCoordinateManager.getBendForTreeEdge(edge, ref newBend, child);
                        myCoordinateManager.updateBend(ref newBend, busyPositions);

                        // The first core segment is split at the bend: it now ends at rootBend and
                        // a new segment joins rootBend to the old endpoint.
                        EdgeSegmentLine segment = edge.Body.FirstCoreSegment;
                        Point outerPoint = segment.InPoint;
                        segment.InPoint = rootBend;
                        EdgeSegmentLine theOtherSeg = factory.createEdgeSegmentLine(rootBend, outerPoint);

                        edge.Body.addSegment(theOtherSeg);


                        // update coordinates
                        busyPositions.Add(segment.InPoint);
                        busyPositions.Add(theOtherSeg.OutPoint);
                    }
                }
                // Recursion happens per child after its own edges are routed, so deeper levels see
                // the parent's edges already bent.
                routTreeEdges(graph, child);
            }
            // This cleanup scans every edge of the graph on each recursive call, not just this
            // subtree.
            System.Collections.IEnumerator iter = graph.edges().GetEnumerator();
            while (iter.MoveNext())
            {
                Edge edge = (Edge)iter.Current;
                if (!edge.Body.Empty)
                {
                    IList segments = edge.Body.segments();
                    // Iterates over a copy so zero-length segments can be removed from the live
                    // list without breaking the loop.
                    foreach (EdgeSegment segment in new System.Collections.ArrayList(segments))
                    {
                        // Only line segments of type 5 that are valid and have equal ends are
                        // dropped.
                        if (segment != null && segment.Type == 5 && segment.Valid)
                        {
                            Point inPoint = ((EdgeSegmentLine)segment).InPoint;
                            Point outPoint = ((EdgeSegmentLine)segment).OutPoint;
                            if (inPoint.Equals(outPoint))
                            {
                                segments.Remove(segment);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rout the edges, that are not the edges of the tree.
        /// </summary>
        /// <param name="Graph">graph it is the arranged graph </param>
        private void routOtherEdges(Graph graph)
        {
            System.Collections.IEnumerator iter = graph.edges().GetEnumerator();
            while (iter.MoveNext())
            {
                Edge edge = (Edge)iter.Current;
                // Edges already routed as tree edges keep their bodies; only still-empty ones get
                // the default straight body.
                if (edge.Body.Empty)
                {
                    edge.calculateDefaultBody();
                }
            }
        }


        /// <summary>
        /// Rout the edges, that are not the edges of the tree.
        /// </summary>
        /// <param name="Graph">graph it is the arranged graph </param>
        /// <param name="vertex">vertex it is vertex we will route</param>
        private void routOtherEdges(Graph graph, Vertex root)
        {
            GraphElementId graphElementId = root.Id;
            IList allIncEdges = graph.getIncidentEdges(graphElementId);
            IList leftEdges = new System.Collections.ArrayList();
            IList rightEdges = new System.Collections.ArrayList();
            // Incident edges are split by which side of the root's main coordinate their other end
            // lies on.
            myCoordinateManager.sortEdgeAccordingToMainCoordinate(allIncEdges, root, leftEdges, rightEdges);
            routOneSideEdges(leftEdges, true, root, allIncEdges);
            routOneSideEdges(rightEdges, false, root, allIncEdges);

            IList children = myHierarchy.getChildren(graphElementId);
            for (int i = 0; i < children.Count; i++)
            {
                Vertex child = (Vertex)children[i];
                routOtherEdges(graph, child);
            }
        }

        /// <summary>
        /// Rout the edges, that are not the edges of the tree.
        /// Assume, that all edges is in the coordinates.
        /// </summary>
        /// <param name="edges">edges the edges should be arranged</param>
        /// <param name="edgesAreLeft">denotes, whether edges in the left relatively to the vertex or not</param>
        /// <param name="root">root denotes the box of the vertex to edges should be arranged</param>
        /// <param name="allIncEdges">allIncEdges all edges that are incident to vertex</param>
        private void routOneSideEdges(IList edges, bool edgesAreLeft, Vertex root, IList allIncEdges)
        {
            GraphElementFactory factory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            LineSegment xIntersecton = new LineSegment();
            LineSegment yIntersecton = new LineSegment();
            for (int i = 0; i < edges.Count; i++)
            {
                Edge edge = (Edge)edges[i];
                Vertex start = (Vertex)edge.getStart();
                Vertex end = (Vertex)edge.getEnd();

                LineSegment xOverlap = LineSegment.getIntersectionTo(start.getDescriptor().X, start.getDescriptor().X + start.getDescriptor().Width, end.getDescriptor().X, end.getDescriptor().X + end.getDescriptor().Width, xIntersecton);
                LineSegment yOverlap = LineSegment.getIntersectionTo(start.getDescriptor().Y, start.getDescriptor().Y + start.getDescriptor().Height, end.getDescriptor().Y, end.getDescriptor().Y + end.getDescriptor().Height, yIntersecton);

                // When the two boxes overlap along either axis a straight default body is used
                // instead of a bent route.
                if ((xOverlap != null) || (yOverlap != null))
                {
                    edge.calculateDefaultBody();
                }
                else
                {
                    Point rootAttach = myCoordinateManager.getRootAttach(edgesAreLeft, root, allIncEdges);
                    Point anotherEndPointAttach = myCoordinateManager.getAnotherEndAttach(edgesAreLeft, (Vertex)edge.getAnotherEndPoint(root.Id));
                    Point bend = myCoordinateManager.getBend(rootAttach, anotherEndPointAttach);
                    System.Collections.IList tempSegList = new System.Collections.ArrayList(2);
                    // Segments follow the edge direction, so the list runs from start to end
                    // whichever end the root is.
                    if (edge.startsWith(root.Id))
                    {
                        tempSegList.Add(factory.createEdgeSegmentLine(rootAttach, bend));
                        tempSegList.Add(factory.createEdgeSegmentLine(bend, anotherEndPointAttach));
                    }
                    else
                    {
                        tempSegList.Add(factory.createEdgeSegmentLine(anotherEndPointAttach, bend));
                        tempSegList.Add(factory.createEdgeSegmentLine(bend, rootAttach));
                    }
                    edge.Body.reset(tempSegList);
                    // The two-segment body is reduced after reset, so a degenerate bend can
                    // collapse it.
                    edge.reduceBody();
                }
            }
        }


        /// <summary>
        /// Returns the collection of edges between vertex and root.
        /// </summary>
        /// <param name="Graph">graph it is the arranged graph </param>
        /// <param name="vertex">vertex it is vertex we will try to find edges to root</param>
        /// <param name="root">root it is root vertex</param>
        /// <returns>IList all edges, that connect vertex and root </returns>
        private IList getAllEdgesToRoot(Graph graph, Vertex vertex, Vertex root)
        {
            GraphElementId vertexId = vertex.Id;
            GraphElementId rootId = root.Id;
            IList incEdges = graph.getIncidentEdges(vertexId);
            IList toRootEdges = new System.Collections.ArrayList();
            for (int i = 0; i < incEdges.Count; i++)
            {
                Edge edge = (Edge)incEdges[i];
                // Edges in both directions count, and several parallel edges to the root are all
                // returned.
                if (edge.getAnotherEndPoint(vertexId).Id.Equals(rootId))
                {
                    toRootEdges.Add(edge);
                }
            }
            return toRootEdges;
        }
    }
}
