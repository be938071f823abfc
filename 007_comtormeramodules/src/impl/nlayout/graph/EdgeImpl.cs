using System;
using System.Collections;
using System.Drawing;
using System.Text;

namespace com.tormera.modules.impl.nlayout.graph
{
	using ObjectPrinter = com.tormera.modules.impl.nlayout.util.ObjectPrinter;
	using CollectionUtil = com.tormera.modules.impl.nlayout.util.CollectionUtil;
	using ConstraintSetImpl = com.tormera.modules.impl.nlayout.util.ConstraintSetImpl;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using EdgeDescriptor = com.tormera.modules.nlayout.graph.EdgeDescriptor;
	using EdgeInfo = com.tormera.modules.nlayout.graph.EdgeInfo;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using GraphElementDescriptor = com.tormera.modules.nlayout.graph.GraphElementDescriptor;
	using GraphElementInfo = com.tormera.modules.nlayout.graph.GraphElementInfo;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using BoxAttachPermission = com.tormera.modules.nlayout.graph.edge.BoxAttachPermission;
	using Label = com.tormera.modules.nlayout.graph.edge.Label;
	using LabelDescriptor = com.tormera.modules.nlayout.graph.edge.LabelDescriptor;
	using SimpleEdgeBody = com.tormera.modules.nlayout.graph.edge.SimpleEdgeBody;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using ConstraintSet = com.tormera.modules.nlayout.util.ConstraintSet;
	using Graphics = GraphicsUtil.Graphics;
	/// <summary>
	/// Default (and the only one for now) edge implementation. </summary>
	/// <seealso cref= com.tormera.modules.nlayout.graph.Edge </seealso>
	public class EdgeImpl : GraphElementImpl, Edge
	{
		/// <summary>
		/// Entire information about edge, all values are stored in descriptor. </summary>
		protected internal EdgeDescriptor myDescriptor;
		/// <summary>
		/// Starting element - could be <seealso cref="com.tormera.modules.nlayout.graph.Vertex"/> or <seealso cref="com.tormera.modules.nlayout.graph.Edge"/>. </summary>
		protected internal GraphElement myStart;
		/// <summary>
		/// Ending element - could be <seealso cref="com.tormera.modules.nlayout.graph.Vertex"/> or <seealso cref="com.tormera.modules.nlayout.graph.Edge"/>. </summary>
		protected internal GraphElement myEnd;

		/// <summary>
		/// Starting point and body of this connection. </summary>
		protected internal SimpleEdgeBody myBody;
		/// <summary>
		/// Labels of this connextion </summary>
		/// <seealso cref= com.tormera.modules.nlayout.graph.edge.Label </seealso>
		protected internal IList myLabels;

		protected internal bool myStartIsVertex = true;
		protected internal bool myEndIsVertex = true;

		public EdgeImpl()
		{
			// The parameterless form leaves both ends null, so Loop, startsWith and endsWith throw
			// until setStart and setEnd are called; the body here is always the simple kind.
			this.myDescriptor = new EdgeDescriptorImpl(null, new ConstraintsImpl());
			this.myBody = new com.tormera.modules.impl.nlayout.graph.edge.SimpleEdgeBodyImpl(this, null);
		}


		public EdgeImpl(GraphElementId id, GraphElement start, GraphElement end, ConstraintSet constraints, ArrayList bodyStructure)
		{
			init(start, end, id, constraints, bodyStructure);
		}

		private void init(GraphElement start, GraphElement end, GraphElementId id, ConstraintSet constraints, ArrayList bodyStructure)
		{
			this.myStart = start;
			this.myEnd = end;
			// Cached so Semi, ToString and body selection need no type test later; setStart and
			// setEnd refresh it the same way.
			this.myStartIsVertex = myStart is Vertex;
			this.myEndIsVertex = myEnd is Vertex;

			this.myDescriptor = new EdgeDescriptorImpl(id, constraints);
			// Must run after the ends and descriptor are set, because body selection reads Loop
			// and the ends' vertex descriptors, and may write a constraint.
			initBody(bodyStructure);
		}

