/*
 * Extends a diagram link with two optional text labels, one at the source end and one at the
 * destination end. Each label is also hit-tested, listed, painted, counted as a child visible
 * object and reported as that end's box size, alongside the base link's own output. Subclasses
 * override attachQualifiers, which runs on each doSpecificUpdate, and call setSourceQualifier or
 * setDestQualifier from it. Those calls go through setQualifier, which creates, retexts or drops
 * the TextShape between willChange and changed(SIZE). A null shape field means that end has no
 * label, and every member that reads a shape checks for null first.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{

	public class ExtendedDiagramLinkShape : DiagramLinkShape
	{
		/// <summary>
		/// Every instance returns the same static table as its initial state: a white, fully opaque
		/// background with a border and no shadow.
		/// </summary>
		private class QualifierLabelStyle : Elrevia.Together.DrawingSurface.DynamicShapeStyle
		{
			private static Hashtable table;

			static QualifierLabelStyle()
			{
				// The capacity of 4 with a load factor of 1 holds exactly the four entries set
				// below.
				ExtendedDiagramLinkShape.QualifierLabelStyle.table = new Hashtable(4, 1f);
				ExtendedDiagramLinkShape.QualifierLabelStyle.table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.BackColor] = Color.White;
				ExtendedDiagramLinkShape.QualifierLabelStyle.table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.BackOpacity] = 1f;
				ExtendedDiagramLinkShape.QualifierLabelStyle.table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.DrawBorder] = true;
				ExtendedDiagramLinkShape.QualifierLabelStyle.table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.DrawShadow] = false;
			}

			protected override Hashtable getInitialState()
			{
				return ExtendedDiagramLinkShape.QualifierLabelStyle.table;
			}
		}

		protected Elrevia.Together.DrawingSurface.Shapes.Node.TextShape mySourceQualifierShape;

		protected Elrevia.Together.DrawingSurface.Shapes.Node.TextShape myDestQualifierShape;

		private IShapeInplace mySourceQualifierInplace;

		private IShapeInplace myDestQualifierInplace;

		protected IShapeInplace SourceQualifierInplace
		{
			get
			{
				return this.mySourceQualifierInplace;
			}
			set
			{
				this.mySourceQualifierInplace = value;
			}
		}

		protected IShapeInplace DestQualifierInplace
		{
			get
			{
				return this.myDestQualifierInplace;
			}
			set
			{
				this.myDestQualifierInplace = value;
			}
		}

		/// <summary>
		/// Gives Size.Empty when the source end has no label, so that end reports no box.
		/// </summary>
		public override Size SourceBoxSize
		{
			get
			{
				if (this.mySourceQualifierShape == null)
				{
					return Size.Empty;
				}
				return this.mySourceQualifierShape.Size;
			}
		}

		/// <summary>
		/// A location assigned while there is no source label is discarded.
		/// </summary>
		public override Point SourceBoxLocation
		{
			set
			{
				if (this.mySourceQualifierShape != null)
				{
					this.mySourceQualifierShape.Location = value;
				}
			}
		}

		public override Size DestinationBoxSize
		{
			get
			{
				if (this.myDestQualifierShape == null)
				{
					return Size.Empty;
				}
				return this.myDestQualifierShape.Size;
			}
		}

		public override Point DestinationBoxLocation
		{
			set
			{
				if (this.myDestQualifierShape != null)
				{
					this.myDestQualifierShape.Location = value;
				}
			}
		}

		public ExtendedDiagramLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) : base(reference, parent, source, dest)
		{
		}

		/// <summary>
		/// The source label is tested first, so where the two labels overlap the source editor
		/// wins. The result is null when neither label contains the point, or when the hit label
		/// was never given an editor.
		/// </summary>
		public override IShapeInplace getShapeInplace(Point p)
		{
			if (this.mySourceQualifierShape != null && this.mySourceQualifierShape.containsPoint(p.X, p.Y, VisibleRequest.LayerVisible))
			{
				return this.SourceQualifierInplace;
			}
			if (this.myDestQualifierShape != null && this.myDestQualifierShape.containsPoint(p.X, p.Y, VisibleRequest.LayerVisible))
			{
				return this.DestQualifierInplace;
			}
			return null;
		}

		/// <summary>
		/// Appends the source text and then the destination text to the collection the base
		/// returns, so base labels keep their places.
		/// </summary>
		public override StringCollection getLabelCollection()
		{
			StringCollection labelCollection = base.getLabelCollection();
			if (this.mySourceQualifierShape != null)
			{
				labelCollection.Add(this.mySourceQualifierShape.Text);
			}
			if (this.myDestQualifierShape != null)
			{
				labelCollection.Add(this.myDestQualifierShape.Text);
			}
			return labelCollection;
		}

		/// <summary>
		/// Both labels are painted on the same layer, derived once from parentLayer.
		/// </summary>
		protected override void putArtifacts(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			if (this.mySourceQualifierShape != null)
			{
				this.mySourceQualifierShape.putPaint(ls, g, this.getPaintLayer(parentLayer));
			}
			if (this.myDestQualifierShape != null)
			{
				this.myDestQualifierShape.putPaint(ls, g, this.getPaintLayer(parentLayer));
			}
		}

		/// <summary>
		/// Each update re-runs attachQualifiers. Because setQualifier returns early on unchanged
		/// text, repeated updates raise no change events.
		/// </summary>
		protected override void doSpecificUpdate()
		{
			this.attachQualifiers();
		}

		/// <summary>
		/// Empty hook; subclasses override it to set their qualifiers.
		/// </summary>
		protected virtual void attachQualifiers()
		{
		}

		/// <summary>
		/// The base result is copied into a new ArrayList, so adding the labels leaves the base
		/// collection untouched.
		/// </summary>
		protected override ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside)
		{
			ArrayList arrayList = new ArrayList(base.getChildVisibleObjects(visibleRequest, scanChildShapes, onlyOutside));
			if (this.mySourceQualifierShape != null)
			{
				arrayList.Add(this.mySourceQualifierShape);
			}
			if (this.myDestQualifierShape != null)
			{
				arrayList.Add(this.myDestQualifierShape);
			}
			return arrayList;
		}

		/// <summary>
		/// ElementEntity must be a PropertyMap, or the cast throws InvalidCastException. The editor
		/// is created for the same property name that is read.
		/// </summary>
		protected void setSourceQualifier(string propertyName)
		{
			this.setSourceQualifier(((PropertyMap)base.ElementEntity).getPropertyValue(propertyName), new PropertyShapeInplace(this, null, propertyName));
		}

		protected void setDestQualifier(string propertyName)
		{
			this.setDestQualifier(((PropertyMap)base.ElementEntity).getPropertyValue(propertyName), new PropertyShapeInplace(this, null, propertyName));
		}

		/// <summary>
		/// The editor is bound after setQualifier runs, so it receives whatever shape that call
		/// left, which is null when the text was empty.
		/// </summary>
		protected void setSourceQualifier(string text, IShapeInplace inplace)
		{
			this.setQualifier(true, text);
			if (inplace != null)
			{
				inplace.Shape = this.mySourceQualifierShape;
				this.SourceQualifierInplace = inplace;
			}
		}

		protected void setDestQualifier(string text, IShapeInplace inplace)
		{
			this.setQualifier(false, text);
			if (inplace != null)
			{
				inplace.Shape = this.myDestQualifierShape;
				this.DestQualifierInplace = inplace;
			}
		}

		/// <summary>
		/// Text is trimmed first. For example, " id " becomes "id" and whitespace-only text becomes
		/// empty, which removes the label.
		/// </summary>
		private void setQualifier(bool source, string propertyValue)
		{
			if (propertyValue != null)
			{
				propertyValue = propertyValue.Trim();
			}
			Elrevia.Together.DrawingSurface.Shapes.Node.TextShape textShape = source ? this.mySourceQualifierShape : this.myDestQualifierShape;
			// Existing text equal to the trimmed value means nothing changes. Null never equals
			// existing text, so null falls through and removes the label.
			if (textShape != null && textShape.Text.Equals(propertyValue))
			{
				return;
			}
			// With no shape and no text there is nothing to remove, so the method returns before
			// willChange is raised.
			if (source ? (this.mySourceQualifierShape == null) : (this.myDestQualifierShape == null))
			{
				if (propertyValue == null || propertyValue.Length == 0)
				{
					return;
				}
			}
			Elrevia.Together.DrawingSurface.Shapes.Node.TextShape qualifierShape = null;
			// Paired with changed(SIZE) below so every mutation in this method falls between
			// the two calls.
			this.willChange();
			// Empty text drops the label by clearing the field for that end.
			if (propertyValue == null || propertyValue.Length == 0)
			{
				if (source && this.mySourceQualifierShape != null)
				{
					this.mySourceQualifierShape = null;
				}
				else
				{
					if (!source && this.myDestQualifierShape != null)
					{
						this.myDestQualifierShape = null;
					}
				}
			}
			else
			{
				qualifierShape = ((!source) ? this.myDestQualifierShape : this.mySourceQualifierShape);
				if (qualifierShape == null)
				{
					// A new label takes its defaults from QualifierLabelStyle and inherits from
					// the link's style. Its size is computed from the text before it subscribes to
					// myLabelChanged and unlocks events.
					qualifierShape = new Elrevia.Together.DrawingSurface.Shapes.Node.TextShape();
					qualifierShape.Style = new ExtendedDiagramLinkShape.QualifierLabelStyle();
					qualifierShape.Style.setOwnerStyle(base.Style, true);
					qualifierShape.Text = propertyValue;
					base.updateLabelSize(qualifierShape);
					qualifierShape.ShapeChanged += base.myLabelChanged;
					qualifierShape.EventsLocked = false;
					if (source)
					{
						this.mySourceQualifierShape = qualifierShape;
					}
					else
					{
						this.myDestQualifierShape = qualifierShape;
					}
				}
				else
				{
					// An existing label keeps its style and subscription; only its text and size
					// are refreshed.
					qualifierShape.Text = propertyValue;
					base.updateLabelSize(qualifierShape);
				}
			}
			// SIZE is reported because adding, removing or retexting a label changes that end's
			// box size.
			this.changed(Elrevia.Together.DrawingSurface.EventCategory.SIZE);
		}
	}
}
