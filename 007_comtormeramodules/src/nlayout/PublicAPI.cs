#region Using directives

using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.algorithm;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.identification;
using ILayoutManager = com.tormera.modules.nlayout.LayoutManager;
using DiagramType = com.tormera.modules.nlayout.uml.DiagramType;
using MutableBoolean = com.tormera.modules.nlayout.util.MutableBoolean;
using System;
using System.Collections;
using System.Drawing;

#endregion

namespace com.tormera.modules.nlayout
{
	/// <summary>
	/// Groups the factories that create every kind of engine object, so an integrator reaches them
	/// through one entry point.
	/// </summary>
	public interface LayoutFactoryManager
	{
        GraphElementFactory GraphElementFactory { get; }
        com.tormera.modules.nlayout.graph.structure.TraversalFactory TraversalFactory { get; }
        IdentificationFactory IdentificationFactory { get; }
        PropertyDescriptorFactory PropertyDescriptorFactory { get; }
        LayoutFactory LayoutFactory { get; }
        EventFactory EventFactory { get; }
    }

    /// @since 2.9
    public interface LayoutFactory
    {
        /// <summary>
        /// Lookup of layout algorithms by diagram type or by handler name.
        /// </summary>
        AlgorithmsKeeper AlgorithmsKeeper { get; }
        ModulePropertiesManager ModulePropertiesManager { get; }

        /// <param name="type">Diagram type.</param>
        LayoutManager createLayoutManager(DiagramType type, PropertyManager propertyManager);
        /// <summary>
        /// Builds algorithm and settings descriptions from the values an integrator's service
        /// exposes.
        /// </summary>
        AlgorithmInfo createAlgorithmInfo(LService service);
        ModulePropertiesInfo createModulePropertiesInfo(LService service);

        /// <summary>
        /// Maps a diagram type name to its DiagramType value.
        /// </summary>
        DiagramType getDiagramType(String dtName);
    }

    /// <summary>
    /// C# interface.
    ///
    /// A layout engine which performs specific type of layout.
    /// </summary> 
    /// @since 2.9
    public interface LayoutManager
    {

        /// <summary>
        /// Sets how ids are produced for elements the engine creates itself.
        /// </summary>
        IdGenerator IdGenerator { get; set; }
        DiagramType DiagramType { get; set; }
        /// <summary>
        /// Sets whether edges are represented as straight lines rather than as bent bodies.
        /// </summary>
        bool EdgeRepresentationIsLinear { get; set; }
        IList AlgorithmsNames { get; }

        /// <summary>
        /// With avoidOverlapping set, the returned info may hold a position other than the one
        /// requested.
        /// </summary>
        VertexInfo vertexCreated(VertexInfo vertexInfo, bool avoidOverlapping);
        /// <summary>
        /// Reshaping one vertex can move other elements, so a whole store of changed infos is
        /// returned.
        /// </summary>
        InfoStore vertexReshaped(VertexInfo vertexInfo, bool avoidOverlapping);
        void vertexDeleted(GraphElementId vertexId);
        EdgeInfo edgeCreated(EdgeInfo edgeInfo);
        void edgeDeleted(GraphElementId edgeId);
        /// <summary>
        /// Recomputes label positions for one edge and returns the edge's updated info.
        /// </summary>
        EdgeInfo labelsReseted(LabelsResetedRequest request);
        /// <summary>
        /// Predicts the new body of an edge while the user is dragging one of its bend points or
        /// segments.
        /// </summary>
        EdgeInfo bodyPredictionUtil(BodyPredictionRequest request);
        void sideAffixedVertexPositionPredictionUtil(VertexInfo vertexInfo);
        InfoStore selectedGroupCreated(InfoStore createdElements, bool avoidVertexOverlapping);
        /// <summary>
        /// The requirements map is an untyped dictionary and its keys are defined by the
        /// implementation.
        /// </summary>
        InfoStore selectedGroupReshaped(InfoStore reshapedElements, IDictionary requirements); 
        void selectedGroupDeleted(IList deletedElementsIds);
        void selectedGroupUpdated(InfoStore updatedElements);
        /// <summary>
        /// The doLayout family returns only the infos the caller must apply back to its diagram.
        /// </summary>
        InfoStore doLayout(LayoutRequest request);
        InfoStore doInitialLayout(LayoutRequest request);
        InfoStore orderEdges(IList ids, bool orderIncident);
        /// <summary>
        /// Lays out only the part of the diagram reached from the given vertices.
        /// </summary>
        InfoStore doPartialLayout(IList generatrixVerticesIds);
        InfoStore doLayoutWith(LayoutRequest request);
        InfoStore doInnerLayout(LayoutRequest request);
        /// <summary>
        /// alignSide is a raw sbyte side code and no named constants for it are declared here.
        /// </summary>
        InfoStore alignVertices(IList verticesIdsToAlign, sbyte alignSide);
        InfoStore arrangeVertices(IList verticesIdsToArange, Point guidePoint, bool avoidOverlapping);