		private void initBody(ArrayList segments)
		{
			// Loops take precedence: a loop on a side-affixed vertex still gets a LoopBody, not a
			// SmartEdgeBody.
			if (Loop)
			{
				// Constraint 64 is forced off for every loop, overriding whatever the passed
				// constraint set held.
				myDescriptor.Constraints.setConstraint(64, false);
				myBody = new com.tormera.modules.impl.nlayout.graph.edge.LoopBody(this, segments);
			}
			else if ((myStartIsVertex && VertexUtil.getVertexUtil().isSideAffixed(((Vertex)myStart).getDescriptor())) || (myEndIsVertex && VertexUtil.getVertexUtil().isSideAffixed(((Vertex)myEnd).getDescriptor())))
			{
				myBody = new com.tormera.modules.impl.nlayout.graph.edge.SmartEdgeBody(this, segments);
			}
			else
			{
				myBody = new com.tormera.modules.impl.nlayout.graph.edge.SimpleEdgeBodyImpl(this, segments);
			}
		}


		public virtual bool StartIsVertex
		{
			set
			{
				myStartIsVertex = value;
			}
		}

		public virtual bool EndIsVertex
		{
			set
			{
				myEndIsVertex = value;
			}
		}

		public override GraphElementId Id
		{
			get
			{
				return myDescriptor.Id;
			}
		}

		/// <summary>
		/// Returns true if this edge starts and ends at the same element. </summary>
		public virtual bool Loop
		{
			get
			{
				// Compares ids, not references, so two distinct element objects sharing an id also
				// count as a loop; throws if either end is null.
				return myStart.Id.Equals(myEnd.Id);
			}
		}

		/// <summary>
		/// Returns true if at least one end of this edge is not a vertex. </summary>
		public virtual bool Semi
		{
			get
			{
				return !myStartIsVertex || !myEndIsVertex;
			}
		}

		public virtual SimpleEdgeBody Body
		{
			get
			{
				return myBody;
			}
		}

		public virtual GraphElement getStart()
		{
			return myStart;
		}

		public virtual GraphElement getEnd()
		{
			return myEnd;
		}

		public virtual void setStart(GraphElement start)
		{
			this.myStart = start;
			this.myStartIsVertex = myStart is Vertex;
		}

		public virtual void setEnd(GraphElement end)
		{
			this.myEnd = end;
			this.myEndIsVertex = myEnd is Vertex;
		}

		public virtual bool startIsVertex()
		{
			return myStartIsVertex;
		}

		public virtual bool endIsVertex()
		{
			return myEndIsVertex;
		}

		public virtual EdgeDescriptor getDescriptor()
		{
			return myDescriptor;
		}

		/// <summary>
		/// Returns a new <code>EdgeInfo</code> object. </summary>
		/// <returns> a new <code>EdgeInfo</code> object. </returns>
		/// <seealso cref= EdgeInfo </seealso>
		public override GraphElementInfo getInfo()
		{
			EdgeInfoImpl info = new EdgeInfoImpl(Id);
			info.readFromEdge(this);
			return info;
		}

		//-- Other edge methods

		/// <summary>
		/// Returns the end point of this edge other than the
		/// vertex (or edge) corresponding to the given
		/// vertex id, or <code>null</code> if this edge is not incident </summary>
		/// <param name="antiGuideVertexId"> the id of the given vertex </param>
		/// <returns> the end point of this edge other than the
		/// vertex (or edge) corresponding to the given
		/// vertex id, or <code>null</code> if this edge is not incident </returns>
		public virtual GraphElement getAnotherEndPoint(GraphElementId antiGuideVertexId)
		{
			if (antiGuideVertexId == null)
			{
				return null;
			}
			// Start is tested first, so for a loop the given id yields the end element, which is
			// the same element.
			return startsWith(antiGuideVertexId) ? myEnd : (endsWith(antiGuideVertexId) ? myStart : null);
		}

		/// <seealso cref= #getStart() </seealso>
		public virtual bool startsWith(GraphElementId id)
		{
			return myStart.Id.Equals(id);
		}

		/// <seealso cref= #getEnd() </seealso>
		public virtual bool endsWith(GraphElementId id)
		{
			return myEnd.Id.Equals(id);
		}

