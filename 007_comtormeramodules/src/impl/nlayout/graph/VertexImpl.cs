using System;
using System.Drawing;
using System.Text;

namespace com.tormera.modules.impl.nlayout.graph
{
	using ConstraintSetImpl = com.tormera.modules.impl.nlayout.util.ConstraintSetImpl;
	using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
	using AffineTransform = com.tormera.modules.nlayout.graph.AffineTransform;
	using AffineTransformCreator = com.tormera.modules.nlayout.graph.AffineTransformCreator;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using GraphElementDescriptor = com.tormera.modules.nlayout.graph.GraphElementDescriptor;
	using GraphElementInfo = com.tormera.modules.nlayout.graph.GraphElementInfo;
	using Shape = com.tormera.modules.nlayout.graph.Shape;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using VertexConstraints = com.tormera.modules.nlayout.graph.VertexConstraints;
	using VertexDescriptor = com.tormera.modules.nlayout.graph.VertexDescriptor;
	using VertexInfo = com.tormera.modules.nlayout.graph.VertexInfo;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using ConstraintSet = com.tormera.modules.nlayout.util.ConstraintSet;
	using Graphics = GraphicsUtil.Graphics;

	/// <summary>
	/// Default vertex implementation: a box whose position, size, area and constraints are all
	/// kept in its descriptor.
	/// </summary>
	/// <seealso cref= com.tormera.modules.nlayout.graph.Vertex </seealso>
	public class VertexImpl : GraphElementImpl, Vertex
	{
		/// <summary>
		/// Size given to a vertex whose info carries no valid size. </summary>
		public static readonly Size DEFAULT_SIZE = new Size(100, 60);

		protected internal VertexDescriptorImpl myDescriptor;

		public VertexImpl() : this((GraphElementId) null)
		{
		}

		public VertexImpl(GraphElementId id)
		{
			myDescriptor = new VertexDescriptorImpl(id);
		}

		public VertexImpl(GraphElementId id, Point position, Size size) : this(id)
		{
			myDescriptor.setPosition(position);
			myDescriptor.setSize(size);
		}

		public override GraphElementId Id
		{
			get
			{
				return myDescriptor.Id;
			}
		}

		public virtual VertexDescriptor getDescriptor()
		{
			return myDescriptor;
		}

		public virtual Size getSizeTo(Size sizeStorage)
		{
			sizeStorage.Width = myDescriptor.Width;
			sizeStorage.Height = myDescriptor.Height;
			return sizeStorage;
		}

		public virtual Point getPositionTo(Point positionStorage)
		{
			positionStorage.X = myDescriptor.X;
			positionStorage.Y = myDescriptor.Y;
			return positionStorage;
		}

		public virtual void resize(int newWidth, int newHeight)
		{
			myDescriptor.setSize(newWidth, newHeight);
		}

		public override Rectangle getBoundsTo(Rectangle storage)
		{
			storage.X = myDescriptor.X;
			storage.Y = myDescriptor.Y;
			storage.Width = myDescriptor.Width;
			storage.Height = myDescriptor.Height;
			return storage;
		}

		public override GraphElementInfo getInfo()
		{
			VertexInfoImpl info = new VertexInfoImpl(Id);
			info.readFrom(myDescriptor);
			info.ParentId = myParent == null ? null : myParent.Id;
			return info;
		}

		/// <summary>
		/// Moves the vertex only; its children and edges are moved by their own callers.
		/// </summary>
		public override void applyParallelTranslation(int shiftX, int shiftY)
		{
			applyParallelTranslation(myDescriptor, shiftX, shiftY);
		}

		/// <summary>
		/// Moves a descriptor's position, and its compound area with it.
		/// </summary>
		public static void applyParallelTranslation(VertexDescriptor descriptor, int shiftX, int shiftY)
		{
			descriptor.setPosition(descriptor.X + shiftX, descriptor.Y + shiftY);
		}

		public override void scan(GraphElement elementToScan)
		{
			if (elementToScan == null || !(elementToScan is Vertex))
			{
				return;
			}
			myDescriptor.readFrom(((Vertex) elementToScan).getDescriptor());
			Data = elementToScan.Data;
		}

