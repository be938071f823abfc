/*
 * Draws a message link and keeps its labels and flags in step with the model element. updateStyle
 * reads element properties into the branched, creation and non-atomic flags and the end
 * decoration. updateView attaches the labels before the base update, and the "@label" label gets a
 * MessageLinkInplace that is used for edits anywhere on the link. A link marked as branched also
 * paints a gray connector from the branch anchor to its source point. Two singleton providers
 * supply the label and constraint text for satellite properties.
 */
using System;
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Util;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SDA;

namespace Elrevia.Together.DiagramInteraction.Shapes
{
	public class SMessageLinkShape : DiagramLinkShape
	{
		/// <summary>
		/// Set from the owning project on the first read of Language and reused after that.
		/// </summary>
		private String myLanguage = null;
		private bool isCreation = false;
		private bool isNonAtomicDlv = false;
		// describes a branched from anchor relation
		private Point branchAnchorPoint = Point.Empty;
		// specifies whether the destination anchor is below or above
		private bool anchorBelowBranched = false;
		// indicates that the message link is a branched from anchor
		private bool isBranched = false;
		
		private IShapeInplace myLabelInplace;
		
		public SMessageLinkShape(Reference reference, IDiagramElement parent, IDiagramElement src, IDiagramElement dest) : base(reference, parent, src, dest)
		{
			PaintLayerShift = 1;
		}

		public override int Level
		{
			get 
			{
				return base.Level + 1;
			}
		}
		
		protected override void updateStyle()
		{
			// The link counts as branched whenever the anchor uid property exists, even if its
			// value is empty.
			Branched = (((PropertyMap) ElementEntity).getPropertyValue("@branchingAnchorUid") != null);
			String style = ((PropertyMap) ElementEntity).getPropertyValue( "@Synchronization" );
			LinkStyle.EndDecoration = MessageSTShape.getDecoration(style);
			
			// Only the exact Boolean.TrueString text enables a flag, because the comparison is
			// case-sensitive. Both setters call changed(3).
			Creation = Boolean.TrueString.Equals(((PropertyMap) ElementEntity).getPropertyValue( "@Creation" ));
			NonAtomicDlv = Boolean.TrueString.Equals(((PropertyMap) ElementEntity).getPropertyValue( "@NonatomicDelivery" ));
		}
		
		/// <summary>
		/// Runs on every updateView, so a new MessageLinkInplace bound to the freshly attached
		/// label replaces the previous one each time.
		/// </summary>
		protected void attachLabels()
		{
			ITextShape label = attachLabel("@label",
			                               MessageLinkViewmap.generateMessageLabel(this));
			myLabelInplace = new MessageLinkInplace(this, (INodeShape) label);
			
			attachLabel("$send_time");
			attachLabel("$receive_time");
			// The constraint label shows the "$constraint" value wrapped in braces by addBrackets.
			attachLabel("$constraint", InplaceUtils.addBrackets(((PropertyMap) ElementEntity).getPropertyValue("$constraint"), "{}"));						 		
		}
		
		public override IShapeInplace BaseShapeInplace 
		{
			get
			{
				return myLabelInplace;
			}
		}
		
		public override IShapeInplace getShapeInplace(Point p)
		{
			// The same inplace is returned whatever the point is. It stays null until updateView
			// has attached the labels.
			return myLabelInplace;
		}
		
		protected override int getLabelPosition(string propertyName)
		{
			// Label slots: label 0, send time 1, constraint 3, receive time 5. Any other property
			// name falls back to the base class.
			switch (propertyName)
			{
				case "@label": return 0;
				case "$send_time": return 1;
				case "$receive_time":  return 5;
				case "$constraint" : return 3;
			}
			return base.getLabelPosition(propertyName);
		}
		
		protected override void setHyperlinkStyle(ITextShape label, bool isHyperlink)
		{
			String operation = ((PropertyMap) ElementEntity).getPropertyValue("@Operation");
			// A constructor reference is an operation that starts with an apostrophe and is not
			// the language's default-constructor caption. A real hyperlink is checked first and
			// turns blue; a constructor reference turns red and keeps the hyperlink state.
			bool constructorReference = operation != null && operation.StartsWith("'") && !operationIsDefConstructor(operation);
			
			if (isHyperlink)
			{
				label.Style.ForegroundColor = Color.Blue;
				label.Style.fixState(StyleStates.HYPERLINK);
			}
			else if (constructorReference)
			{
				label.Style.ForegroundColor = Color.Red;
				label.Style.fixState(StyleStates.HYPERLINK);
			}
			else
			{
				label.Style.cancelState(StyleStates.HYPERLINK);
			}
		}
		
		public override void updateView()
		{
			attachLabels();
			base.updateView();
		}
		
		public override void updateLabelPositions()
		{
			// Does nothing while the base labels collection is null.
			if (labels != null) {
				LinkLabelsPositioner.updateLabelPositions(labels, this);
			}
		}
		
		internal bool operationIsDefConstructor(String operation)
		{
			// Compares against the default-constructor caption for the project language, which is
			// read lazily from the Project ancestor's "$language".
			return SdaConstants.GetDefaultConstructorCaption(Language).Equals(operation);
		}
		
		protected override void updateEventCategoryOnParticipantChanged(IShape shape, int category)
		{
			// Category 131072 takes priority and ends the check. Category 65536 is applied only
			// while the link is visible.
			if (checkCategory(category, 131072))
			{
				updateEventCategory(131072);
				return;
			}
			// if own parent is not legal we do not need other checks
			if (checkCategory(category, 65536) && Visible)
			{
				updateEventCategory(65536);
			}
		}
		
