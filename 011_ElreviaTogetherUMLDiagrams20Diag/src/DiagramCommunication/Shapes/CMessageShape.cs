/*
 * Draws a message in a communication diagram as a small movable container rather than a routed
 * line, with an arrow, a sequence number and a label side by side in one grid row. On construction
 * the shape records its source and destination lifeline shapes and registers with the
 * communication link shape between their model elements. That link then sets the arrow's angle
 * through setDirection. Visibility follows both ends, and the sequence number and the label each
 * have their own inplace editor, chosen by hit-testing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes
{
	public class CMessageShape : 
		SimpleLayoutableContainerTopShape, 
		IDiagramLink
	{
		private IDiagramElement mySrcShape;
		private IDiagramElement myDestShape;

		private Elrevia.Together.DrawingSurface.Shapes.Link.LinkShapeStyle myStyle;
		private TextShape myLabel;
		private TextShape mySN;
		private MessageSTShape myArrow;

		private IShapeInplace myLabelInplace;
		private IShapeInplace mySNInplace;

		/// <summary>
		/// The label is hit-tested before the sequence number under design visibility. Points on
		/// the arrow or outside both return null, so no inplace editing starts there.
		/// </summary>
		public override IShapeInplace getShapeInplace(Point p)
		{
			
			if (this.myLabel.containsPoint(p.X, p.Y, VisibleRequest.Design))
			{
				return this.myLabelInplace;
			}
			if (this.mySN.containsPoint(p.X, p.Y, VisibleRequest.Design))
			{
				return this.mySNInplace;
			}
			
			return null;
		}
		
		protected override Size getOptimizedPreferredSize(Size size)
		{
			Size s = base.getOptimizedPreferredSize(size);
			return s;
		}
		
		protected override ShapeStyle createStyle()
		{
			return StyleFactory.Instance.createInnerNodeStyle();
		}
		/// <summary>
		/// Builds layout and editors only; the public constructor chains here and then adds the
		/// endpoints and the link registration.
		/// </summary>
		private CMessageShape(Reference reference, IDiagramElement parent) : 
			base(reference, parent)
		{
			LinkStyle = LinkShapeStyle.DefaultLinkStyle;					
			this.Transparent = true;
			this.DefaultContainer.Insets = Insets.Empty;
			this.Movable = true;
			this.LayoutRoot = true;
			this.Resizable = true;
			
			myLabel = new TextShape();
			myLabel.Alignment = StringAlignment.Center;
			
			mySN = new TextShape();
			mySN.Alignment = StringAlignment.Center;
			
			myArrow = new MessageSTShape();
			
			// Arrow, sequence number and label occupy columns 0, 1 and 2 of row 0. Each has weight
			// 1 and fills its cell, with no insets or padding.
			DefaultContainer.add(myArrow,
			                     new GridBagConstraints(0, 0, 1, 1, 1, 1,
			                   		   GridBagConstraints.CENTER, GridBagConstraints.BOTH,
													 new Insets(0,0,0,0), 
			                   		   0, 0));
			
			DefaultContainer.add(mySN,
			                     new GridBagConstraints(1, 0, 1, 1, 1, 1,
			                   		   GridBagConstraints.CENTER, GridBagConstraints.BOTH,
													 new Insets(0,0,0,0), 
			                   		   0, 0));
			
			DefaultContainer.add(myLabel,
			                     new GridBagConstraints(2, 0, 1, 1, 1, 1,
			                   		   GridBagConstraints.CENTER, GridBagConstraints.BOTH,
													 new Insets(0,0,0,0), 
			                   		   0, 0));
			
			myLabelInplace = new MessageLinkInplace(this, myLabel);
			
			// The sequence-number editor works on call_cachedSequenceNumber, the same property
			// that updateView displays.
			mySNInplace = new PropertyShapeInplace(this, mySN, "call_cachedSequenceNumber");
		}

		public CMessageShape(Reference reference, IDiagramElement parent,
		                     IDiagramElement srcShape,
		                     IDiagramElement destShape) : this(reference, parent)
		{
			this.mySrcShape = srcShape;
			this.myDestShape = destShape;
			// The endpoints must be stored before this call, since the lookup reads their element
			// references.
			this.assignToCommunication();
		}
		
		private void assignToCommunication()
		{
			bool forward = true;
			
			// forward starts true and is passed by ref, so the helper can report which way the
			// message runs relative to the communication it finds.
			Reference communication =
				InteractionModelHelper.GetCommunication(
					this.mySrcShape.ElementReference, 
					this.myDestShape.ElementReference, ref forward);
			
			// If the model has no communication, or this diagram has no shape for it, the message
			// stays unattached and its arrow direction is not set here.
			if ( communication != null )
			{
				CommunicationShape link =
					this.Diagram.getDiagramElement(
						((Element)(communication)).getUniqueName().getID()) as CommunicationShape;
				if ( link != null )
				{
					link.assignMessage(this, forward);
				}
			}
		}

		public override int Level
		{
			get
			{
				return base.Level + 1;
			}
		}

		protected override IList createSelfHandles()
		{
			// Returns the shared empty collection, so the shape creates no handles of its own.
			return Shape.EMPTY_COLLECTION;
		}

		protected override ILayoutableShapeContainer createDefaultContainer()
		{
			return new SimpleLayoutableShapeContainer(this, new GridBagLayout(), LCFlags.None);
		}

		#region IDiagramLink Members

		public ILinkShape LinkShape
		{
			get
			{
				// There is no underlying link shape; IDiagramLink is implemented only to expose
				// the two ends and the style.
				return null;
			}
		}

		public IDiagramElement Source
		{
			get
			{
				return this.mySrcShape;
			}
		}

		public IDiagramElement Destination
		{
			get
			{
				return this.myDestShape;
			}
		}

		public virtual LinkShapeStyle LinkStyle
		{
			get
			{
				return myStyle;
			}
			set
			{
				myStyle = value;
			}
		}

		#endregion

		public override void updateView()
		{
			// Both texts are read again from the model entity on each update, and then listeners
			// are told the view changed.
			mySN.Text = ElementEntity.getPropertyValue("call_cachedSequenceNumber");
			myLabel.Text = MessageLinkInplaceHelper.Instance.GetDisplayString(ElementEntity, false);
			fireViewChanged();
		}

		public override StringCollection getLabelCollection()
		{
			StringCollection col = base.getLabelCollection();
			col.Add(myLabel.Text);
			return col;
		}

		public override bool Visible
		{
			get
			{
				// The shape is hidden whenever either end is missing or not visible, even when the
				// base reports it visible.
				return base.Visible &&
					this.Source != null && this.Source.Visible &&
					this.Destination != null && this.Destination.Visible;
			}
		}

		public override void willChange()
		{
			fireShapeWillChange(this, ShapeEventCategory);
		}

		protected override void paintBorder(IDrawingGraphics g)
		{		
			// The selection frame is drawn only when the shape is selected and bit 1 of the
			// graphics mode is clear. It uses the style foreground at alpha 100 of 255, dotted,
			// with width and height reduced by 1 so it stays inside the display box.
			if (this.Selected && (g.Mode & 1) == 0) 
			{

				Color color = this.Style.ForegroundColor;
				color = Color.FromArgb(100, color.R, color.G, color.B);
				Pen p = new Pen(color);
				p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				Rectangle r = this.DisplayBox;
				g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
			}
		}
		public void setDirection(double direction, bool fireChanged)
		{
		
			// An unchanged value returns at once with no events. NaN never compares equal, so it
			// passes on to the arrow, which rejects it.
			if (this.myArrow.Direction == direction)
			{
				return;
			}
		
			if (fireChanged)
			{
				this.willChange();
			}
			// changed(3) follows only when fireChanged is set and the arrow reports that it
			// accepted the new value.
			bool changed = this.myArrow.setDirection(direction);
		
			if (fireChanged)
			{	
				if (changed)
				{
					this.changed(3);
				}
			}
		}

		public override void enableDecorator(IShapeDecorator decorator, bool enable)
		{
		}

		public virtual System.Drawing.Size SourceBoxSize
		{
			get
			{
				return Size.Empty;
			}
		}

		public virtual System.Drawing.Point SourceBoxLocation
		{
			set
			{
			}
		}

		public virtual System.Drawing.Size DestinationBoxSize
		{
			get
			{
				return Size.Empty;
			}
		}

		public virtual System.Drawing.Point DestinationBoxLocation
		{
			set
			{
			}
		}

		public virtual System.Collections.ICollection SubSelectedPointIndices
		{
			get
			{
				return Shape.EMPTY_COLLECTION;
			}
		}

		/// <summary>
		/// This is the arrow glyph: a line of length 25 centred on the shape's origin plus an arrow
		/// decoration, aimed along an angle in radians.
		/// </summary>
		private class MessageSTShape : NodeShape
		{
			private ILinkDecoration myDecoration = new ArrowDecor(0.25, 14, 12);
			/// <summary>
			/// The value is NaN until the first valid direction arrives, so the first finite value
			/// always counts as a change.
			/// </summary>
			private double myDirection = Double.NaN;
			private float length = 25;
			private Point sDir = Point.Empty;
			private Point eDir = Point.Empty;

			public MessageSTShape()
			{
				this.Style = StyleFactory.Instance.createInnerNodeStyle();
			}

			public double Direction
			{
				get
				{
					return myDirection;
				}
			}

			/// <summary>
			/// Accepts only finite values that differ from the current one, and returns true once
			/// the endpoints have been recomputed.
			/// </summary>
			internal bool setDirection(double val)
			{
				if (
					!Double.IsNaN(val) && 
					val != Double.NegativeInfinity && 
					val != Double.PositiveInfinity &&
					this.myDirection != val)
				{
					myDirection = val;
					this.setDirection();
					return true;
				}
				return false;
			}

			protected override Size getOptimizedPreferredSize(Size size)
			{
				return new Size(26, 26);
			}

			private Rectangle getBounds()
			{
				// Takes the union of the decoration's bounds and the line's bounding box, then
				// grows it by 3 on every side.
				Rectangle shape = myDecoration.getBounds(sDir, eDir);
				int left = (sDir.X <= eDir.X ? sDir.X : eDir.X);
				int top = (sDir.Y <= eDir.Y ? sDir.Y : eDir.Y);
				int right = (sDir.X >= eDir.X ? sDir.X : eDir.X);
				int bottom = (sDir.Y >= eDir.Y ? sDir.Y : eDir.Y);
				Rectangle cssLine = Rectangle.FromLTRB(left,top, right, bottom);
				Rectangle all = Rectangle.Union(shape, cssLine);
				all.Inflate(3,3);
				return all;
			}

			public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
			{					
				ls.put(new Paint(paint), this.getPaintLayer(parentLayer));
			}
		
			private void paint(IDrawingGraphics g)
			{
				Color styleColor = this.Style.ForegroundColor;
				Rectangle bounds = this.getBounds();
				int dx, dy;
				// Shifts the origin-centred points so the bounds' top-left lands on Location. For
				// direction 0 the line spans x from -12 to 12; if the decoration stays inside
				// that, bounds.X is -15 and the left end is drawn at Location.X + 3.
				dx = this.Location.X - bounds.X;
				dy = this.Location.Y - bounds.Y;
			
				Point sD = this.sDir;
				Point eD = this.eDir;
				sD.Offset(dx, dy);
				eD.Offset(dx, dy);

				g.DrawLine(new Pen(styleColor), sD.X, sD.Y, eD.X, eD.Y);
			
				this.myDecoration.paint(g, sD, eD, styleColor);
			}
			private void setDirection()
			{
				// Each endpoint lies half the length, 12.5, from the origin, in opposite
				// directions, truncated to int. For direction 0, sDir is (12, 0) and eDir is (-12,
				// 0).
				int xo = (int)(length / 2 * Math.Cos(myDirection + Math.PI));
			
				int yo =  (int)(length / 2 * Math.Sin(myDirection + Math.PI));
			
				int xd =  (int)(length / 2 * Math.Cos(myDirection));
			
				int yd =  (int)(length / 2 * Math.Sin(myDirection));
			
				sDir = new Point(xd, yd);
			
				eDir = new Point(xo, yo);
			}
		}
	}
}
