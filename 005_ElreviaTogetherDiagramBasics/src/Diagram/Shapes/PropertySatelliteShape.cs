/*
 * Displays one property of the parent reference element as a centered text label inside a
 * transparent shape. The constructor builds the text child, creates an in-place editor only when
 * the shape is editable, and subscribes to the parent's ShapeChanged event; Dispose removes that
 * subscription. doSpecificUpdate reads the value through the property provider when one is set,
 * and otherwise straight from the element reference. It then applies the diagram's wrap options
 * and resets the text only when the text or the wrap width changed. Visibility and paint layer
 * follow the parent reference element.
 */
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	public class PropertySatelliteShape : TopShape
	{
		/// <summary>
		/// Text shows the raw property value run through the converter's display conversion, or the
		/// raw value when no converter is set.
		/// </summary>
		public class SatelliteInplace : PropertyShapeInplace
		{
			public override string Text
			{
				get
				{
					string propertyValue = this.Reference.getPropertyValue(this.PropertyName);
					return (this.PropertyConverter == null) ? propertyValue : this.PropertyConverter.ConvertToDisplayValue(propertyValue);
				}
			}
			public SatelliteInplace(IDiagramElement diagel, INodeShape shape, string propName) : base(diagel, shape, propName)
			{
			}
			/// <summary>
			/// Writes when the current text is null or empty, or differs from the new value. For
			/// example, current "Name" with new value "Name" skips the write, while current "" with
			/// new value "" still writes.
			/// </summary>
			public override void OnEditFinished(string newValue)
			{
				string text = this.Text;
				if (text == null || text.Length == 0 || !text.Equals(newValue))
				{
					InplaceUtils.setReferencePropertyValue(this.Reference, this.PropertyName, newValue, this.PropertyConverter);
				}
			}
		}
		/// <summary>
		/// The shared table only turns off the border; it is created once with capacity 3 and load
		/// factor 1.
		/// </summary>
		private class SatelliteStyle : DynamicShapeStyle
		{
			private static System.Collections.Hashtable table;
			static SatelliteStyle()
			{
				PropertySatelliteShape.SatelliteStyle.table = new System.Collections.Hashtable(3, 1f);
				PropertySatelliteShape.SatelliteStyle.table[ShapeStyleProperties.DrawBorder] = false;
			}
			protected override System.Collections.Hashtable getInitialState()
			{
				return PropertySatelliteShape.SatelliteStyle.table;
			}
		}
		private IShapeInplace myNameInplace;
		/// <summary>
		/// Filled on the first getPaintPredecessor call and never cleared afterwards, so later
		/// changes to the parent are not reflected.
		/// </summary>
		private IDiagramElement myPredecessor;
		private string myPropName;
		private MultiTextShape myTextShape;
		/// <summary>
		/// When null, values are read directly from the parent reference element's property.
		/// </summary>
		private ISatellitePropertyProvider myPropertyProvider;
		public override IShapeInplace BaseShapeInplace
		{
			get
			{
				return this.NameInplace;
			}
		}
		public override string ShapePosition
		{
			get
			{
				return "RelativeToReferenceParent";
			}
		}
		public string PropertyName
		{
			get
			{
				return this.myPropName;
			}
		}
		protected TextShape LabelShape
		{
			get
			{
				return this.myTextShape;
			}
		}
		protected override bool CacheParentReferenceElement
		{
			get
			{
				return true;
			}
		}
		public override int Level
		{
			get
			{
				return 2;
			}
		}
		public override bool Visible
		{
			get
			{
				// Hidden whenever the parent reference element is missing, not visible, or marked
				// hidden, whatever the base visibility says.
				return base.Visible && this.ParentReferenceElement != null && this.ParentReferenceElement.Visible && !this.ParentReferenceElement.Hidden;
			}
		}
		protected IShapeInplace NameInplace
		{
			get
			{
				return this.myNameInplace;
			}
			set
			{
				this.myNameInplace = value;
			}
		}
		public PropertySatelliteShape(Reference reference, IDiagramElement parent, string propName, ISatellitePropertyProvider valueConverter, bool readOnly) : base(reference, parent)
		{
			this.myPropName = propName;
			this.myPropertyProvider = valueConverter;
			this.MinimumSize = new System.Drawing.Size(10, 10);
			this.myTextShape = new MultiTextShape();
			this.myTextShape.Style = StyleFactory.Instance.createNameStyle();
			this.myTextShape.Alignment = System.Drawing.StringAlignment.Center;
			this.DefaultContainer.Insets = new Insets(0, 0, 0, 0);
			this.DefaultContainer.add(this.myTextShape);
			this.Transparent = true;
			// For read-only shapes NameInplace stays null, so BaseShapeInplace and getShapeInplace
			// return null and no in-place editing is offered.
			if (!readOnly)
			{
				this.NameInplace = new PropertySatelliteShape.SatelliteInplace(this.ParentReferenceElement, this, this.PropertyName);
			}
			// The constructor dereferences ParentReferenceElement here, so it must be non-null
			// when the shape is built.
			this.ParentReferenceElement.ShapeChanged += new ShapeChangeHandler(this.OnParentReferenceChanged);
			this.ContainsMoveOverHandles = false;
		}
		protected override ShapeStyle createStyle()
		{
			return new PropertySatelliteShape.SatelliteStyle();
		}
		public override IShapeInplace getShapeInplace(System.Drawing.Point p)
		{
			return this.NameInplace;
		}
		public override IDiagramElement getPaintPredecessor()
		{
			if (this.myPredecessor == null)
			{
				this.myPredecessor = DEUtil.GetElementWithParent(this.ParentReferenceElement, this.Parent);
			}
			return this.myPredecessor;
		}
		public override int getPaintLayer(int parentLayer)
		{
			return this.ParentReferenceElement.getPaintLayer();
		}
		public override void Dispose()
		{
			base.Dispose();
			// A new delegate with the same target and method compares equal, so this removes the
			// handler added in the constructor.
			this.ParentReferenceElement.ShapeChanged -= new ShapeChangeHandler(this.OnParentReferenceChanged);
		}
		protected override void doSpecificUpdate()
		{
			string text = null;
			if (this.myPropertyProvider != null)
			{
				text = this.myPropertyProvider.GetValue(this.ParentReferenceElement, this.PropertyName);
			}
			else
			{
				text = this.ParentReferenceElement.ElementReference.getPropertyValue(this.PropertyName);
			}
			bool wrapWidthChanged = false;
			// When the wrap option is absent, WordWrap keeps its previous value and the wrap width
			// is not examined.
			object option = this.Diagram.getOption("Diagram.LinksLabelsWrap");
			if (option != null)
			{
				this.myTextShape.WordWrap = ((bool)option);
				object wrapWidthOption = this.Diagram.getOption("Diagram.LinksLabelsWrapWidth");
				if (wrapWidthOption != null)
				{
					// A width change forces the text to be reassigned even if the text itself is
					// unchanged. For example, going from 100 to 150 with the same text still
					// triggers the SIZE update so the label is measured again.
					wrapWidthChanged = (this.myTextShape.WordWrapWidth != ((int)wrapWidthOption));
					this.myTextShape.WordWrapWidth = ((int)wrapWidthOption);
				}
			}
			// string.Compare treats two nulls as equal and null against non-null as different, so
			// a value that disappears clears the label and raises a SIZE update.
			if (wrapWidthChanged || string.Compare(this.LabelShape.Text, text) != 0)
			{
				this.myTextShape.Text = text;
				this.updateEventCategory(EventCategory.SIZE);
			}
		}
		public override System.Collections.Specialized.StringCollection getLabelCollection()
		{
			System.Collections.Specialized.StringCollection labelCollection = base.getLabelCollection();
			labelCollection.Add(this.myTextShape.Text);
			return labelCollection;
		}
		/// <summary>
		/// Only style changes matter here: visibility categories are rechecked and the shape is
		/// marked changed; other event types are ignored.
		/// </summary>
		protected virtual void OnParentReferenceChanged(ShapeEventType type, IShape shape, int category)
		{
			if (type == ShapeEventType.STYLE_CHANGED)
			{
				this.checkVisibilityCategories(category);
				this.changed();
			}
		}
	}
}
