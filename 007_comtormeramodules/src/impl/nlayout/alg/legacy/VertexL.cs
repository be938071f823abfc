/*
 * A layout vertex: a Rectangle that owns itself as its element Object, with flags for selection,
 * reshaping, processing and resizing. ContainingNode links it to an outer vertex for nesting. Many
 * public fields are read and written directly by the layout algorithms; tempInt, tempFlag,
 * tempVertex and tempEdge serve as scratch space that each algorithm overwrites. Equality is by
 * reference.
 */
using System;

using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using com.tormera.modules.impl.nlayout.alg.legacy.service;
using com.tormera.modules.impl.nlayout.alg.legacy.service.layout;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public class VertexL : Rectangle, LayoutNode, LayoutElement, Processible
	{
		public bool myLongSide;
		private Object myUserObject;
		private bool myProcessedFlag = false;
		private bool mySelectionFlag = false;
		private bool myReshapedFlag = false;
		public virtual bool Selected
		{
			get
			{
				return mySelectionFlag;
			}

			set
			{
				this.mySelectionFlag = value;
			}

		}
		public virtual bool Reshaped
		{
			get
			{
				return myReshapedFlag;
			}

			set
			{
				this.myReshapedFlag = value;
			}

		}
		public VertexL myContainingVertex;
		/// <summary>
		/// Setting this to a non-VertexL LayoutNode throws InvalidCastException, while null is
		/// accepted. A non-null value marks the vertex as inner, which the dump and the semiauto
		/// layouter check.
		/// </summary>
		public virtual LayoutNode ContainingNode
		{
			get
			{
				return this.myContainingVertex;
			}

			set
			{
				this.myContainingVertex = (VertexL)value;
			}

		}
		public virtual Object UserObject
		{
			get
			{
				return myUserObject;
			}

			set
			{
				this.myUserObject = value;
			}

		}
		/// <summary>
		/// Read-only here, and changed only through process and unprocess.
		/// </summary>
		public virtual bool Processed
		{
			get
			{
				return myProcessedFlag;
			}
		}
		private bool myShouldBeResized = false;
		public virtual bool ShouldBeResized
		{
			get
			{
				return myShouldBeResized;
			}

			set
			{
				myShouldBeResized = value;
			}

		}
		public bool LinkToLongSide
		{
			get
			{
				return myLongSide;
			}

			set
			{
				this.myLongSide = value;
			}

		}
		public int myNumberOfLinks = 0;
		public int myComponent;
		public int myOneSpanComponent = 0;
		public int myVerticalComponent;
		public bool isDummy = false;
		/// <summary>
		/// Stays null until links are assigned, and the loops over it expect it to be set.
		/// </summary>
		public Link[] myLinks = null;
		public int level;
		public int absPos;
		public int leftExt;
		public int rightExt;
		public int topExt;
		public int bottomExt;
		public int rightMediumExt;
		/// <summary>
		/// Shared scratch: outputDump stores dump indices here and VerticalCyclesManager stores
		/// sorted positions, so a value does not survive from one algorithm to the next.
		/// </summary>
		public int tempInt;
		public bool tempFlag = false;
		public VertexL tempVertex;
		public EdgeL tempEdge;
		public int index;
		public Bary myBary = null;
		public string myDebugName = "";

		public VertexL() : base(0, 0, 0, 0, null)
		{
			// Setting Object to itself lets conflict checks that inspect an element's Object, such
			// as StandardIgnorer, find the vertex.
			this.Object = this;
		}

		/// <summary>
		/// Two vertices are equal only when they are the same instance.
		/// </summary>
		public override bool Equals(Object obj)
		{
			return obj == this;
		}

		public void process()
		{
			this.myProcessedFlag = true;
		}

		public void unprocess()
		{
			this.myProcessedFlag = false;
		}

		public override String ToString()
		{
			return "vertex " + myDebugName;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
