namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
	using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
	using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

	using System;
	using System.Drawing;
	using System.Collections.Specialized;

	/// <summary>
	/// Title: TypedefShape
	/// </summary>
	/// <version>   @version   $Revision$ $Date$ </version>
	/// <threading>not thread safe</threading>
	public class TypedefShape : NamedStereoTopShape
	{
		private TextShape tdMark;

		public TypedefShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
			this.tdMark = new TextShape();
			// The preferred height is the minimum, so the mark row never gets shorter than its
			// text.
			this.tdMark.UsePreferredHeightAsMinimum = true;
			this.tdMark.Style = new SpecificMarkStyle();
			this.tdMark.Alignment = StringAlignment.Center;
			this.tdMark.LeftTextMargin = 3;
			this.tdMark.RightTextMargin = 3;
			// The mark is a localised resource string wrapped in angle brackets.
			this.tdMark.Text = "<<" + ResManager.CallerResourceProvider().GetString("ClassShape.TypedefMark") + ">>";
			// The order of adding sets the order of the rows: mark, stereotype, then name.
			base.DefaultContainer.add(tdMark);
			base.DefaultContainer.add(this.StereotypeShape);
			base.DefaultContainer.add(this.NameLabelShape);
			// The inplace editor is bound to the name label, so editing never touches the mark.
			this.NameInplace = new InnerShapeInplace(this, NameLabelShape);			
		}

		// --- class methods ---

		/// <summary>
		/// Whether to allow round corners.
		/// </summary>
		/// <returns>True, if this node shape has round corners, else false.</returns>
		/// <since>eCF1.5, JF2009.3</since>
		override protected Boolean AllowRoundCorners
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Resolve the name text.
		/// </summary>
		/// <since>eCF1.5, JF2009.3</since>
		override protected String resolveNameLabelText()
		{
			// The label shows the element's "$inplace_string" property; the reference must be a
			// PropertyMap, or the cast throws.
			return ((PropertyMap)this.ElementReference).getPropertyValue("$inplace_string");
		}

		/// <summary>
		/// Returns a text collection used for creating an image of screenshot.
		/// </summary>
		/// <returns>A text collection.</returns>
		/// <since>eCF1.5, JF2009.3</since>
		override public StringCollection getLabelCollection()
		{
			StringCollection labelCollection = base.getLabelCollection();
			// The mark is added after the base labels so the screenshot text includes it.
			labelCollection.Add(this.tdMark.Text);
			return labelCollection;
		}
	}
}
