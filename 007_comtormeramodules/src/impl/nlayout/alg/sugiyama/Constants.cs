using System;

namespace com.tormera.modules.impl.nlayout.alg.sugiyama
{
	
	
	/// <summary>
	/// Represents set of contants widely used to handle layout computing.
	/// </summary>
    public abstract class Constants
    {

        #region json
        
        /// <summary>
        /// Module name.
        /// </summary>
        public const System.String MODULE_NAME = "com.tormera.modules.impl.nlayout.alg.sugiyama";
        /// <summary>
        /// Option name. Vertex box aling strategy.
        /// </summary>
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_ON = "option.justification";
        /// <summary>
        /// Option name. Vertex box aling strategy.
        /// </summary>
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OD = "option.justification.description";
        /// <summary>
        /// Option group name. Vertex box aling strategy.
        /// </summary>
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OPN = "option.justification.publicname";
        /// <summary>
        /// Option value. The top vertex alignment.
        /// </summary>
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_TOP = "Top";
        /// <summary>
        /// Option default value. The center vertex alignment.
        /// </summary>
        public static readonly System.String VERTEX_BOX_ALIGN_STRATEGY_OV_DF = "Center";
        /// <summary>
        /// Option value. The center vertex alignment.
        /// </summary>
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER = "Center";
        /// <summary>
        /// Option value. The bottom vertex alignment.
        /// </summary>
        public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_BOTTOM = "Bottom";

        /// <summary>
        /// Option name. Hierarchy representation strategy.
        /// </summary>
        public const System.String HIERARCHY_REPRESENTATION_ON = "option.inheritance";
        /// <summary>
        /// Option group name. Hierarchy representation strategy.
        /// </summary>
        public const System.String HIERARCHY_REPRESENTATION_OPN = "option.inheritance.publicname";
        /// <summary>
        /// Option name. Hierarchy representation strategy.
        /// </summary>
        public const System.String HIERARCHY_REPRESENTATION_OD = "option.inheritance.description";
        
        /// <summary>
        /// Option value. The Vertical hierarchy representation.
        /// </summary>
        public const System.String HIERARCHY_REPRESENTATION_OV_VERTICAL = "Vertical";
        
        /// <summary>
        /// Option value. The Horizontal hierarchy representation.
        /// </summary>
        public const System.String HIERARCHY_REPRESENTATION_OV_HORIZONTAL = "Horizontal";
        
        /// <summary>
        /// Option default value. The Horizontal hierarchy representation.
        /// </summary>
        public static readonly System.String HIERARCHY_REPRESENTATION_OV_DF = "Horizontal";

        /// <summary>
        /// Option name. Layer ordering heuristics.
        /// </summary>
        public const System.String LAYER_ORDERING_HEURISTICS_ON = "option.layout.sugiyama.layerOrderingHeuristics";
        /// <summary>
        /// Option group name. Layer ordering heuristics.
        /// </summary>
        public const System.String LAYER_ORDERING_HEURISTICS_OPN = "option.layout.sugiyama.layerOrderingHeuristics.publicname";
        /// <summary>
        /// Option name. Layer ordering heuristics.
        /// </summary>
        public const System.String LAYER_ORDERING_HEURISTICS_OD = "option.layout.sugiyama.layerOrderingHeuristics.description";
        /// <summary>
        /// Option value. Barycenter.
        /// </summary>
        public const System.String LAYER_ORDERING_HEURISTICS_OV_BARYCENTER = "Barycenter";
        /// <summary>
        /// Option value. Median.
        /// </summary>
        public const System.String LAYER_ORDERING_HEURISTICS_OV_MEDIAN = "Median";
        /// <summary>
        /// Option value. Hybrid heuristics.
        /// </summary>
        public const System.String LAYER_ORDERING_HEURISTICS_OV_HYBRID = "Hybrid";

        /// <summary>
        /// Option name. Layer ordering heuristics.
        /// </summary>
        public const System.String HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_ON = "option.layout.sugiyama.hybridProportionParameter";
        /// <summary>
        /// Option group name. Layer ordering heuristics.
        /// </summary>
        public const System.String HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OPN = "option.layout.sugiyama.hybridProportionParameter.publicname";
        /// <summary>
        /// Option name. Layer ordering heuristics.
        /// </summary>
        public const System.String HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OD = "option.layout.sugiyama.hybridProportionParameter.description";

