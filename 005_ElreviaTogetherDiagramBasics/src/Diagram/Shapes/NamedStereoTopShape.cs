/*
 * Adds a centered stereotype text label to a named top-level diagram shape, next to the name label
 * the base class manages. Every constructor chain ends in one that builds the stereotype TextShape
 * and an inplace editor bound to the "@stereotype" property, optionally with a converter looked up
 * by editor id. On each view update the stereotype is read from the element's entity, wrapped in
 * << and >>, and written to the label before the base update runs. Hit testing sends a point to
 * the name editor or the stereotype editor.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System;
using System.Collections.Specialized;
using System.Text;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
    public abstract class NamedStereoTopShape : NamedTopShape
    {
        /// <summary>
        /// Chains through the converter-only constructor with a null converter, which in turn
        /// passes true for defaultNameInplace.
        /// </summary>
        public NamedStereoTopShape(Reference reference, IDiagramElement parent) 
            : this(reference, parent, (IPropertyValueConverter)null)
        {
        }

        public NamedStereoTopShape(Reference reference, IDiagramElement parent, bool defaultNameInplace)
            : this(reference, parent, (IPropertyValueConverter)null, defaultNameInplace)
        {
        }

        /// <summary>
        /// The converter is stored as well as given to the inplace editor, so the displayed text
        /// and the edited value are read through the same converter.
        /// </summary>
        public NamedStereoTopShape(Reference reference, IDiagramElement parent, IPropertyValueConverter converter, bool defaultNameInplace) 
            : base(reference, parent, defaultNameInplace)
        {
            StereotypeShape = new TextShape();
            StereotypeShape.UsePreferredHeightAsMinimum = true;
            StereotypeShape.Style = StyleFactory.Instance.createStereotypeStyle();
            StereotypeShape.Alignment = System.Drawing.StringAlignment.Center;
            // Equal 3-unit margins on both sides keep the centered text evenly padded.
            StereotypeShape.LeftTextMargin = 3;
            StereotypeShape.RightTextMargin = 3;
            StereotypeInplace = new MultiPropertyShapeInplace(this, StereotypeShape, "TextField", "@stereotype", converter);
            myConverter = converter;
        }

        public NamedStereoTopShape(Reference reference, IDiagramElement parent, IPropertyValueConverter converter)
            : this(reference, parent, converter, true)
		{
		}

		/// <summary>
		/// The editor is looked up by id once, at construction, and only its converter is kept.
		/// </summary>
		public NamedStereoTopShape(Reference reference, IDiagramElement parent, String editorId)
            : this(reference, parent, PropertyManagerAccess.PropertyManager.GetEditor(editorId).Converter)
		{
		}

		public NamedStereoTopShape(Reference reference, IDiagramElement parent, String editorId, bool defaultNameInplace)
			: this(reference, parent, PropertyManagerAccess.PropertyManager.GetEditor(editorId).Converter, defaultNameInplace)
        {
        }

        /// <summary>
        /// The name label is tested first, so where the two shapes overlap, the name editor wins; a
        /// point outside both returns null, meaning no inplace editing there.
        /// </summary>
        public override IShapeInplace getShapeInplace(System.Drawing.Point p)
        {
            if (NameLabelShape.containsPoint(p.X, p.Y, VisibleRequest.Valid))
            {
                return NameInplace;
            }
            if (StereotypeShape.containsPoint(p.X, p.Y, VisibleRequest.Valid))
            {
                return StereotypeInplace;
            }
            return null;
        }

        /// <summary>
        /// The stereotype text is set before base.updateView so that whatever the base update does
        /// already sees the current text.
        /// </summary>
        public override void updateView()
        {
            setStereotypeLabelText(resolveStereotypeLabelText());
            base.updateView();
        }

        /// <summary>
        /// Retrieves diagram element's steretype from its entity.<br/>
        /// Provides a common code for subclasses, so that they are no longer have to implement this code.<br/>
        /// May be overriden by concrete classes to provide a custom steretype text.
        /// </summary>
        /// <returns>a label's steretype text</returns>
        protected virtual String resolveStereotypeLabelText()
        {
            return InplaceUtils.getMultiPropertyValue(ElementEntity, "@stereotype", myConverter);
        }

        /// <summary>
        /// Sets the label's steretype.<br/>
        /// Provides common code for subclasses, so that they are no longer have to implement this code.<br/>
        /// May be overriden by concrete classes to provide a custom steretype text.
        /// </summary>
        protected virtual void setStereotypeLabelText(String stereotype)
        {
            // A null stereotype gives an empty builder, so null and empty both leave the label
            // blank rather than showing a bare "<<>>"; for example "entity" becomes "<<entity>>".
            StringBuilder buf = new StringBuilder(stereotype);
            if (buf.Length > 0)
            {
                buf.Append(">>");
                buf.Insert(0, "<<");
            }
            StereotypeShape.Text = buf.ToString();
        }

        protected TextShape StereotypeShape
        {
            get
            {
                return myStereotypeShape;
            }
            set
            {
                myStereotypeShape = value;
            }
        }

        /// <summary>
        /// Adds the label text as displayed, markers included, after the base labels, in the
        /// collection the base call returned.
        /// </summary>
        public override StringCollection getLabelCollection()
        {
            StringCollection tmpCollection = base.getLabelCollection();
            tmpCollection.Add(StereotypeShape.Text);
            return tmpCollection;
        }

        /// <summary>
        /// Setting this later changes only how resolveStereotypeLabelText reads the value;
        /// StereotypeInplace keeps the converter it was constructed with.
        /// </summary>
        protected IPropertyValueConverter PropertyConverter
        {
            get 
            { 
                return myConverter; 
            }
        
            set 
            { 
                myConverter = value; 
            }
        }

        /// <summary>
        /// This is the editor getShapeInplace returns for points over StereotypeShape, so replacing
        /// it changes which editor a click there opens.
        /// </summary>
        protected IShapeInplace StereotypeInplace
        {
            get
            {
                return myStereotypeInplace;
            }
            set
            {
                myStereotypeInplace = value;
            }
        }

        private IShapeInplace myStereotypeInplace;
        private TextShape myStereotypeShape;
        private IPropertyValueConverter myConverter;
    }
}