        Edge getEdge(EdgeInfo info);
    }

    /// <summary> Describes a layout algorithm: its names, its instance and its
    /// applicability to diagram types.
    /// </summary>
    public interface AlgorithmInfo
    {
        String Name { get; }
        String Handler { get; }
        String Description { get; }
        Algorithm Instance { get; }
        /// <summary>
        /// Returns BAD_QUALITY for a diagram type the algorithm does not suit.
        /// </summary>
        sbyte getQuality(DiagramType diagramType);
        bool isApplicable(DiagramType diagramType);
    }

    /// <summary>
    /// Quality is an sbyte, so the lowest possible value marks an unusable algorithm and any real
    /// score ranks above it.
    /// </summary>
    public struct AlgorithmInfoConstants
    {
        public const sbyte BAD_QUALITY = SByte.MinValue;
    }

    /// <summary> Enables to get appropriate layout algorithm by information
    /// assigned to it. This information takes the form of curtain DiagramType
    /// constant.
    /// </summary>
    public interface AlgorithmsKeeper
    {
        /// <summary>
        /// Picks among the algorithms by the quality each reports for the diagram type.
        /// </summary>
        AlgorithmInfo getBestAlgorithmInfo(DiagramType diagramType);
        AlgorithmInfo getAlgorithmInfo(String handle);
        /// <summary>
        /// Returns the handler names of every algorithm that applies to the diagram type.
        /// </summary>
        IList getAllAlgorithmHandlers(DiagramType diagramType);
    }

    /// <summary>
    /// An interface to be implemented by a modeler integrator
    /// to provide a layout engine with  UPDL information extracted
    /// from the layout engine's serice object
    /// </summary>
    public interface LService
    {
        System.Type ServiceClass { get; }
        /// <summary>
        /// Values come back as strings, and the caller parses them.
        /// </summary>
        String getPropertyValue(String name);
        String getLocalisedPropertyValue(String name);
    }

    /// <summary>
    /// An interface to be implmented by an object that is able to
    /// localise the layout engine's resources (properties names)
    /// </summary>

    public interface ResourceManager
    {
        String getLocalizedPropertyValue(String moduleName,
                                         String proertyName, 
                                         String defaultPropertyValue);
    }

    /// <summary>
    /// Gives access to shared helpers and to the default property manager.
    /// </summary>
    public interface UtilManager
    {
        LayoutUtil LayoutUtil { get; }
        GraphUtil GraphUtil { get; }
        /// <summary>
        /// The property name is spelled TopolotyManager and callers must use that spelling.
        /// </summary>
        TopologyManager TopolotyManager { get; }
        Sorter Sorter { get; }
        PropertyManager DefaultPropertyManager { get; }
    }

    public interface LabelHelper
    {
        void positionLabels(Edge edge);
    };

    public interface EdgeHelper
    {
        Edge createEdgeFromInfo(Graph parentGraph, EdgeInfo edgeInfo);
        /// <summary>
        /// causeUpdate is an output: the method sets it when reading the info caused a change other
        /// elements depend on.
        /// </summary>
        Edge scanEdgeLocationParametersFromInfo(	Graph parentGraph, EdgeInfo edgeInfo,
                                              	EdgeReshapeInstructions instructions,	MutableBoolean causeUpdate);
        void validateEdge(Edge justCreatedEdge, MutableBoolean edgeCausedUpdate);
    };

