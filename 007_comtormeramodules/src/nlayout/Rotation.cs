/*
 * Holds a rotation as a cosine and sine pair rather than as an angle. Angles passed in are in
 * radians and are converted with Math.Sin and Math.Cos. A pair passed in directly is checked
 * against the unit circle.
 */
namespace com.tormera.modules.nlayout
{
	
	using System;
	
	public class Rotation
	{
		private const double DEFAULT_ANGLE = 0.0;
		
		virtual public bool Valid
		{
			get
			{
				return rotationIsValid(myCos, mySin);
			}
			
		}
		
		virtual public double Cos
		{
			get
			{
				return myCos;
			}
			
			// The Cos and Sin setters do not check the pair; Valid reports whether it still lies
			// on the unit circle.
			set
			{
				myCos = value;
			}
		}
		
		virtual public double Sin
		{
			get
			{
				return mySin;
			}
			
			set
			{
				mySin = value;
			}
		}
		
		virtual public Rotation Copy
		{
			get
			{
				return new Rotation(myCos, mySin);
			}
			
		}
		
		private double myCos = 1.0;
		private double mySin;
		
		public Rotation():this(DEFAULT_ANGLE)
		{
		}
		
		public Rotation(double angle)
		{
			rotate(angle);
		}
		
		/// <summary>
		/// A pair off the unit circle falls back to angle 0. For example, (0.6, 0.8) is kept
		/// because 0.36 + 0.64 = 1, while (1, 1) sums to 2 and becomes (1, 0).
		/// </summary>
		public Rotation(double cos, double sin)
		{
			if (rotationIsValid(cos, sin))
			{
				mySin = sin;
				myCos = cos;
			}
			else
			{
				mySin = System.Math.Sin(DEFAULT_ANGLE);
				myCos = System.Math.Cos(DEFAULT_ANGLE);
			}
		}
		
		private void  rotate(double angle)
		{
			mySin = System.Math.Sin(angle);
			myCos = System.Math.Cos(angle);
		}
		
		public static bool rotationIsValid(double cos, double sin)
		{
			
			double EPSILON = 0.00001;

            return System.Math.Abs(cos * cos + sin * sin - 1) <= EPSILON;
		}
		
		public virtual void  setRotation(double angle)
		{
			rotate(angle);
		}
		
		public override System.String ToString()
		{
			return "(c=" + myCos + ",s=" + mySin + ")";
		}
	}
}