        /// <summary>
        /// Option value. Min Proportion.
        /// </summary>
        public const double HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OV_MIN = 0.0;
        /// <summary>
        /// Option value. Max Proportion.
        /// </summary>
        public const double HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OV_MAX = 1.0;
        /// <summary>
        /// Option value. Default Proportion.
        /// </summary>
        public const double HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OV_DF = 0.7;

        /// <summary>
        /// Option name. Vertical distance between vertices.
        /// </summary>
        public const System.String MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_ON = "option.layout.sugiyama.minVerticalDistance";
        /// <summary>
        /// Option group name. Vertical distance between vertices.
        /// </summary>
        public const System.String MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OPN = "option.layout.sugiyama.minVerticalDistance.publicname";
        /// <summary>
        /// Option name. Vertical distance between vertices.
        /// </summary>
        public const System.String MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OD = "option.layout.sugiyama.minVerticalDistance.description";
        /// <summary>
        /// Option max value. Vertical between vertices.
        /// </summary>
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MAX = 1000;
        /// <summary>
        /// Option min value. Vertical between vertices.
        /// </summary>
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MIN = 20;
        /// <summary>
        /// Option default value. Vertical between vertices.
        /// </summary>
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_DF = 60;

        /// <summary>
        /// Option name. Horizontal distance between vertices.
        /// </summary>
        public const System.String MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_ON = "option.layout.sugiyama.minHorizontalDistance";
        /// <summary>
        /// Option group name. Horizontal distance between vertices.
        /// </summary>
        public const System.String MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OPN = "option.layout.sugiyama.minHorizontalDistance.publicname";
        /// <summary>
        /// Option name. Horizontal distance between vertices.
        /// </summary>
        public const System.String MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OD = "option.layout.sugiyama.minHorizontalDistance.description";
        /// <summary>
        /// Option max value. Horizontal between vertices.
        /// </summary>
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MAX = 1000;
        /// <summary>
        /// Option min value. Horizontal between vertices.
        /// </summary>
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MIN = 20;
        /// <summary>
        /// Option default value. Horizontal between vertices.
        /// </summary>
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_DF = 60;
        #endregion json
        /// <summary>
        /// Top vertex alignment.
        /// </summary>
        public const sbyte TOP_VERTEX_ALIGNMENT = 1;
        /// <summary>
        /// Center vertex alignment.
        /// </summary>
        public const sbyte CENTER_VERTEX_ALIGNMENT = 2;
        
        /// <summary>
        /// Bottom vertex alignment.
        /// </summary>
        public const sbyte BOTTOM_VERTEX_ALIGNMENT = 4;
        
        /// <summary>
        /// Barycenter  layer ordering heuristics.
        /// </summary>
        public const sbyte BARYCENTER_LAYER_ORDERING_HEURISTICS = 1;
        /// <summary>
        /// Median  layer ordering heuristics.
        /// </summary>
        public const sbyte MEDIAN_LAYER_ORDERING_HEURISTICS = 2;
        /// <summary>
        /// Hybrid  layer ordering heuristics.
        /// </summary>
        public const sbyte HYBRID_LAYER_ORDERING_HEURISTICS = 4;
        
        /// <summary>
        /// Constant for horizontal hierachy.
        /// </summary>
        public const bool HORIZONTAL_HIERARCHY_DIRECTION = false;
        /// <summary>
        /// Constant for vertical hierachy.
        /// </summary>
        public const bool VERTICAL_HIERARCHY_DIRECTION = true;

        /// <summary>
        /// Option name. Kind of spring efficiency algorithm.
        /// </summary>
        public const System.String KIND_OF_SPRING_ON = "option.layout.spring.kind";
        /// <summary>
        /// Option group name. Kind of spring efficiency algorithm.
        /// </summary>
        public const System.String KIND_OF_SPRING_OPN = "option.layout.spring.kind.publicname";
        /// <summary>
        /// Option name. Kind of spring efficiency algorithm.
        /// </summary>
        public const System.String KIND_OF_SPRING_OD = "option.layout.spring.kind.description";
        /// <summary>
        /// Option value. Simple spring efficiency algorithm.
        /// </summary>
        public const System.String KIND_OF_SPRING_SIMPLE = "Simple";
        /// <summary>
        /// Option default value. Simple spring efficiency algorithm.
        /// </summary>
        public static readonly System.String KIND_OF_SPRING_DF = "Simple";
        /// <summary>
        /// Option value. FR spring efficiency algorithm.
        /// </summary>
        public const System.String KIND_OF_SPRING_FR = "FR";

