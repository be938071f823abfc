/*
 * Codes for label constraints held in a ConstraintSet: bit flags first, then other numbered codes
 * with their related values.
 */
namespace com.tormera.modules.nlayout.graph.edge 
{
	public struct LabelConstraints
	{
		/// <summary>
		/// These are powers of two, so they combine by OR: ORIENTED | OVER_EDGE_POSITIONING = 1 + 4
		/// = 5.
		/// </summary>
		public const int  ORIENTED                  =  1;
		public const int CALULATE_ROTATION_INSTRUCTION =  2;
		public const int OVER_EDGE_POSITIONING         =  4;

		public const int  AFFIXMENT_GROUP				= 0;
		public const int START_AFFIXMENT_GROUP			= 3;
		public const int END_AFFIXMENT_GROUP			= 6;
		public const int NO_AFFIXMENT_GROUP				= 16;

		public const int  POSITION_PRESCRIPTION		  = 1;
		public const sbyte  KEEP_WEIGHT_COEFF_POSITION_PRESCRIPTION = 2;
		public const sbyte  NO_POSITION_PRESCRIPTION				= 4;
		public const sbyte  SIMPLE_FIXATION_POSITION_PRESCRIPTION	= 8;

		public const int  ORDERING_NO_IN_GROUP		  =  2;

		/// <summary>
		/// DEFAULT_WEIGHT_COEFFICIENT 0.5 sits midway between MIN_WEIGHT_COEFFICIENT 0.05 and
		/// MAX_WEIGHT_COEFFICIENT 0.95.
		/// </summary>
		public const int  WEIGHT_COEFFICIENT			=  3;
		public const double DEFAULT_WEIGHT_COEFFICIENT	=  0.5;
		public const double MIN_WEIGHT_COEFFICIENT		=  0.05;
		public const double MAX_WEIGHT_COEFFICIENT		=  0.95;
	}
}
