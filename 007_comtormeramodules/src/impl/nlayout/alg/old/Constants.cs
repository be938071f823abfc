namespace com.tormera.modules.impl.nlayout.alg.old {

    /// <summary>
    /// Option keys, visible names, descriptions, accepted values, limits and defaults for the
    /// layered (sugiyama) layout and the spring layout. Suffix ON is the option key, OPN its public
    /// name key, OD its description key, OV an accepted value or limit, and DF the default. The
    /// sbyte codes 1, 2 and 4 are distinct powers of two. Each numeric default lies inside its
    /// limits: 60 within 20 to 1000, 0.7 within 0 to 1, 3 and 10.5 within 0 to 200. The find
    /// methods below turn stored option strings into these codes.
    /// </summary>
    public abstract class Constants {
/////////////////////////////     module name
        /**
         * module name
         */
        public const string MODULE_NAME = "com.tormera.modules.impl.nlayout.alg.sugiyama";

/////////////////////////////     name of vertex alignment strategy parameter
        /**
         * name of vertex alignment strategy parameter
         */
        public const string VERTEX_BOX_ALIGN_STRATEGY_ON = "option.justification";

/////////////////////////////     description of vertex alignment strategy parameter (visible)
        /**
         * description of vertex alignment strategy parameter (visible)
         */
        public const string VERTEX_BOX_ALIGN_STRATEGY_OD = "option.justification.description";

/////////////////////////////     public name of vertex alignment strategy parameter (visible)
        /**
         * public name of vertex alignment strategy parameter (visible)
         */
        public const string VERTEX_BOX_ALIGN_STRATEGY_OPN = "option.justification.publicname";

/////////////////////////////     value of vertex alignment strategy parameter
        /**
         * value of vertex alignment strategy parameter
         */
        public const string VERTEX_BOX_ALIGN_STRATEGY_OV_TOP = "Top";

/////////////////////////////     value of vertex alignment strategy parameter
        /**
         * value of vertex alignment strategy parameter
         */
        public const string VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER = "Center";

/////////////////////////////     value of vertex alignment strategy parameter
        /**
         * value of vertex alignment strategy parameter
         */
        public const string VERTEX_BOX_ALIGN_STRATEGY_OV_BOTTOM = "Bottom";

/////////////////////////////     name of hierarchy representation mode parameter
        /**
         * name of hierarchy representation mode parameter
         */
        public const string HIERARCHY_REPRESENTATION_ON = "option.inheritance";

/////////////////////////////     public name of hierarchy representation mode parameter (visible)
        /**
         * public name of hierarchy representation mode parameter (visible)
         */
        public const string HIERARCHY_REPRESENTATION_OPN = "option.inheritance.publicname";

/////////////////////////////     description of hierarchy representation mode parameter (visible)
        /**
         * description of hierarchy representation mode parameter (visible)
         */
        public const string HIERARCHY_REPRESENTATION_OD = "option.inheritance.description";

/////////////////////////////     possible value of hierarchy representation mode parameter
        /**
         * possible value of hierarchy representation mode parameter
         */
        public const string HIERARCHY_REPRESENTATION_OV_VERTICAL = "Vertical";

/////////////////////////////     possible value of hierarchy representation mode parameter
        /**
         * possible value of hierarchy representation mode parameter
         */
        public const string HIERARCHY_REPRESENTATION_OV_HORIZONTAL = "Horizontal";

/////////////////////////////     name of heuristics for determination of the order of vertices within the layers parameter
        /**
         * name of heuristics for determination of the order of vertices within the layers parameter
         */
        public const string LAYER_ORDERING_HEURISTICS_ON = "option.layout.sugiyama.layerOrderingHeuristics";

/////////////////////////////     public name of heuristics for determination of the order of vertices within the layers parameter (visible)
        /**
         * public name of heuristics for determination of the order of vertices within the layers parameter (visible)
         */
        public const string LAYER_ORDERING_HEURISTICS_OPN = "option.layout.sugiyama.layerOrderingHeuristics.publicname";

/////////////////////////////     description of heuristics for determination of the order of vertices within the layers parameter (visible)
        /**
         * description of heuristics for determination of the order of vertices within the layers parameter (visible)
         */
        public const string LAYER_ORDERING_HEURISTICS_OD = "option.layout.sugiyama.layerOrderingHeuristics.description";

/////////////////////////////     possible value of heuristics for determination of the order of vertices within the layers parameter
        /**
         * possible value of heuristics for determination of the order of vertices within the layers parameter
         */
        public const string LAYER_ORDERING_HEURISTICS_OV_BARYCENTER = "Barycenter";

/////////////////////////////     possible value of heuristics for determination of the order of vertices within the layers parameter
        /**
         * possible value of heuristics for determination of the order of vertices within the layers parameter
         */
        public const string LAYER_ORDERING_HEURISTICS_OV_MEDIAN = "Median";

/////////////////////////////     possible value of heuristics for determination of the order of vertices within the layers parameter
        /**
         * possible value of heuristics for determination of the order of vertices within the layers parameter
         */
        public const string LAYER_ORDERING_HEURISTICS_OV_HYBRID = "Hybrid";

/////////////////////////////     name of hybrid layer ordering heuristics proportion parameter
        /**
         * name of hybrid layer ordering heuristics proportion parameter
         */
        public const string HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_ON = "option.layout.sugiyama.hybridProportionParameter";

/////////////////////////////     public name of hybrid layer ordering heuristics proportion parameter (visible)
        /**
         * public name of hybrid layer ordering heuristics proportion parameter (visible)
         */
        public const string HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OPN = "option.layout.sugiyama.hybridProportionParameter.publicname";

/////////////////////////////     description of hybrid layer ordering heuristics proportion parameter (visible)
        /**
         * description of hybrid layer ordering heuristics proportion parameter (visible)
         */
        public const string HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OD = "option.layout.sugiyama.hybridProportionParameter.description";

/////////////////////////////     min limit of hybrid layer ordering heuristics proportion parameter value
        /**
         * min limit of hybrid layer ordering heuristics proportion parameter value
         */
        public const double HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OV_MIN = 0.0;

/////////////////////////////     max limit of hybrid layer ordering heuristics proportion parameter value
        /**
         * max limit of hybrid layer ordering heuristics proportion parameter value
         */
        public const double HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OV_MAX = 1.0;

/////////////////////////////     default value of hybrid layer ordering heuristics proportion parameter
        /**
         * default value of hybrid layer ordering heuristics proportion parameter
         */
        public const double HYBRID_LAYER_ORDERING_HEURISTICS_PROPORTION_OV_DF = 0.7;

/////////////////////////////     name of parameter
        /**
         * name of parameter
         */
        public const string MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_ON = "option.layout.sugiyama.minVerticalDistance";

/////////////////////////////     public name of parameter (visible)
        /**
         * public name of parameter (visible)
         */
        public const string MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OPN = "option.layout.sugiyama.minVerticalDistance.publicname";

/////////////////////////////     description of parameter (visible)
        /**
         * description of parameter (visible)
         */
        public const string MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OD = "option.layout.sugiyama.minVerticalDistance.description";
        /*
        * max limit of parameter value
        */
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MAX = 1000;
        /**
         * min limit of parameter value
         */
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_MIN = 20;
        /*
         * default value of parameter
         */
        public const int MIN_VERTICAL_DISTANCE_BETWEEN_VERTICES_OV_DF = 60;

/////////////////////////////     name of parameter
        /**
         * name of parameter
         */
        public const string MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_ON = "option.layout.sugiyama.minHorizontalDistance";

/////////////////////////////     public name of parameter (visible)
        /**
         * public name of parameter (visible)
         */
        public const string MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OPN = "option.layout.sugiyama.minHorizontalDistance.publicname";

/////////////////////////////     description of parameter (visible)
        /**
         * description of parameter (visible)
         */
        public const string MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OD = "option.layout.sugiyama.minHorizontalDistance.description";
        /*
        * max limit of parameter value
        */
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MAX = 1000;
        /**
         * min limit of parameter value
         */
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_MIN = 20;
        /*
         * default value of parameter
         */
        public const int MIN_HORIZONTAL_DISTANCE_BETWEEN_VERTICES_OV_DF = 60;

        /**
        * default value of vertex alignment strategy parameter
        */
        public static readonly string VERTEX_BOX_ALIGN_STRATEGY_OV_DF = VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER;
        /**
         * default value of hierarchy representation parameter
         */
        public static readonly string HIERARCHY_REPRESENTATION_OV_DF = HIERARCHY_REPRESENTATION_OV_VERTICAL;

        /**
         * written code of top alignment of vertices
         */
        public const sbyte TOP_VERTEX_ALIGNMENT = 1;
        /**
         * written code of center alignment of vertices
         */
        public const sbyte CENTER_VERTEX_ALIGNMENT = 2;
        /**
         * written code of bottom alignment of vertices
         */
        public const sbyte BOTTOM_VERTEX_ALIGNMENT = 4;

        /**
         * written code of hierarchy representation
         */
        public const bool HORIZONTAL_HIERARCHY_DIRECTION = false;
        /**
         * written code of hierarchy representation
         */
        public const bool VERTICAL_HIERARCHY_DIRECTION = true;
        /**
         * written code of barycenter heuristics for determination of the order of vertices within the layers
         */
        public const sbyte BARYCENTER_LAYER_ORDERING_HEURISTICS = 1;
        /**
         * written code of median heuristics for determination of the order of vertices within the layers
         */
        public const sbyte MEDIAN_LAYER_ORDERING_HEURISTICS = 2;
        /**
         * written code of hybrid heuristics for determination of the order of vertices within the layers
         */
        public const sbyte HYBRID_LAYER_ORDERING_HEURISTICS = 4;

/////////////////////////////     name of parameter
        /**
         * name of parameter
         */
        public const string REPULSION_CONSTANT_ON = "option.layout.spring.repulstion";

/////////////////////////////     public name of parameter (visible)
        /**
         * public name of parameter (visible)
         */
        public const string REPULSION_CONSTANT_OPN = "option.layout.spring.repulstion.publicname";

/////////////////////////////     description of parameter (visible)
        /**
         * description of parameter (visible)
         */
        public const string REPULSION_CONSTANT_OD = "option.layout.spring.repulstion.description";

/////////////////////////////     min limit of parameter value
        /**
         * min limit of parameter value
         */
        public const double REPULSION_CONSTANT_MIN = 0;

/////////////////////////////     max limit of parameter value
        /**
         * max limit of parameter value
         */
        public const double REPULSION_CONSTANT_MAX = 200;

/////////////////////////////     default value of parameter
        /**
         * default value of parameter
         */
        public const double REPULSION_CONSTANT_DF = 3;

/////////////////////////////     name of parameter
        /**
         * name of parameter
         */
        public const string MOVEMENT_FACTOR_ON = "option.layout.spring.movement";

/////////////////////////////     public name of parameter (visible)
        /**
         * public name of parameter (visible)
         */
        public const string MOVEMENT_FACTOR_OPN = "option.layout.spring.movement.publicname";

/////////////////////////////     description of parameter (visible)
        /**
         * description of parameter (visible)
         */
        public const string MOVEMENT_FACTOR_OD = "option.layout.spring.movement.description";

/////////////////////////////     min limit of parameter value
        /**
         * min limit of parameter value
         */
        public const double MOVEMENT_FACTOR_MIN = 0;

/////////////////////////////     max limit of parameter value
        /**
         * max limit of parameter value
         */
        public const double MOVEMENT_FACTOR_MAX = 200;

/////////////////////////////     default value of parameter
        /**
         * default value of parameter
         */
        public const double MOVEMENT_FACTOR_DF = 10.5;

/////////////////////////////     name of parameter
        /**
         * name of parameter
         */
        public const string KIND_OF_SPRING_ON = "option.layout.spring.kind";

/////////////////////////////     public name of parameter (visible)
        /**
         * public name of parameter (visible)
         */
        public const string KIND_OF_SPRING_OPN = "option.layout.spring.kind.publicname";

/////////////////////////////     description of parameter (visible)
        /**
         * description of parameter (visible)
         */
        public const string KIND_OF_SPRING_OD = "option.layout.spring.kind.description";

        /**
         * possible value of parameter
         */
        public const string KIND_OF_SPRING_SIMPLE = "Simple";
        /*
         * possible value of parameter
         */
        public const string KIND_OF_SPRING_FR = "FR";

        /**
         * default value of parameter
         */
        public static readonly string KIND_OF_SPRING_DF = KIND_OF_SPRING_SIMPLE;


        /**
         * transforms string into the written code of vertex alignment
         *
         * @param stringRepr is a string representation of vertex alignment
         * @return Constants.TOP_VERTEX_ALIGNMENT or Constants.CENTER_VERTEX_ALIGNMENT or Constants.BOTTOM_VERTEX_ALIGNMENT
         */
        public static sbyte findVertexAlignCorrespondence(string stringRepr) {
            // Ordinal, case-sensitive match, so "top" does not match Top. A null argument compares
            // false.
            if (VERTEX_BOX_ALIGN_STRATEGY_OV_TOP.Equals(stringRepr)) {
                return TOP_VERTEX_ALIGNMENT;
            } else if (VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER.Equals(stringRepr)) {
                return CENTER_VERTEX_ALIGNMENT;
            }
            // Any other string, including null or empty, falls through to bottom alignment.
            return BOTTOM_VERTEX_ALIGNMENT;
        }

        /**
         * transforms string into the written code of layerOrderingHeuristics
         *
         * @param stringRepr is a string representation of layerOrderingHeuristics
         * @return Constants.BARYCENTER_LAYER_ORDERING_HEURISTICS or Constants.MEDIAN_LAYER_ORDERING_HEURISTICS
         * or Constants.HYBRID_LAYER_ORDERING_HEURISTICS
         */
        public static sbyte findLayerOrderingHeuristicsCorrespondence(string stringRepr) {
            // Same exact, case-sensitive matching as the alignment lookup.
            if (LAYER_ORDERING_HEURISTICS_OV_BARYCENTER.Equals(stringRepr)) {
                return BARYCENTER_LAYER_ORDERING_HEURISTICS;
            } else if (LAYER_ORDERING_HEURISTICS_OV_MEDIAN.Equals(stringRepr)) {
                return MEDIAN_LAYER_ORDERING_HEURISTICS;
            }
            // Every unrecognised value, including null, selects the hybrid heuristics.
            return HYBRID_LAYER_ORDERING_HEURISTICS;
        }

        /**
         * transforms string into the written code of hierarchy representation
         *
         * @param stringRepr is a string representation of hierarchy representation
         * @return Constants.HORIZONTAL_HIERARCHY_DIRECTION or Constants.VERTICAL_HIERARCHY_DIRECTION
         */
        public static bool findHierarchDirectionCorrespondence(string stringRepr) {
            // Only the exact string Horizontal gives false (horizontal). Every other value,
            // including null, gives true (vertical), which is also the default representation.
            if (HIERARCHY_REPRESENTATION_OV_HORIZONTAL.Equals(stringRepr)) {
                return HORIZONTAL_HIERARCHY_DIRECTION;
            }
            return VERTICAL_HIERARCHY_DIRECTION;
        }
    }
}