		#region properties 
		
		public bool Creation
		{
			get { return isCreation;}
			set 
			{
				isCreation = value;
				changed(3);
			}
		}
		
		public bool NonAtomicDlv
		{
			get { return isNonAtomicDlv;}
			set 
			{
				isNonAtomicDlv = value;
				changed(3);
			}
		}
		
		public Point BranchAnchorPoint
		{
			set { branchAnchorPoint = value;}		
		}
		
		public bool AnchorBelowBranched
		{
			set { anchorBelowBranched = value;}		
		}
		
		#endregion covered properties
		
		
		protected override void putArtifacts(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			if(isBranched)
			{
				// The branch anchor point is passed as the connector's source and the link's
				// SourcePoint as its destination. The direction comes from the link's own source
				// and destination X values.
				BranchConnector bc = new BranchConnector(branchAnchorPoint, SourcePoint, fromLeftToRight(), anchorBelowBranched);
				// The connector is painted one layer above the link's own paint layer.
				ls.put(new Paint(bc.paint), getPaintLayer(parentLayer) + 1);
			}
		}
		
		private bool fromLeftToRight()
		{
			Point src = SourcePoint;
			return src.X < DestinationPoint.X;
		}
		
		
		private class BranchConnector
		{
			private Point myDst;
			private Point mySrc;
			private bool myFromLeftToRight;
			private bool myBelow;
			
			public BranchConnector(Point src, Point dst, bool fromLeftToRight, bool below)
			{
				mySrc = src;
				myDst = dst;
				myFromLeftToRight = fromLeftToRight;
				myBelow = below;
			}
			
			public void paint(IDrawingGraphics g)
			{
				Pen pen = new Pen(Color.FromArgb(100, 100, 100));
				Point p0 = Point.Empty;
				Point p1 = Point.Empty;
				Point p2 = Point.Empty;
				
				
				// Left to right with anchor (0,100), destination (200,50) and not below: p0 is
				// (175,100), p1 is (180,105), p2 is (180,45), and the last line ends at (200,50).
				// Right to left uses offsets 10 and 5 instead of 25 and 20.
				if(myFromLeftToRight)
				{
					p0 = new Point(myDst.X - 25, mySrc.Y);
					p1 = new Point(myDst.X - 20 , myBelow ? (mySrc.Y - 5) : (mySrc.Y + 5));
					p2 = new Point(myDst.X - 20, myBelow ? (myDst.Y + 5) : (myDst.Y - 5));
				}
				else
				{
					
					p0 = new Point(myDst.X - 10, mySrc.Y);
					p1 = new Point(myDst.X - 5, myBelow ? (mySrc.Y - 5) : (mySrc.Y + 5));
					p2 = new Point(myDst.X - 5, myBelow ? (myDst.Y + 5) : (myDst.Y - 5));

				}

				
				g.DrawLine(pen, p0.X, p0.Y, p1.X, p1.Y);
				g.DrawLine(pen, p1.X, p1.Y, p2.X, p2.Y);
				// When the connector is both below and left to right, the final segment stops 10
				// px short of the destination X.
				g.DrawLine(pen, p2.X, p2.Y, 
				           myBelow && myFromLeftToRight ? (myDst.X - 10) : myDst.X, 
				           myDst.Y);
			}
		}
		
		public bool Branched
		{
			get { return isBranched; }
			set { isBranched = value;  }
		}
		
		private String Language
		{
			get
			{
				// Once a language has been found, later reads skip the ancestor lookup.
				if(myLanguage == null)
				{
					Entity project = ModelSearchHelper.FindParentByMetaclass( ElementEntity, new String[] {"Project"} );
					myLanguage = ((PropertyMap) project).getPropertyValue("$language");
				}
				return myLanguage;
			}
		}
		

		#region Satellite Property Providers

		//----------------------- label -----------------------
		public class LabelSatellitePropertyProvider : ISatellitePropertyProvider
		{
			private static ISatellitePropertyProvider ourInstance = null;
			
			/// <summary>
			/// The private constructor lets instances be made only through Instance, which creates
			/// one on first use and then returns it.
			/// </summary>
			private LabelSatellitePropertyProvider()
			{}
			
			public static ISatellitePropertyProvider Instance
			{
				get
				{
					if (ourInstance == null)
					{
						ourInstance = new LabelSatellitePropertyProvider();
					}
					return ourInstance;
				}
			}

			public String GetValue(IDiagramElement diagel, String propertyName)
			{
				// The property name is ignored. The label is always regenerated from the diagram
				// element.
				return MessageLinkViewmap.generateMessageLabel(diagel);
			}
		}

		public class ConstraintSatellitePropertyProvider : ISatellitePropertyProvider
		{
			private static ISatellitePropertyProvider ourInstance = null;

			private ConstraintSatellitePropertyProvider()
			{}

			public static ISatellitePropertyProvider Instance
			{
				get
				{
					if (ourInstance == null)
					{
						ourInstance = new ConstraintSatellitePropertyProvider();
					}
					return ourInstance;
				}
			}

			public String GetValue(IDiagramElement diagel, String propertyName)
			{
				// Wraps the constraint in braces, the same way attachLabels does.
				return InplaceUtils.addBrackets(((PropertyMap) diagel.ElementEntity).getPropertyValue("$constraint"), "{}");
			}
		}

		#endregion

	}
}
