using System;
using System.Drawing;

using nlGeom = com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using nlAuto = com.tormera.modules.impl.nlayout.alg.legacy.auto;
using nlLayout = com.tormera.modules.impl.nlayout.alg.legacy;


using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.alg.legacy.auto;
using geom = com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy {
	/// <summary>
	/// This class gives functionality for label position calculation: label
	/// position is calculated by angle between vector and link and length of vector.
	/// </summary>
	public class LabelPosCalculator {
		
		private System.Drawing.Point myLinkStart = System.Drawing.Point.Empty;
		private System.Drawing.Point myLinkEnd = System.Drawing.Point.Empty;
		
		private System.Drawing.Point myLabelPos = System.Drawing.Point.Empty;
	    private System.Drawing.Point myZeroCoordinate = System.Drawing.Point.Empty;
		
		private double myVectorAngle;
		private double myVectorLength;
		private double myLinkAngle;
	   
		public virtual double Angle {
			get {
				return myVectorAngle;
			}
		}

		public virtual double Length {
			get {
				return myVectorLength;
			}
		}

		public virtual System.Drawing.Point LabelPos {
			get {
				return myLabelPos;
			}
		}

		/// <summary>
		/// Just a constructor used by inner methods.
		/// </summary>
		protected internal LabelPosCalculator(System.Drawing.Point linkStart, System.Drawing.Point linkEnd, double vectAngle, double vectLength) {
			myLinkStart = linkStart;
			myLinkEnd = linkEnd;
			myVectorAngle = vectAngle;
			myVectorLength = vectLength;
			
			calcZeroCoordinate();
			calcLinkAngle();
		}
		
		/// <summary>
		/// Just a constructor used by inner methods.
		/// </summary>	
		protected internal LabelPosCalculator(System.Drawing.Point linkStart, System.Drawing.Point linkEnd, System.Drawing.Point lblPos) {
			myLinkStart = linkStart;
			myLinkEnd = linkEnd;
			myLabelPos = lblPos;
			
			calcZeroCoordinate();
			calcLinkAngle();
		}

	    /// <summary>
		/// Calculates a position for label from its params (an angle and length of
		/// vector to be drawn in a link coordinate system).
		/// </summary>
		private void calcLabelPosition() {
			// The label angle relative to the link plus the link's own angle gives the absolute
			// angle of the vector.
			double occasionAngle = myLinkAngle + Angle;
			
			myLabelPos.X = myZeroCoordinate.X + (int) (myVectorLength * Math.Cos(occasionAngle));
			myLabelPos.Y = myZeroCoordinate.Y - (int) (myVectorLength * Math.Sin(occasionAngle));
		}
		
		/// <summary>
		/// Calculates label's params from its position.
		/// </summary>
		private void calcLabelParams() {
			myVectorLength = Math.Sqrt(
			                                   Math.Pow(myLabelPos.X - myZeroCoordinate.X, 2) + 
			                                   Math.Pow(myZeroCoordinate.Y - myLabelPos.Y, 2));
			System.Drawing.Point newCoord = new System.Drawing.Point(myLabelPos.X - myZeroCoordinate.X,
				myZeroCoordinate.Y - myLabelPos.Y);
			double absoluteAngle = calcAngleForVector(newCoord);
			// The result may be negative or above 2π; it is not normalised.
			myVectorAngle = absoluteAngle - myLinkAngle;
		}

		private void calcLinkAngle() {
			System.Drawing.Point pnt = new System.Drawing.Point(myLinkEnd.X - myLinkStart.X, myLinkStart.Y - myLinkEnd.Y);
			myLinkAngle = calcAngleForVector(pnt);
		}

		private void calcZeroCoordinate() {
			// Link midpoint using integer halves, e.g. from (0,0) to (5,9) gives (2,5).
			myZeroCoordinate = new System.Drawing.Point(myLinkStart.X + ((myLinkEnd.X - myLinkStart.X) / 2),
				myLinkStart.Y - ((myLinkStart.Y - myLinkEnd.Y) / 2));
		}

		/// <summary>
		/// Calculates position for a label using an angle and length params. As result
		/// we get a beginning of the vector, which is equal an angle between x-axys and
		/// link and end of the vector coincidences with label's left-top corner.
		/// </summary>
		public static LabelPosCalculator calcParamsByPosition(System.Drawing.Point linkStart, System.Drawing.Point linkEnd, System.Drawing.Point lblPos) {
			LabelPosCalculator result = new LabelPosCalculator(linkStart, linkEnd, lblPos);
			
			result.calcLabelParams();

			return result;			
		}

		/// <summary>
		/// Calculates end of the vector, considering an empty point as a beginning (0, 0)
		/// of the vector and vector's angle and length.
		/// A parameters are measured in a link coordinate system.
		/// </summary>
		public static LabelPosCalculator calcPositionByParam(System.Drawing.Point linkStart, System.Drawing.Point linkEnd, double vectAngle, double vectLength) {	
			LabelPosCalculator result = new LabelPosCalculator(linkStart, linkEnd, vectAngle, vectLength);
			
			result.calcLabelPosition();

			return result;
		}

		/// <summary>
		/// Calculates a polar angle of the point in a range from [0; 2pi].
		/// </summary>
		public static double calcAngleForVector(System.Drawing.Point p) {
			double length = Math.Sqrt(p.X * p.X + p.Y * p.Y);
			double sinA = p.Y / length;
			double cosA = p.X / length;

			double resultAngle = Math.Abs(Math.Asin(sinA));
			
			if (sinA >= 0 && cosA < 0) {
				// II quarter.
				resultAngle = Math.PI - resultAngle;
											} 
			else if (sinA < 0 && cosA < 0) {
				// III quarter.
				resultAngle = Math.PI + resultAngle;
										   } 
			else if (sinA < 0 && cosA >= 0) {
				// IV quarter.
				resultAngle = 2 * Math.PI - resultAngle;
											}
												
			return resultAngle;
		}
		
																	   
	}
}