		public override void scanCoordinates(GraphElement elementToScan)
		{
			if (elementToScan == null || !(elementToScan is Vertex))
			{
				return;
			}
			VertexDescriptor descriptor = ((Vertex) elementToScan).getDescriptor();
			myDescriptor.setPosition(descriptor.X, descriptor.Y);
			myDescriptor.setSize(descriptor.Width, descriptor.Height);
			myDescriptor.Area = descriptor.Area == null ? null : (Shape) descriptor.Area.Clone();
		}

		/// <summary>
		/// A copy with the same id, parent and descriptor values; data is shared by reference.
		/// </summary>
		public override GraphElement Copy
		{
			get
			{
				VertexImpl copy = new VertexImpl(Id);
				copy.myDescriptor.readFrom(myDescriptor);
				copy.setParent(myParent);
				copy.Data = Data;
				return copy;
			}
		}

		public virtual void paint(Graphics g)
		{
			g.drawRect(myDescriptor.X, myDescriptor.Y, myDescriptor.Width, myDescriptor.Height);
		}

		public override string ToString()
		{
			return "id=" + Id + "; " + base.ToString() + "; " + myDescriptor;
		}

		//-- Inner classes

		/// <summary>
		/// Float constraints are the VertexConstraints names 0..3, each starting at its default.
		/// </summary>
		public class ConstraintsImpl : ConstraintSetImpl
		{
			public override ConstraintSet Copy
			{
				get
				{
					ConstraintSet aCopy = new ConstraintsImpl();
					aCopy.readFrom(this);
					return aCopy;
				}
			}

			public ConstraintsImpl()
			{
				myFloatConstraints = new double[4];
				resetDefault();
			}

			public override void resetDefault()
			{
				myBoolConstraints = 0;
				myFloatConstraints[VertexConstraints.PARENT_ATTACH_SIDE] = VertexConstraints.DEAFULT_PARENT_ATTACH_SIDE;
				myFloatConstraints[VertexConstraints.SIDE_RELATIVE_ALIGN] = VertexConstraints.DEAFAULT_SIDE_RELATIVE_ALIGN;
				myFloatConstraints[VertexConstraints.SIDE_WEIGHT] = VertexConstraints.DEAFAULT_SIDE_WEIGHT;
				myFloatConstraints[VertexConstraints.POSITION_PRESCRIPTION] = VertexConstraints.DEFAULT_POSITION_PRESCRIPTION;
			}
		}

		public class VertexDescriptorImpl : GraphElementImpl.DescriptorImpl, VertexDescriptor
		{
			protected internal int myX;
			protected internal int myY;
			protected internal int myWidth;
			protected internal int myHeight;
			/// <summary>
			/// Compound shape of the vertex in graph coordinates; null for a plain box. </summary>
			protected internal Shape myArea;
			protected internal ConstraintSet myConstraints = new ConstraintsImpl();

			public VertexDescriptorImpl(GraphElementId id) : base(id)
			{
			}

			public virtual int X
			{
				get
				{
					return myX;
				}
				set
				{
					setPosition(value, myY);
				}
			}

			public virtual int Y
			{
				get
				{
					return myY;
				}
				set
				{
					setPosition(myX, value);
				}
			}

			public virtual int Width
			{
				get
				{
					return myWidth;
				}
				set
				{
					setSize(value, myHeight);
				}
			}

			public virtual int Height
			{
				get
				{
					return myHeight;
				}
				set
				{
					setSize(myWidth, value);
				}
			}

			public virtual Shape Area
			{
				get
				{
					return myArea;
				}
				set
				{
					// The area is in graph coordinates and places the vertex: the position is its
					// box's corner, so a later setPosition moves the area only by a real move.
					myArea = value;
					if (myArea != null)
					{
						Rectangle box = myArea.getBounds();
						myX = box.X;
						myY = box.Y;
					}
				}
			}

			/// <summary>
			/// A vertex is compound when it has an area of its own. </summary>
			public virtual bool Compound
			{
				get
				{
					return myArea != null;
				}
			}

			public virtual ConstraintSet Constraints
			{
				get
				{
					return myConstraints;
				}
				set
				{
					myConstraints = value;
				}
			}

			public virtual void setPosition(Point position)
			{
				setPosition(position.X, position.Y);
			}