		public override Rectangle getBoundsTo(Rectangle storage)
		{
			return myBody.getBoundsTo(storage);
		}

		/// <seealso cref= SimpleEdgeBodyImpl#updateEnds() </seealso>
		public virtual bool updateEnds()
		{
			bool res = myBody.updateEnds();
			if (res)
			{
				positionLabels();
			}
			return res;
		}

		/// <seealso cref= SimpleEdgeBodyImpl#updateStart() </seealso>
		public virtual bool updateStart()
		{
			bool res = myBody.updateStart();
			if (res)
			{
				positionLabels();
			}
			return res;
		}

		/// <seealso cref= SimpleEdgeBodyImpl#updateEnd() </seealso>
		public virtual bool updateEnd()
		{
			bool res = myBody.updateEnd();
			if (res)
			{
				positionLabels();
			}
			return res;
		}

		/// <seealso cref= SimpleEdgeBodyImpl#validate() </seealso>
		public virtual bool validate()
		{
			bool res = myBody.validate();
			// whenever we're validating, we want to position labels too
			positionLabels();
			return res;
		}

		/// <seealso cref= SimpleEdgeBodyImpl#reduceBody() </seealso>
		public virtual bool reduceBody()
		{
			bool res = myBody.reduceBody();
			if (res)
			{
				positionLabels();
			}
			return res;
		}

		/// <seealso cref= SimpleEdgeBodyImpl#calculateDefaultBody() </seealso>
		public virtual void calculateDefaultBody()
		{
			myBody.calculateDefaultBody();
			positionLabels();
		}

		public override void applyParallelTranslation(int shiftX, int shiftY)
		{
			myBody.applyParallelTranslation(shiftX, shiftY);
			// Tolerates a null label list, so a fresh edge without labels can still be moved.
			IEnumerator labelsIt = CollectionUtil.getNonNullIterator(myLabels);
			while (labelsIt.MoveNext())
			{
				Label label = (Label) labelsIt.Current;
				label.applyParallelTranslation(shiftX, shiftY);
			}
		}

		/// <seealso cref= #myLabels </seealso>
		public virtual IList Labels
		{
			get
			{
				return myLabels;
			}
			set
			{
				myLabels = value;
			}
		}

		/// <summary>
		/// Sets labels descriptors for this connection generation one label per one descriptor.
		/// Ignores some extra labels or descriptors. </summary>
		/// <param name="labelDescriptors"> lables' descriaptors </param>
		public virtual void readLabels(IList labelDescriptors)
		{
			if (labelDescriptors == null)
			{
				if (myLabels != null)
				{
					myLabels.Clear();
				}
				return;
			}
			if (myLabels == null)
			{
				myLabels = new ArrayList();
			}
			int labelsSize = labelDescriptors.Count;
			int thisSize = myLabels.Count;
			if (thisSize < labelsSize)
			{
				// Grows with blank labels before reading descriptors so every index up to the
				// descriptor count exists.
				for (int i = 0; i < labelsSize - thisSize; i++)
				{
					Label l = new com.tormera.modules.impl.nlayout.graph.edge.LabelImpl();
					myLabels.Add(l);
				}
			}
			else if (thisSize > labelsSize)
			{
				// Surplus labels are dropped from the front, so the last labels survive; with 3
				// labels and 1 descriptor only the third stays and receives descriptor 0.
				for (int i = 0; i < thisSize - labelsSize; i++)
				{
					myLabels.RemoveAt(0);
				}
			}
			for (int i = 0; i < labelDescriptors.Count; i++)
			{
				((Label) myLabels[i]).getDescriptor().readFrom((LabelDescriptor) labelDescriptors[i]);
			}
		}

		public virtual IList LabelsCopy
		{
			get
			{
				// Null stays null rather than becoming an empty list, so callers can tell "no
				// labels" from "zero labels".
				IList res = null;
				if (myLabels != null)
				{
					res = new ArrayList();
					for (int i = 0; i < myLabels.Count; i++)
					{
						res.Add(((Label) myLabels[i]).Copy);
					}
				}
				return res;
			}
		}

		/// <seealso cref= Label#positionLabel() </seealso>
		public virtual void positionLabels()
		{
			HelperService.LabelHelper.positionLabels(this);
		}