    public interface VertexHelper
    {
        /// <summary>
        /// The last flag controls whether a vertex given without a position is placed clear of
        /// other elements.
        /// </summary>
        Vertex createVertexFromInfoAndValidtae(Graph parentGraph, VertexInfo vertexInfo, 
			bool avoidOverlapping, bool placeNullPositionedVertexWithoutOverlapping);
        Vertex createVertexFromInfo(Graph parentGraph, VertexInfo vertexInfo);
        Vertex scanVertexLocationParametersFromInfo(Graph parentGraph, VertexInfo vertexInfo, 
			                             bool avoidOverlapping);
        /// <summary>
        /// Tells whether the last create or scan call changed the element, which the caller needs
        /// in order to report updates.
        /// </summary>
        bool hasElementBeenUpdated();
    };

    public interface LayoutUtil
    {

        /// <summary>
        /// Returns a weight for one label of the given edge, used when positioning labels.
        /// </summary>
        double calculateWeightCoefficient(EdgeInfo edgeInfo, LabelDescriptor labelInfo);

        /// <summary>
        /// Returns a top-left point where the rectangle can sit without covering existing elements.
        /// </summary>
        Point findFreePlace(LayoutManager context, Rectangle rectToBePlaced);

        /// <summary>
        /// startX and stratY give the origin at which the laid-out graph is placed.
        /// </summary>
        InfoStore layoutGraph(Graph graph, int startX, int stratY);

		// Lays out edge by calling the algorithm's methods that do it
        EdgeInfo layoutEdge(EdgeInfo info, GraphElementInfo start, GraphElementInfo end, BodyPredictionRequest request);
    }
}

namespace com.tormera.modules.nlayout.adjustment
{
    /// <summary> Interface for representing contextsensitive information about
    /// customizable property
    /// </summary>
    public interface PropertyDescriptor
    {
        String Name { get; }
        String PublicName { get; set; }
        String Description { get; set; }
        /// <summary>
        /// Holds one of the LAYOUT_PROPERTY_*_TYPE codes.
        /// </summary>
        sbyte Type { get; }
        String DefaultValueString { get; }
        /// <summary>
        /// Converts a stored string into a value of this property's type.
        /// </summary>
        Object parseValue(String claimantOptionValue);
    }

    /// <summary>
    /// From INT onwards the codes are distinct bits, but BOOL is 0 and so cannot be tested as a bit
    /// flag.
    /// </summary>
    public struct PropertyDescriptorConstants
    {
        public const sbyte LAYOUT_PROPERTY_BOOL_TYPE = 0;
        public const sbyte LAYOUT_PROPERTY_INT_TYPE = 1;
        public const sbyte LAYOUT_PROPERTY_DOUBLE_TYPE = 2;
        public const sbyte LAYOUT_PROPERTY_STRING_TYPE = 4;
        public const sbyte LAYOUT_PROPERTY_SELECT_TYPE = 8;
    }

    public interface PropertyDescriptorFactory
    {
        IntPropertyDescriptor createIntPropertyDescriptor(String name);
        DoublePropertyDescriptor createDoublePropertyDescriptor(String name);
        BooleanPropertyDescriptor createBooleanPropertyDescriptor(String name);
        SelectPropertyDescriptor createSelectPropertyDescriptor(String name);
    }