			/// <summary>
			/// A compound area is moved by the same offset as the position.
			/// </summary>
			public virtual void setPosition(int x, int y)
			{
				if (myArea != null && (x != myX || y != myY))
				{
					AffineTransform translation = ((AffineTransformCreator) LayoutAccess.ServiceManager.getImplementation(typeof(AffineTransformCreator))).createAffineTransform();
					translation.setToTranslation(x - myX, y - myY);
					myArea.transform(translation);
				}
				myX = x;
				myY = y;
			}

			public virtual void setSize(Size size)
			{
				setSize(size.Width, size.Height);
			}

			public virtual void setSize(int width, int height)
			{
				myWidth = width;
				myHeight = height;
			}

			public override void readFrom(GraphElementDescriptor descriptor)
			{
				if (descriptor is VertexDescriptor)
				{
					readFrom((VertexDescriptor) descriptor);
				}
			}

			/// <summary>
			/// Merges the other descriptor in: from a VertexInfo only the position and size it
			/// marks valid are taken. The area is cloned and the constraints are read into this
			/// set.
			/// </summary>
			public virtual void readFrom(VertexDescriptor descriptorToBeRead)
			{
				if (descriptorToBeRead == null)
				{
					return;
				}
				VertexInfo info = descriptorToBeRead as VertexInfo;
				if (info == null || info.positionIsValid())
				{
					myX = descriptorToBeRead.X;
					myY = descriptorToBeRead.Y;
				}
				if (info == null || info.sizeIsValid())
				{
					myWidth = descriptorToBeRead.Width;
					myHeight = descriptorToBeRead.Height;
				}
				Shape area = descriptorToBeRead.Area;
				myArea = area == null ? null : (Shape) area.Clone();
				if (descriptorToBeRead.Constraints != null)
				{
					myConstraints.readFrom(descriptorToBeRead.Constraints);
				}
			}

			public override string ToString()
			{
				return base.ToString() + ";x=" + myX + ";y=" + myY + ";w=" + myWidth + ";h=" + myHeight + (myArea == null ? "" : ";compound") + ";cnsts=" + myConstraints;
			}
		}

		/// <summary>
		/// A descriptor that also names its parent and tells whether its position and size were
		/// set. Setting either through the descriptor marks it valid.
		/// </summary>
		public class VertexInfoImpl : VertexDescriptorImpl, VertexInfo
		{
			protected internal GraphElementId myParentId;
			protected internal bool myPositionIsValid = false;
			protected internal bool mySizeIsValid = false;

			public VertexInfoImpl(GraphElementId id) : base(id)
			{
			}

			public virtual GraphElementId ParentId
			{
				get
				{
					return myParentId;
				}
				set
				{
					myParentId = value;
				}
			}

			public virtual bool PositionisValid
			{
				set
				{
					myPositionIsValid = value;
				}
			}

			public virtual bool SizeIsValid
			{
				set
				{
					mySizeIsValid = value;
				}
			}

			public virtual bool positionIsValid()
			{
				return myPositionIsValid;
			}

			public virtual bool sizeIsValid()
			{
				return mySizeIsValid;
			}

			public override void setPosition(int x, int y)
			{
				base.setPosition(x, y);
				myPositionIsValid = true;
			}

			public override void setSize(int width, int height)
			{
				base.setSize(width, height);
				mySizeIsValid = true;
			}

			/// <summary>
			/// Also takes over the parent id and validity flags of another info.
			/// </summary>
			public override void readFrom(VertexDescriptor descriptorToBeRead)
			{
				base.readFrom(descriptorToBeRead);
				VertexInfo info = descriptorToBeRead as VertexInfo;
				if (info != null)
				{
					myParentId = info.ParentId;
					myPositionIsValid |= info.positionIsValid();
					mySizeIsValid |= info.sizeIsValid();
				}
				else if (descriptorToBeRead != null)
				{
					myPositionIsValid = true;
					mySizeIsValid = true;
				}
			}

			public override string ToString()
			{
				return base.ToString() + ";parent=" + myParentId + (myPositionIsValid ? "" : ";no position") + (mySizeIsValid ? "" : ";no size");
			}
		}
	}
}
