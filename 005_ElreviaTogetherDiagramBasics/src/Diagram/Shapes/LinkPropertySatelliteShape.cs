/*
 * Shows a property of a link's parent element as a text label at an absolute position, and ties
 * the label's selection to highlighting of the parent. The constructor replaces the inherited
 * label style with a transparent one that draws no border and no shadow. It also copies the
 * parent's selected or highlighted state onto the new label. Selecting or deselecting the label
 * turns highlighting on or off for the parent and for every other property label of that parent.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	public class LinkPropertySatelliteShape : PropertySatelliteShape
	{
		/// <summary>
		/// Every instance returns the same static table as its initial state, so all link labels
		/// start from identical transparent, borderless, shadowless settings.
		/// </summary>
		private class LabelStyle : DynamicShapeStyle
		{
			private static System.Collections.Hashtable table;
			static LabelStyle()
			{
				LinkPropertySatelliteShape.LabelStyle.table = new System.Collections.Hashtable(4, 1f);
				LinkPropertySatelliteShape.LabelStyle.table[ShapeStyleProperties.BackColor] = System.Drawing.Color.Transparent;
				LinkPropertySatelliteShape.LabelStyle.table[ShapeStyleProperties.DrawBorder] = false;
				LinkPropertySatelliteShape.LabelStyle.table[ShapeStyleProperties.DrawShadow] = false;
			}
			protected override System.Collections.Hashtable getInitialState()
			{
				return LinkPropertySatelliteShape.LabelStyle.table;
			}
		}
		/// <summary>
		/// Stored from the constructor and only exposed through PositionPrescription; nothing in
		/// this class interprets the value.
		/// </summary>
		private int myPositionPrescription;
		public override string ShapePosition
		{
			get
			{
				return "Absolute";
			}
		}
		public int PositionPrescription
		{
			get
			{
				return this.myPositionPrescription;
			}
		}
		public LinkPropertySatelliteShape(Reference reference, IDiagramElement parent, string propName, ISatellitePropertyProvider valueConverter, int positionPrescription, bool readOnly) : base(reference, parent, propName, valueConverter, readOnly)
		{
			this.myPositionPrescription = positionPrescription;
			this.LabelShape.Style = new LinkPropertySatelliteShape.LabelStyle();
			IDiagramElement parentReferenceElement = this.ParentReferenceElement;
			// The label takes its owner style from the parent when there is one.
			if (parentReferenceElement != null)
			{
				this.LabelShape.Style.setOwnerStyle(parentReferenceElement.Style, true);
			}
			// A label created while its link is selected or highlighted starts out highlighted
			// with the link label pen, so it matches the labels that already exist.
			if (parentReferenceElement != null && (parentReferenceElement.Selected || parentReferenceElement.Highlighted))
			{
				base.Highlighted = true;
				this.HighlightPen = Elrevia.Together.Diagram.Basics.Diagram.Shapes.DiagramLinkShape.LABEL_SELECTION_PEN;
			}
		}
		/// <summary>
		/// The base selection runs first; then highlighting spreads to the parent and its sibling
		/// labels.
		/// </summary>
		protected override void OnSelected(bool selected)
		{
			base.OnSelected(selected);
			IDiagramElement parentReferenceElement = this.ParentReferenceElement;
			if (parentReferenceElement != null)
			{
				parentReferenceElement.Highlighted = selected;
				System.Collections.ICollection referencedPropertyElements = DEUtil.GetReferencedPropertyElements(parentReferenceElement);
				System.Collections.IEnumerator enumerator = referencedPropertyElements.GetEnumerator();
				while (enumerator.MoveNext())
				{
					IDiagramElement diagramElement = (IDiagramElement)enumerator.Current;
					// The label being selected is skipped so its own selection state is left to
					// the base class. When the selection is cleared, each sibling's pen is reset
					// to null.
					if (diagramElement != this)
					{
						diagramElement.HighlightPen = (selected ? Elrevia.Together.Diagram.Basics.Diagram.Shapes.DiagramLinkShape.LABEL_SELECTION_PEN : null);
						diagramElement.Highlighted = selected;
					}
				}
			}
		}
	}
}