    /// <summary> Interface for representing contextsensitive information about the
    /// customizable property, which accepts some string value
    /// </summary>
    public interface SelectPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The allowed strings, with DefaultValueIndex pointing into this list.
        /// </summary>
        IList Values { get; set; }
        String DefaultValue { get; }
        int DefaultValueIndex { get; set; }
        /// <summary>
        /// Valid means the string is one of Values.
        /// </summary>
        bool valueIsValid(String value);
    }

    /// <summary> Interface for representing contextsensitive information about the
    /// customizable property, which accepts integer value
    /// </summary>
    public interface IntPropertyDescriptor : PropertyDescriptor
    {
        int MaxValue { get; set; }
        int MinValue { get; set; }
        int DefaultValue { get; set; }
        /// <summary>
        /// Checks the value against MinValue and MaxValue, which together set the accepted range.
        /// </summary>
        bool valueIsInBounds(int value);
    }

    /// <summary>
    /// With these defaults every int is in bounds, so no range applies until MinValue or MaxValue
    /// is set.
    /// </summary>
    public struct IntPropertyDescriptorConstants
    {
        public const int DEFAULT_MAX_VALUE = Int32.MaxValue;
        public const int DEFAULT_MIN_VALUE = Int32.MinValue;
    }

    /// <summary> Interface for representing contextsensitive information about the
    /// customizable property, which accepts double value
    /// </summary>
    public interface DoublePropertyDescriptor : PropertyDescriptor
    {
        double MaxValue { get; set; }
        double MinValue { get; set; }
        double DefaultValue { get; set; }
        bool valueIsInBounds(double value);
    }

    public struct DoublePropertyDescriptorConstants
    {
        /// <summary>
        /// Double.MinValue is the most negative double, not the smallest positive one, so the
        /// default range is unlimited.
        /// </summary>
        public const double DEFAULT_MAX_VALUE = Double.MaxValue;
        public const double DEFAULT_MIN_VALUE = Double.MinValue;
    }

    /// <summary> Interface for representing contextsensitive information about the
    /// customizable property, which accepts booleanvalue
    /// </summary>
    public interface BooleanPropertyDescriptor : PropertyDescriptor
    {
        bool DefaultValue { get; set; }
    }

    /// <summary> Interface for representing contextsensitive information about the
    /// customizable property, which accepts string value.
    /// </summary>
    public interface ModulePropertiesInfo
    {
        ModuleProperties ModuleProperties { get; }
        String Handler { get; }
        /// <summary>
        /// Builds a Windows Forms control for editing these settings, bound to the given property
        /// manager.
        /// </summary>
        System.Windows.Forms.Control getUI(PropertyManager porpertyManager);
    }

    public interface ModulePropertiesManager
    {
        /// <summary>
        /// Returns settings info for a module by its handler name.
        /// </summary>
        ModulePropertiesInfo getModulePropertiesInfo(String handler);
    }

    public interface ModulePropertiesInfoCreator
    {
        /// <returns>A ModulePropertyInfo implementation to be returned
        ///   by the PropertiesManager class
        /// </returns>
        ModulePropertiesInfo createModulePropertiesInfo(LService lService);
    }

    /// <summary>
    /// An interface to be implemented by a modeler integrator
    /// that encapsulates method for access to the modeler properties
    /// bundle.
    /// </summary>

    public interface PropertyManager
	{
        /// <summary>
        /// Returns defaultValue when the property has no stored value.
        /// </summary>
        String getValue(String propertyName, String defaultValue);
        void setValue(String propertyName, String propertyValue);
    }

    /// <summary>
    /// An interface to be impelmented by an object that is considered
    /// the layout engine internal configuration entity encapsulating all technical definitions.
    /// </summary>
    public interface ModuleProperties{ 
        String ModuleName { get; }
        /// <summary>
        /// Enumerates the module's property descriptors.
        /// </summary>
        IEnumerator properties();
        PropertyDescriptor getPropertyDescriptor(String optionName);
    }
}

namespace com.tormera.modules.nlayout.events
{
    /// <summary>
    /// Creates request and option objects for calls into the layout manager.
    /// </summary>
    public interface EventFactory
    {
        LabelsResetedRequest createLabelsResetedRequest(GraphElementId edgeId);
		BodyPredictionRequest createBodyPredictionRequest(GraphElementId edgeId);
		/// <summary>
		/// Builds the page and field sizes used by print pagination.
		/// </summary>
		PrintOptions createPrintOptions(Size pageSize, Size fieldSize);

		/// <summary> Creates DoLayoutRequest initializing its fields by defaults.</summary>
		LayoutRequest createLayoutRequest();

		/// <summary> Creates DoLayoutRequest initializing by the specified algorithm name.</summary>
		LayoutRequest createLayoutRequest(String algorithmName);

        ManagerResponse createManagerResponse();
		
		EdgeReshapeInstructions createEdgeReshapeInstructions();

		VertexReshapeInstructions createVertexReshapeInstructions();
	}

	/// <summary>
	/// Bit flags that can be combined with OR, for example 3 means both recompute labels and
	/// position adornments.
	/// </summary>
	public struct EdgeReshapeInstructionConstants
	{
		public const int TO_PLACE_LABELS = 1;		// To calculate new preffered label position or not
		// If the bit is not set the old information about this will be read from the 'EdgeInfo'.
		public const int TO_POSITION_ADORNMENTS = 2;
	}