		//-- Copy-paste operations

		public override void scan(GraphElement elementToScan)
		{
			if (elementToScan == null || !(elementToScan is Edge))
			{
				return;
			}
			Edge edge = (Edge) elementToScan;
			myDescriptor.readFrom(edge.getDescriptor());
			// Descriptor is read first; the body reset and label copies come from the other edge,
			// not from this edge's own descriptor.
			scanCoordinates(elementToScan);
			Data = edge.Data;
		}

		public override void scanCoordinates(GraphElement elementToScan)
		{
			if (elementToScan == null || !(elementToScan is Edge))
			{
				return;
			}
			Edge edge = (Edge) elementToScan;
			SimpleEdgeBody bodyToScan = edge.Body;
			// A null structure from a missing body is passed on to reset, which then builds
			// whatever body reset yields for null.
			ArrayList structure = (bodyToScan != null) ? bodyToScan.StructureCopy : null;
			myBody.reset(structure);
			Labels = edge.LabelsCopy;
		}

		/// <summary>
		/// Returns a new copy of this edge with default translations (<b>DANGER:</b> 
		/// copy of data belonging to the same graph 
		/// which has this edge as graph element means an infinite sequence of 
		/// copying this graph, therefore the copy could be easily out of memory: 
		/// resolve this recursion at the tool level). </summary>
		/// <seealso cref= #scan(GraphElement) </seealso>
		public override GraphElement Copy
		{
			get
			{
				// Data is shared by reference, not copied; labels are deep copies of each label.
				EdgeImpl copy = (EdgeImpl) StrictCopty;
				copy.Data = Data;
				copy.Labels = LabelsCopy;
				return copy;
			}
		}

		/// <summary>
		/// Returns a new copy of this edge with the same translations etc.
		/// Does not set copies of data and labels. </summary>
		/// <seealso cref= #scan(GraphElement) </seealso>
		public virtual GraphElement StrictCopty
		{
			get
			{
				// The copy keeps the same id and the same start and end objects, and reruns body
				// selection, so a loop copy gets constraint 64 forced off before the descriptor
				// read below restores it from the source.
				EdgeImpl copy = new EdgeImpl(Id, getStart(), getEnd(), myDescriptor.Constraints.Copy, myBody.StructureCopy);
				copy.setParent(myParent);
				// readFrom clears the source's default-body flag after transferring it, so copying
				// this edge changes the original's descriptor.
				copy.getDescriptor().readFrom(myDescriptor);
				return copy;
			}
		}

		//-- Drawing methods

		public virtual void paint(Graphics g)
		{
			Point offsetPoint = Point.Empty;
			// xProportion and yProportion are both 1
			// since they serve for drawing in different coordinate systems
			// while here all is drawn in device coordinates
			paint(g, 1, 1, true, offsetPoint);
		}

		public virtual void paint(Graphics g, double xProportion, double yProportion, bool withText, Point offset)
		{
			// With a null Graphics the body is skipped, yet labels are still handed the null
			// graphics.
			if (g != null)
			{
				((com.tormera.modules.impl.nlayout.graph.edge.SimpleEdgeBodyImpl) myBody).paint(g, xProportion, yProportion, withText, offset);
			}
			IEnumerator labelsIt = CollectionUtil.getNonNullIterator(myLabels);
			while (labelsIt.MoveNext())
			{
				Label label = (Label) labelsIt.Current;
				if (label != null)
				{
					((com.tormera.modules.impl.nlayout.graph.edge.LabelImpl) label).paint(g, xProportion, yProportion, withText, offset);
				}
			}
		}

		//-- Other Service methods

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("id=");
			sb.Append(Id);
			sb.Append("; start(");
			sb.Append(myStartIsVertex ? "v" : "e");
			sb.Append(")=");
			sb.Append(myStart == null ? "null" : Convert.ToString(myStart.Id));
			sb.Append("; end(");
			sb.Append(myEndIsVertex ? "v" : "e");
			sb.Append(")=");
			sb.Append(myEnd == null ? "null" : Convert.ToString(myEnd.Id));
			sb.Append(";par=");
			sb.Append(myParent == null ? "null" : Convert.ToString(myParent.Id));
			sb.Append(";\n\t data = ");
			sb.Append(myData);
			sb.Append(";\n\t costraints = ");
			sb.Append(myDescriptor.Constraints);
			sb.Append(";\n\t body = ");
			sb.Append(myBody);
			sb.Append("\t labels = ");
			sb.Append(CollectionUtil.listIsEmpty(myLabels) ? "" : "\n");
			sb.Append(CollectionUtil.printList(myLabels, ObjectPrinter.NewLinePrinter.Printer));
			return sb.ToString();
		}