        /// <summary>
        /// Option name. Repulsion constant.
        /// </summary>
        public const System.String REPULSION_CONSTANT_ON = "option.layout.spring.repulstion";
        /// <summary>
        /// Option group name. Repulsion constant.
        /// </summary>
        public const System.String REPULSION_CONSTANT_OPN = "option.layout.spring.repulstion.publicname";
        /// <summary>
        /// Option description. Repulsion constant.
        /// </summary>
        public const System.String REPULSION_CONSTANT_OD = "option.layout.spring.repulstion.description";
        /// <summary>
        /// Option value. min. Repulsion constant.
        /// </summary>
        public const double REPULSION_CONSTANT_MIN = 0.0;
        /// <summary>
        /// Option value. max. Repulsion constant.
        /// </summary>
        public const double REPULSION_CONSTANT_MAX = 200.0;
        /// <summary>
        /// Option value. default. Repulsion constant.
        /// </summary>
        public const double REPULSION_CONSTANT_DF = 3.0;
        /// <summary>
        /// Option name. Movement factor.
        /// </summary>
        public const System.String MOVEMENT_FACTOR_ON = "option.layout.spring.movement";
        /// <summary>
        /// Option group name. Movement factor.
        /// </summary>
        public const System.String MOVEMENT_FACTOR_OPN = "option.layout.spring.movement.publicname";
        /// <summary>
        /// Option description. Movement factor.
        /// </summary>
        public const System.String MOVEMENT_FACTOR_OD = "option.layout.spring.movement.description";
        /// <summary>
        /// Option value. min. Movement factor.
        /// </summary>
        public const double MOVEMENT_FACTOR_MIN = 0.0;
        /// <summary>
        /// Option value. max. Movement factor.
        /// </summary>
        public const double MOVEMENT_FACTOR_MAX = 200.0;
        /// <summary>
        /// Option value. default. Movement factor.
        /// </summary>
        public const double MOVEMENT_FACTOR_DF = 10.5;

        
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected Constants()
        {
        }

        /// <summary>
        /// Finds align correspondence.
        /// </summary>
        public static sbyte findVertexAlignCorrespondence(System.String stringRepr)
        {
            // Matching is ordinal and case-sensitive through String.Equals; any text other than
            // Top or Center, including null, gives bottom alignment.
            if (VERTEX_BOX_ALIGN_STRATEGY_OV_TOP.Equals(stringRepr))
            {
                return TOP_VERTEX_ALIGNMENT;
            }
            else if (VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER.Equals(stringRepr))
            {
                return CENTER_VERTEX_ALIGNMENT;
            }
            else
            {
                return BOTTOM_VERTEX_ALIGNMENT;
            }
        }
        
        /// <summary>
        /// Finds hierarchy heuristics correspondence.
        /// </summary>
        public static sbyte findLayerOrderingHeuristicsCorrespondence(System.String stringRepr)
        {
            // Barycenter, Median and Hybrid are matched; any other text and null give
            // BARYCENTER_LAYER_ORDERING_HEURISTICS.
            if (LAYER_ORDERING_HEURISTICS_OV_BARYCENTER.Equals(stringRepr))
            {
                return BARYCENTER_LAYER_ORDERING_HEURISTICS;
            }
            else if (LAYER_ORDERING_HEURISTICS_OV_MEDIAN.Equals(stringRepr))
            {
                return MEDIAN_LAYER_ORDERING_HEURISTICS;
            }
            else if (LAYER_ORDERING_HEURISTICS_OV_HYBRID.Equals(stringRepr))
            {
                return HYBRID_LAYER_ORDERING_HEURISTICS;
            }
            else
            {
				return BARYCENTER_LAYER_ORDERING_HEURISTICS;
            }
        }
        
        /// <summary>
        /// Finds hierarchy direction correspondence.
        /// </summary>
        public static bool findHierarchDirectionCorrespondence(System.String stringRepr)
        {
            // Only the exact text Horizontal gives the horizontal direction; anything else,
            // including null, gives vertical.
            if (HIERARCHY_REPRESENTATION_OV_HORIZONTAL.Equals(stringRepr))
            {
                return HORIZONTAL_HIERARCHY_DIRECTION;
            }
            else
            {
                return VERTICAL_HIERARCHY_DIRECTION;
            }
        }
    }
}
