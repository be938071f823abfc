namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	
	using LayoutPoint = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutPoint;
	
	/// <summary>
	/// A point element; Left equals Right and Top equals Bottom, so the lattice treats it as a
	/// zero-size box.
	/// </summary>
	public sealed class Point:Element, LayoutPoint
	{
		private int myX;
		private int myY;
		
		public override int Left
		{
			
			get
			{
				return myX;
			}
			
		}
		public override int Right
		{
			
			get
			{
				return myX;
			}
			
		}
		public override int Top
		{
			
			get
			{
				return myY;
			}
			
		}
		public override int Bottom
		{
			
			get
			{
				return myY;
			}
			
		}
		
		/// <summary>**************  GETS .  </summary>
		/// <returns> X coordinate.
		/// </returns>
		/// <summary>**************  SETS .  </summary>
		/// <param name="x">- new value of X coordinate.
		/// </param>
		public int X
		{
			
			get
			{
				return myX;
			}
			
			
			set
			{
				myX = value;
			}
			
		}
		
		/// <summary>**************  GETS .  </summary>
		/// <returns> Y coordinate.
		/// </returns>
		/// <summary>**************  SETS .  </summary>
		/// <param name="y">- new value of Y coordinate.
		/// </param>
		public int Y
		{
			
			get
			{
				return myY;
			}
			
			
			set
			{
				myY = value;
			}
			
		}
		
		/// <summary>* Constructs a point at (0,0).  </summary>
		public Point():base(null)
		{
		}
		
		/// <summary>* Constructs a point at (x,y).
		/// 
		/// </summary>
		/// <param name="x">X coordinate.
		/// </param>
		/// <param name="y">Y coordinate.
		/// </param>
		public Point(int x, int y):base(null)
		{
			myX = x;
			myY = y;
		}
		
		/// <summary>* Constructs a point at (x,y).
		/// 
		/// </summary>
		/// <param name="x">X coordinate.
		/// </param>
		/// <param name="y">Y coordinate.
		/// </param>
		/// <param name="obj">User's object.
		/// </param>
		public Point(int x, int y, System.Object obj):base(obj)
		{
			myX = x;
			myY = y;
		}

		/// <summary>* Sets point's coordinates (X,Y).
		/// 
		/// </summary>
		/// <param name="x">X coordinate.
		/// </param>
		/// <param name="y">Y coordinate.
		/// </param>
		public void  setCoords(int x, int y)
		{
			myX = x;
			myY = y;
        }
		
		/// <summary>* Sets point's coordinates (X,Y).
		/// 
		/// </summary>
		/// <param name="x">X coordinate.
		/// </param>
		/// <param name="y">Y coordinate.
		/// </param>
		/// <param name="obj">User's object.
		/// </param>
		public void  setCoords(int x, int y, System.Object obj)
		{
			myX = x;
			myY = y;
			Object = obj;
        }
		
		/// <summary>* Indicates whether points have the same coordinates,
		/// and their user's objects are equal.
		/// Overrides Object.Equals.
		/// 
		/// </summary>
		/// <param name="obj">Object to be compared with this one.
		/// </param>
		public  override bool Equals(System.Object obj)
		{
			// Matching coordinates alone are not enough; the user objects must be the same
			// reference.
			if (obj != null && obj is Point)
			{
				Point p = (Point) obj;
                return myX == p.X && myY == p.Y && myObject == p.myObject;
            }
            return false;
		}
		
		/// <summary>
		/// Keeps the base hash while Equals compares values, so two equal points may hash
		/// differently; do not key hash sets on point value.
		/// </summary>
		public  override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override void  shift(int dx, int dy)
		{
			myX += dx;
			myY += dy;
		}

		/// <summary>
		/// Swaps X and Y, mirroring the point on the main diagonal.
		/// </summary>
		public override void  transponate()
		{
			int tmp = myX; myX = myY; myY = tmp; 
		}
		
		public override System.String ToString()
		{
			System.Object[] parts = new System.Object[5];
			parts[0] = "Point(";
			parts[1] = myX;
			parts[2] = ",";
			parts[3] = myY;
			// Adds the user object only when there is one, e.g. "Point(3,4)" or "Point(3,4,obj)".
			parts[4] = (Object != null)?System.String.Concat(",", Object, ")"):")";
			return System.String.Concat(parts);
		}
	}
}