	/// <summary>
	/// A bit flag; with it clear the vertex keeps the placement already held in its VertexInfo.
	/// </summary>
	public struct VertexReshapeInstructionConstants
	{
		public const int TO_AVOID_OVERLAPPING = 1; 	// To be placed without overlapping to other elements or not
		// If the bit is not set the old information about this will be read from the 'VertexInfo'.
	}

	//Display information to be served when it comes to the `PRINT_PAGINATION`.
	public interface PrintOptions
	{
        /// <summary>
        /// PageSize and PageWidth/PageHeight describe the same value, as do FieldSize and
        /// FieldWidth/FieldHeight.
        /// </summary>
        Size PageSize { get; set; }
        int PageWidth { get; set; }
        int PageHeight { get; set; }
        Size FieldSize { get; set; }
        int FieldWidth { get; set; }
        int FieldHeight { get; set; }
	}

	/// <summary>
	/// Collects new label descriptors for one edge before labelsReseted is called.
	/// </summary>
	public interface LabelsResetedRequest
	{
        IList LabelsInfos { get; }
        IList LabelsInfosArray { get; }
        GraphElementId EdgeId { get; }
        void addLabelInfo(LabelDescriptor labelInfo);

	}

	/// <summary>Provides such a request to support interactive segments bodys changings.</summary>
	public interface BodyPredictionRequest
	{
        /// <summary>
        /// Only one kind of change is described at a time; ChangeType tells which set of fields
        /// applies.
        /// </summary>
        GraphElementId EdgeId { get; set; }
        sbyte ChangeType { get; }
        Point NewBendPointPosition { get; }
        /// <summary>
        /// Holds INVALID_ELEMENT_NO (-1) when the current change is not an ATOMIC_SHIFT.
        /// </summary>
        int BendPointToBeShiftedNo { get; }

        Point BendActionPoint { get; }
        int SegmentToBeBentNo { get; }
		
        Point Shift { get; }
        Point ParallelTranslationChange { set; }
        int SegmentToBeShiftedNo { get; }

		/// <summary>
		/// Makes the request an ATOMIC_SHIFT that moves bend point bendPointNo to the new position.
		/// </summary>
		void setAcomicShiftChange(Point newBendPointPosition, int bendPointNo);

		/// <summary>
		/// Makes the request an ATOMIC_BEND of segment segmentToBeBentNo at the given point.
		/// </summary>
		void setAcomicBendChange(Point bendActionPoint, int segmentToBeBentNo);
		
		/// <summary>
		/// Makes the request a translation of segment segmentToBeShiftedNo by the given shift.
		/// </summary>
		void setSegmentParallelTranslationChange(Point shift, int segmentToBeShiftedNo);
	}

	/// <summary>
	/// Values 0, 1, 2 and 4 are single codes, not combinable flags, since ATOMIC_SHIFT is 0.
	/// </summary>
	public struct BodyPredictionRequesConstants
	{
		/// <summary>
		/// Changing a bend point position.
		/// </summary>
		public const sbyte ATOMIC_SHIFT = 0;

		/// <summary>
		/// Changing a segment orientation.
		/// </summary>
		public const sbyte ATOMIC_BEND = 1;

		/// <summary>
		/// Changing a start point and the size of a line;
		/// </summary>
		public const sbyte COMPLETE_TRANSLATION = 2;

		/// <summary>
		/// to distinguish if a segment or a bend point was selected;
		/// </summary>
		public const sbyte PARTIAL_TRANSLATION = 4;

		/// <summary>
		/// Marks a bend point or segment number as not set.
		/// </summary>
		public const int INVALID_ELEMENT_NO = -1;
	}

    public interface LayoutRequest
    { 
        PrintOptions PrintOptions { get; set; }
        String AlgorithmHandler { get; set; }
        /// <summary>
        /// Target width-to-height proportion of the area the layout should fill.
        /// </summary>
        double VisibleAreaProportion { get; set; }
        /// <summary>
        /// Ids of elements the layout should not move.
        /// </summary>
        IList ElementsToSave { get; set; }

        /// <summary>Id of element's star which center should be preserved as stable by layout</summary>
        GraphElementId RootId { get; set; }

        InfoStore CreatedElements { get; set; }
        /// <summary>
        /// When true, the layout does not need to treat any elements as newly created.
        /// </summary>
        bool thereAreNoCreatedElements();
    }

}