		//-- Inner classes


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
				resetDefault();
			}

			public override void resetDefault()
			{
				// 224 is the bit mask 128|64|32, so constraint 64 starts enabled and is the one
				// loops turn off.
				myBoolConstraints = 224;
			}
		}


		public class EdgeDescriptorImpl : GraphElementImpl.DescriptorImpl, EdgeDescriptor, GraphElementDescriptor
		{
			/// <summary>
			/// Is set to true if this edge has default body - builds proper safe body when going copy-paste. </summary>
			private bool myIsDefaultBody = false;

			/// <summary>
			/// Defines if this connection can be ends up to sides of start vertex </summary>
			protected internal BoxAttachPermission myStartAttachPermission = null;
			/// <summary>
			/// Defines if this connection can be ends up to sides of end vertex </summary>
			protected internal BoxAttachPermission myEndAttachPermission = null;

			/// <summary>
			/// Connection constraints </summary>
			protected internal ConstraintSet myConstraints;

			public virtual BoxAttachPermission StartAttachPermission
			{
				get
				{
					return myStartAttachPermission;
				}
				set
				{
					myStartAttachPermission = value;
				}
			}


			public virtual BoxAttachPermission EndAttachPermission
			{
				get
				{
					return myEndAttachPermission;
				}
				set
				{
					myEndAttachPermission = value;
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


			public virtual bool DefaultBody
			{
				get
				{
					return myIsDefaultBody;
				}
			}

			public virtual bool IsDefaultBody
			{
				set
				{
					myIsDefaultBody = value;
				}
			}

			public EdgeDescriptorImpl(GraphElementId id, ConstraintSet constraints) : base(id)
			{
				// A null set gets fresh defaults, so Constraints is never null after construction.
				myConstraints = constraints != null ? constraints : new ConstraintsImpl();
			}

			public virtual void readFrom(EdgeDescriptor descriptor)
			{
				if (descriptor == null)
				{
					return;
				}
				base.readFrom(descriptor);
				BoxAttachPermission perm = descriptor.StartAttachPermission;
				// Attach permissions are copied so the two descriptors don't share mutable
				// permission objects.
				StartAttachPermission = perm == null ? null : perm.Copy;
				perm = descriptor.EndAttachPermission;
				EndAttachPermission = perm == null ? null : perm.Copy;

				// Values are read into the existing constraint set instead of replacing it, so
				// references already held to this set stay current.
				myConstraints.readFrom(descriptor.Constraints);

				IsDefaultBody = descriptor.DefaultBody;
				// The flag moves rather than copies: the source is reset to false, so only one
				// descriptor claims a default body after a transfer.
				descriptor.IsDefaultBody = false;
			}

			public override string ToString()
			{
				return base.ToString() + ";cnsts=" + myConstraints;
			}
		}


		public class EdgeInfoImpl : EdgeDescriptorImpl, EdgeInfo
		{
			/// <summary>
			/// Graph which is parent of this edge. </summary>
			protected internal GraphElementId myParentId;

			/// <summary>
			/// Descriptors for labels (could be null if labels are not specified). </summary>
			protected internal IList myLabelDescriptors;

			/// <summary>
			/// Descriptor for edge's body. </summary>
			protected internal ArrayList myBody;

			/// <summary>
			/// Id of start graph element (vertex or edge). </summary>
			protected internal GraphElementId myStartElementId;
			/// <summary>
			/// Id of end graph element (vertex or edge). </summary>
			protected internal GraphElementId myEndElementId;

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


			public virtual GraphElementId StartElementId
			{
				get
				{
					return myStartElementId;
				}
				set
				{
					myStartElementId = value;
				}
			}


			public virtual GraphElementId EndElementId
			{
				get
				{
					return myEndElementId;
				}
				set
				{
					myEndElementId = value;
				}
			}
			/// <returns> List of subdescriptors (pairs of coordinates) for this edge's body. </returns>
			/// <seealso cref= SimpleEdgeBodyImpl#structure() </seealso>
			public virtual ArrayList Body
			{
				get
				{
					return myBody;
				}
				set
				{
					myBody = value;
				}
			}


			public virtual IList LabelDescriptors
			{
				get
				{
					return myLabelDescriptors;
				}
				set
				{
					myLabelDescriptors = value;
				}
			}


			/// <summary>
			/// Passing null constraints gives the info its own default constraint set that readFrom
			/// then fills.
			/// </summary>
			public EdgeInfoImpl(GraphElementId id) : base(id, null)
			{
			}

			public EdgeInfoImpl(GraphElementId id, GraphElementId startId, GraphElementId endId) : base(id, null)
			{
				myStartElementId = startId;
				myEndElementId = endId;
			}

			public virtual void readFromEdge(Edge edge)
			{
				// Also clears the edge's default-body flag, because readFrom resets it on the
				// source descriptor.
				base.readFrom(edge.getDescriptor());
				StartElementId = edge.getStart().Id;
				EndElementId = edge.getEnd().Id;
				// implicit copy of body impl
				Body = edge.Body.StructureCopy;
				IList lablDescs = edge.Labels;
				if (CollectionUtil.listIsEmpty(lablDescs))
				{
					// An empty label list is stored as null, matching writeToEdge, which turns
					// null or empty back into no labels.
					LabelDescriptors = null;
					return;
				}
				if (myLabelDescriptors == null)
				{
					myLabelDescriptors = new ArrayList();
				}
				else
				{
					myLabelDescriptors.Clear();
				}
				for (int i = 0; i < lablDescs.Count; i++)
				{
					Label label = (Label) lablDescs[i];
					// Stores the labels' live descriptors, not copies, so later label edits show
					// through this info.
					myLabelDescriptors.Add(label.getDescriptor());
				}
			}

			public virtual void writeToEdge(Edge edge)
			{
				edge.getDescriptor().readFrom(this);
				// The stored body list is passed to reset as is; reading then writing the same
				// info hands the same list to the edge.
				edge.Body.reset(myBody);
				if (CollectionUtil.listIsEmpty(myLabelDescriptors))
				{
					edge.Labels = null;
					return;
				}
				IList labelsList = edge.Labels;
				if (labelsList == null)
				{
					// no label was set, creating a new labels list
					labelsList = new ArrayList();
					edge.Labels = labelsList;
				}

				int labelDescriptorsSize = myLabelDescriptors.Count;
				int thisSize = labelsList.Count;
				if (thisSize < labelDescriptorsSize)
				{
					for (int i = 0; i < labelDescriptorsSize - thisSize; i++)
					{
						Label l = new com.tormera.modules.impl.nlayout.graph.edge.LabelImpl();
						labelsList.Add(l);
					}
				}
				else if (thisSize > labelDescriptorsSize)
				{
					for (int i = 0; i < thisSize - labelDescriptorsSize; i++)
					{
						// As in readLabels, extra labels are removed from the front so the
						// trailing labels are reused.
						labelsList.RemoveAt(0);
					}
				}
				for (int i = 0; i < myLabelDescriptors.Count; i++)
				{
					((Label) labelsList[i]).getDescriptor().readFrom((LabelDescriptor) myLabelDescriptors[i]);
				}
			}

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(base.ToString());
				sb.Append(";\n(");
				sb.Append(myStartElementId);
				sb.Append("->");
				sb.Append(myEndElementId);
				sb.Append(");parent=");
				sb.Append(myParentId);
				sb.Append(";\n\tbody=\n");
				ObjectPrinter op = ObjectPrinter.NewLinePrinter.Printer;
				sb.Append(CollectionUtil.printList(myBody, op));
				sb.Append("\nlabels=");
				sb.Append(CollectionUtil.printList(myLabelDescriptors, op));
				return sb.ToString();
			}
		}
	}

}
