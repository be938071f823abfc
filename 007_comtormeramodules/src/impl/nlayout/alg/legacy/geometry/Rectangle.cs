namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	
	/// <summary>
	/// An axis-aligned box given by its left-top corner and its size; Right and Bottom are derived,
	/// e.g. left 10, width 30 gives Right 40.
	/// </summary>
	public class Rectangle:Element
	{
		//---------- FIELDS ----------------------------------------------
		private int left;
		/// <summary>
		/// Width and height are not checked; with a negative size Right falls left of Left and the
		/// lattice scans no columns at all.
		/// </summary>
		private int top;
		private int w;
		private int h;

		//---------- PROPERTIES --------------------------------------------
		
		/// <summary>**************  GETS .  </summary>
		/// <returns> X.
		/// </returns>
		/// <summary>**************  SETS .  </summary>
		/// <param name="left">- new X.
		/// </param>
		public virtual int X
		{
			
			get
			{
				return left;
			}
			
			
			set
			{
				left = value;
			}
			
		}
		
		/// <summary>**************  GETS .  </summary>
		/// <returns> Y.
		/// </returns>
		/// <summary>**************  SETS .  </summary>
		/// <param name="top">- new Y.
		/// </param>
		public virtual int Y
		{
			
			get
			{
				return top;
			}
			
			
			set
			{
				top = value;
			}
			
		}
		
		/// <summary>**************  GETS .  </summary>
		/// <returns> Rectangle's width.
		/// </returns>
		/// <summary>**************  SETS .  </summary>
		/// <param name="w">- new width.
		/// </param>
		public virtual int Width
		{
			
			get
			{
				return w;
			}
			
			
			set
			{
				w = value;
			}
			
		}
		
		/// <summary>**************  GETS .  </summary>
		/// <returns> Rectangle's height.
		/// </returns>
		/// <summary>**************  SETS .  </summary>
		/// <param name="h">- new height.
		/// </param>
		public virtual int Height
		{
			
			get
			{
				return h;
			}
			
			
			set
			{
				h = value;
			}
			
		}
		
		public override int Left
		{
			
			get
			{
				return left;
			}
			
		}
		/// <summary>
		/// One past the last covered x by arithmetic, but the lattice scans inclusively, so a
		/// rectangle ending on a cell edge also covers the next cell.
		/// </summary>
		public override int Right
		{
			
			get
			{
				return left + w;
			}
			
		}
		public override int Top
		{
			
			get
			{
				return top;
			}
			
		}
		public override int Bottom
		{
			
			get
			{
				return top + h;
			}
			
		}

		//---------- CONSTRUCTORS -------------------------------------------
		
		/// <summary>* Constructs a rectangle with given coordinates.
		/// 
		/// </summary>
		/// <param name="left">X coordinate.
		/// </param>
		/// <param name="top">Y coordinate.
		/// </param>
		/// <param name="w">Rectangle's width.
		/// </param>
		/// <param name="h">Rectangle's height.
		/// </param>
		public Rectangle(int left, int top, int w, int h):base(null)
		{
			this.left = left;
			this.top = top;
			this.w = w;
			this.h = h;
		}
		
		/// <summary>* Constructs a rectangle with given user's object.
		/// 
		/// </summary>
		/// <param name="left">X coordinate.
		/// </param>
		/// <param name="top">Y coordinate.
		/// </param>
		/// <param name="w">Rectangle's width.
		/// </param>
		/// <param name="h">Rectangle's height.
		/// </param>
		/// <param name="obj">User's object.
		/// </param>
		public Rectangle(int left, int top, int w, int h, System.Object obj):base(obj)
		{
			this.left = left;
			this.top = top;
			this.w = w;
			this.h = h;
		}

		//---------- METHODS ------------------------------------------------
		/// <summary>* Indicates whether rectangles have the same coordinates (left, top, w, h),
		/// and their user's objects are equal.
		/// Overrides Object.Equals.
		/// 
		/// </summary>
		/// <param name="obj">Object to be compared with this one.
		/// </param>
		public  override bool Equals(System.Object obj)
		{
			if (obj != null && obj is Rectangle)
			{
                Rectangle r = (Rectangle) obj;
                // All four values and the same user object reference must match; the hash code
                // stays the base one, as in Point.
                return left == r.left && w == r.w && top == r.top && h == r.h && myObject == r.myObject;
            }
            return false;
		}
		
		public  override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>* Sets rectangle's coordinates (left, top, w, h).
		/// 
		/// </summary>
		/// <param name="left">X coordinate.
		/// </param>
		/// <param name="top">Y coordinate.
		/// </param>
		/// <param name="w">Width.
		/// </param>
		/// <param name="h">Height.
		/// </param>
		public void  setCoords(int left, int top, int w, int h)
		{
			this.left = left;
			this.top = top;
			this.w = w;
			this.h = h;
        }
		
		/// <summary>* Sets all rectangle's parameters.
		/// 
		/// </summary>
		/// <param name="left">X coordinate.
		/// </param>
		/// <param name="top">Y coordinate.
		/// </param>
		/// <param name="w">Width.
		/// </param>
		/// <param name="h">Height.
		/// </param>
		/// <param name="obj">User's object.
		/// </param>
		public void  setCoords(int left, int top, int w, int h, System.Object obj)
		{
			this.left = left;
			this.top = top;
			this.w = w;
			this.h = h;
			Object = obj;
        }

        /// <summary>
        /// Moves the box and keeps its size.
        /// </summary>
        public override void  shift(int dx, int dy)
		{
			left += dx;
			top += dy;
		}

		/// <summary>
		/// Swaps the corner and the size together, so the box is mirrored on the main diagonal as a
		/// whole.
		/// </summary>
		public override void  transponate()
		{
			int tmp = left; left = top; top = tmp;

			tmp = w; w = h; h = tmp;
		}
		/// <summary>
		/// Prints left, top, width, height, then the user object if there is one.
		/// </summary>
		public override System.String ToString()
		{
			System.Object[] parts = new System.Object[9];
			parts[0] = "Rectangle(";
			parts[1] = left;
			parts[2] = ",";
			parts[3] = top;
			parts[4] = ",";
			parts[5] = w;
			parts[6] = ",";
			parts[7] = h;
			parts[8] = (Object != null)?System.String.Concat(",", Object, ")"):")";
			return System.String.Concat(parts);
		}
	}
}
