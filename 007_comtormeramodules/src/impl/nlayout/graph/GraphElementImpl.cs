using System;
using System.Drawing;

namespace com.tormera.modules.impl.nlayout.graph
{
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using GraphElementDescriptor = com.tormera.modules.nlayout.graph.GraphElementDescriptor;
	using GraphElementInfo = com.tormera.modules.nlayout.graph.GraphElementInfo;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;


	/// <summary>
	/// The implementation of the most general abstractions.
	/// </summary>
	public abstract class GraphElementImpl : GraphElement
	{
		/// <summary>
		/// <seealso cref="GraphElement"/> data. </summary>
		protected internal object myData;
		/// <summary> 
		/// Compound element (parent) of this element. </summary>
		protected internal Vertex myParent;

		public virtual object Data
		{
			get
			{
				return myData;
			}
			set
			{
				myData = value;
			}
		}


		public abstract GraphElement Copy {get;}

		public abstract GraphElementId Id {get;}

		/// <summary>
		/// Retrieves the parent <seealso cref="Graph"/> of this substructure. </summary>
		/// <returns> the parent <seealso cref="Graph"/> of this substructure </returns>
		public virtual Graph ParentGraph
		{
			get
			{
				Vertex par = myParent;
				// Walks up until the first ancestor that is a Graph, skipping compound vertices in
				// between; returns null for a detached element.
				while (par != null)
				{
					if (par is Graph)
					{
						return (Graph) par;
					}
					par = par.getParent();
				}
				return null;
			}
		}

		/// <summary>
		/// Returns parent of a this element.
		/// If this element belongs to null <seealso cref="Graph"/>, null is returned.
		/// </summary>
		/// <returns> parent of this element </returns>
		public virtual Vertex getParent()
		{
			return myParent;
		}

		/// <summary>
		/// Sets parent of a this element to the one specified. </summary>
		/// <param name="parent"> a new parent </param>
		public virtual void setParent(Vertex parent)
		{
			this.myParent = parent;
		}

		public abstract Rectangle getBoundsTo(Rectangle storage);

		public abstract GraphElementInfo getInfo();

		public abstract void scan(GraphElement elementToScan);

		public abstract void scanCoordinates(GraphElement elementToScan);

		public abstract void applyParallelTranslation(int shiftX, int shiftY);


		public override string ToString()
		{
			return "par=" + (myParent == null ? "null" : Convert.ToString(myParent.Id));
		}


		/// <summary>
		/// Basic implementator of the descriptor abstraction.
		/// </summary>
		public abstract class DescriptorImpl : GraphElementDescriptor
		{
			/// <summary>
			/// The identifier of a <code>GraphElement</code> to wich 
			/// an instance of this class was get. </summary>
			protected internal GraphElementId myId;

			public virtual GraphElementId Id
			{
				set
				{
					myId = value;
				}
				get
				{
					return myId;
				}
			}


			public DescriptorImpl(GraphElementId id)
			{
				myId = id;
			}

			/// <summary>
			/// Base does nothing, so subclasses copy only their own fields; the id is never copied
			/// and stays the one given at construction.
			/// </summary>
			public virtual void readFrom(GraphElementDescriptor descriptor)
			{
			}

			public override string ToString()
			{
				return "id=" + myId;
			}
		}
	}

}
