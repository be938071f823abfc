namespace com.tormera.modules.impl.nlayout.alg.orthogonal{
	
	using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;
	
	/// <summary>Implements a floating lattice. </summary>
	public class Lattice
	{
		virtual public int Width
		{
			get
			{
				return getCumulativeSize(myColomns);
			}
			
		}
		virtual public int Height
		{
			get
			{
				return getCumulativeSize(myRows);
			}
			
		}
		/// <summary>
		/// distance (in pexels) between free elements, which are eliminated by the algorythm OptimizeLattice
		/// </summary>
		public static int DISTANCE_BETWEEN_ELEMENTS = 30;
		
		/// <summary> grid of rows</summary>
		private System.Collections.ArrayList myRows;
		
		/// <summary>grid of colomns</summary>
		private System.Collections.ArrayList myColomns;
		
		/// <summary>Element of the lattice. </summary>
		public class Element
		{
			/// <summary>shows, that this element is row.</summary>
			public const bool ROW = true;
			
			/// <summary>shows that this element is colomn </summary>
			public const bool COLOMN = false;
			
			/// <summary> serial number of this element</summary>
			private int myNo;
			
			/// <summary>this element's size in pixels</summary>
			private int mySize;
			
			/// <summary>this element's position in in the lattice</summary>
			private int myPosition;
			
			/// <summary>shows, if this element is row or colomn.</summary>
			private bool myRole = ROW;
			
			/// <summary>"the serial number"</summary>
			virtual public int No
			{
				set
				{
					myNo = value;
				}
				
				get
				{
					return myNo;
				}
				
			}
			/// <summary>returns this element's size in pixels</summary>
			virtual public int Size
			{
				get
				{
					return mySize;
				}
				
				set
				{
					mySize = value;
				}
				
			}
			/// <summary>returns this element's position in in the lattice</summary>
			virtual public int Position
			{
				set
				{
					myPosition = value;
				}
				
				get
				{
					return myPosition;
				}
				
			}
			/// <summary> returns the role of the element. Is the same
			/// value of the field myRole
			/// </summary>
			virtual public bool Role
			{
				get
				{
					return myRole;
				}
				
			}
			public Element(bool role):this(role, - 1)
			{
			}
			
			public Element(bool role, int no)
			{
				myRole = role;
				No = no;
			}
			
			public static bool getSideRole(sbyte side)
			{
				if (BoxInfo.sideIsVertical(side))
				{
					return ROW;
				}
				else
				{
					return COLOMN;
				}
			}


            public override bool Equals(System.Object obj)
            {
                if (!(obj is Element))
                {
                    return false;
                }
                // Equality uses role and number only, but GetHashCode is the reference hash, so
                // equal elements can end up in different hash buckets.
                return ((Element)obj).Role == myRole && ((Element)obj).No == myNo;
            }

            public override System.String ToString()
            {
                return getRoleName(myRole) + "#" + myNo + "(size=" + mySize + ", pos=" + myPosition + ")";
            }

            public static System.String getRoleName(bool role)
            {
                return role == ROW ? "row" : "col";
            }

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}
		
		/// <param name="squareSize">size of square, which this lattice should contain </param>
		public Lattice(int squareSize):this(squareSize, squareSize)
		{
		}
		
		/// <param name="rowsAmount"> cummulative size of all !!! the rows in this lattice</param>
		public Lattice(int rowsAmount, int colomnsAmount)
		{
			myRows = new System.Collections.ArrayList();
			myColomns = new System.Collections.ArrayList();
			
			addNewElements(System.Math.Max(0, rowsAmount), Element.ROW);
			
			addNewElements(System.Math.Max(0, colomnsAmount), Element.COLOMN);
		}
		
		/// <param name="no">no of the elrment, which should be returned</param>
		/// <param name="role"> if Element.ROW -  return row, else - colomn</param>
		/// <returns>
		/// Element
		/// </returns>
		public virtual Lattice.Element getElement(int no, bool role)
		{
			// no must lie in 0..Count-1 of that axis; ArrayList throws otherwise.
			return (Lattice.Element) getElementsContainer(role)[no];
		}
		
		/// <summary>
		/// creates new elements of the lattice. Elements,which are already on the places are not changed
		/// all new elements appended in the end of lines
		/// </summary>
		/// <param name="newElementsAmount">amount of new elements with role  elementRole</param>
		/// <param name="elementRole">role of the new elements</param>
		private void  addNewElements(int newElementsAmount, bool elementRole)
		{
			System.Collections.ArrayList elements = getElementsContainer(elementRole);
			int nrElements = elements.Count;
			for (int i = nrElements; i < nrElements + newElementsAmount; i++)
			{
				elements.Add(new Element(elementRole, i));
			}
		}
		
		/// <summary>
		/// inserts elements in to alrealdy existing lattice
		/// </summary>
		/// <param name="guidElement"> element, before which we want to insert new elements</param>
		public virtual void  insertElementBefore(Element guidElement)
		{
			insertElementsBefore(guidElement, 1);
		}
		
		
		public virtual void  removeElement(Element gridElement)
		{
			System.Collections.ArrayList elements = getElementsContainer(gridElement.Role);
			
			// Remove uses Equals, which matches role and number, so the No of gridElement must be
			// current.
			elements.Remove(gridElement);
			
			// now all elements from gridElementNo+1 to end are 1 place left!!!!!!!!!!!!!!!
			// we have to renumber them
			refreshElements(elements, gridElement.No - 1);
		}
		
		/// <summary>
		/// inserts elements in to alrealdy existing lattice
		/// </summary>
		/// <param name="guidElement">element, before which we want to insert new elements</param>
		/// <param name="elementsToAddAmount"> amount of elements, we want to insert</param>
		public virtual void  insertElementsBefore(Element guidElement, int elementsToAddAmount)
		{
			if (elementsToAddAmount == 0)
			{
				return;
			}
			
			bool elementRole = guidElement.Role;
			int afterThisElementIndex = guidElement.No;
			
			System.Collections.ArrayList elements = getElementsContainer(elementRole);
			
			for (int i = 0; i < elementsToAddAmount; i++)
			{
				// Each new element goes in at the guide element's index, so the block ends up
				// before the guide. The new elements start with No -1 until renumbered below.
				elements.Insert(afterThisElementIndex, new Element(elementRole));
			}
			refreshElements(elements, afterThisElementIndex);
		}
		
		/// <returns>
		/// enumerator of Elements
		/// </returns>
		public virtual System.Collections.IEnumerator getElements(bool role)
		{
			return getElementsContainer(role).GetEnumerator();
		}
		
		/// <summary>
		/// returns either rows or colomns
		/// </summary>
		/// <returns>
		/// ArrayList
		/// </returns>
		private System.Collections.ArrayList getElementsContainer(bool elementRole)
		{
			if (elementRole == Element.ROW)
			{
				return myRows;
			}
			else
			{
				return myColomns;
			}
		}
		
		/// <summary>Refreshing of elements of the lattice</summary>
		private void  refreshElements(System.Collections.ArrayList elements, int from)
		{
			
			// Correct
			from = System.Math.Max(0, from);
			
			from = System.Math.Min(from, elements.Count);
			
			for (int i = from; i < elements.Count; i++)
			{
				Element element = (Element) elements[i];
				element.No = i;
			}
		}
		
		/// <summary> fills this lattice with positions of elements of this lattice
		/// according to their sizes</summary>
		/// <param name="role"> role of the elements to be positioned</param>
		/// <param name="startPosition"> position of the first element</param>
		public virtual void  setPositionsToElements(bool role, int startPosition)
		{
			System.Collections.ArrayList myElementsContainer = getElementsContainer(role);
			int endpoint;
			int tail = 0;
			
			for (int i = 0; i < myElementsContainer.Count; i++)
			{
				endpoint = startPosition + tail;
				Element element = (Element) myElementsContainer[i];
				element.Position = endpoint;
				tail += element.Size;
			}
		}
		
		private int getCumulativeSize(System.Collections.ArrayList elements)
		{
			int retVal = 0;
			for (int i = 0; i < elements.Count; i++)
			{
				retVal = retVal + System.Convert.ToInt32(((Element) elements[i]).Size);
			}
			return retVal;
		}
		public virtual int getSize(bool role)
		{
			System.Collections.ArrayList elements = getElementsContainer(role);
			if (elements != null)
			{
				return elements.Count;
			}
			else
			{
				return 0;
			}
		}
		
		/// <summary>
		/// Prints only the label, not the elements.
		/// </summary>
		public override System.String ToString()
		{
			System.Text.StringBuilder retVal = new System.Text.StringBuilder("Lattice:");
			
			return retVal.ToString();
		}
		
		
		
		
		//--------------------------------Pair-----------------------------
		
		/// <summary>component of orthogonal graph which is represented by 2 lattice elements </summary>
		public class Pair
		{
			public virtual Element Colomn
			{
				set
				{
					myColomn = value;
				}
				
				get
				{
					return myColomn;
				}
				
			}
			public virtual Element Row
			{
				set
				{
					myRow = value;
				}
				
				get
				{
					return myRow;
				}
				
			}
			protected internal Element myRow;
			
			protected internal Element myColomn;
			
			public Pair():this(null, null)
			{
			}
			public Pair(Element row, Element colomn)
			{
				myColomn = colomn;
				myRow = row;
			}
			
			
			public virtual void  setLatticeElement(Element element, bool role)
			{
				if (role == Element.ROW)
				{
					Row = element;
				}
				else
				{
					Colomn = element;
				}
			}
			
			public virtual Element getLatticeElement(bool role)
			{
				if (role == Element.ROW)
				{
					return Row;
				}
				else
				{
					return Colomn;
				}
			}
			
			public override System.String ToString()
			{
				return "(" + myRow + ", " + myColomn + ")";
			}
		}
	}
}
