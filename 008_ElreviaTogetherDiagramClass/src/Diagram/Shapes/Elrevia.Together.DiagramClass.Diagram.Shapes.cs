/*
 * Builds the shapes of a class diagram: attribute and constructor member shapes that show
 * themselves as static, and a class shape with compartments, a meta-attribute box, a struct mark
 * and a template-parameter label. The member shapes read the "@Static" property on each update,
 * and set underlining and the STATIC style state to match it. ClassShape.constructShape creates
 * the fixed inner shapes and compartments, and maps element kinds to compartments. Each
 * doSpecificUpdate then refreshes the generic-parameter label and the meta-attribute text from
 * element properties and diagram options. getShapeInplace and getLabelCollection also take in the
 * template-parameter label while it exists.
 */
namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Collections.Specialized;
	
	using Elrevia.Together.OpenAPI3.Resources;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
	using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Shapes;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.DrawingSurface.ShapeLayout;
	using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
	using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
	using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;
	using Elrevia.Together.DiagramClass.Diagram.Comparers;
	using Shape=Elrevia.Together.DrawingSurface.Shapes.Shape;

	public class AttributeShape : InnerMemberWithInplaceAsNameShape
	{
		public AttributeShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
		
		protected override void doSpecificUpdate()
		{
			// ElementEntity is cast to PropertyMap, so this shape expects a property-map entity;
			// the converted "@Static" value drives both the underline and the style state.
			bool isStatic = ViewmapUtil.convertFromString(((PropertyMap)ElementEntity).getPropertyValue("@Static"));
			Style.FontStyleUnderline = isStatic;
			if (isStatic)
			{
				Style.fixState(StyleStates.STATIC);
			}
			else
			{
				// The state is cancelled explicitly so that a member changed from static to
				// non-static loses the STATIC look on its next update.
				Style.cancelState(StyleStates.STATIC);
			}
		}
	}
	
	public class ClassShape : UMLDiagrams1x.DiagramClass.Shapes.ClassShape
	{
		private MultiTextShape metaAttributeBox;
		private TextShape structMark;
		private TextShape myTParamShape;
		private SimpleLayoutableShapeContainer myTParamShapeContainer;
		private IShapeInplace myTParamInplace;
		private BlankShape blankShape;
		
		public ClassShape(Reference reference, IDiagramElement parent, string markResourceName) : this(reference, parent)
		{
			// With a resource value such as Struct the mark reads <<Struct>>; a null name leaves
			// the mark text untouched.
			if (markResourceName != null)
			{
				structMark.Text = "<<" + ResourcesAccess.ResManager.CallerResourceProvider().GetString(markResourceName) + ">>";
			}
		}

		public ClassShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}

		protected override void constructShape()
		{
			// The blank shape has to exist before any update, because updateTParamShape sets its
			// RefShape and Visible without a null check.
			initBlankShape();
			initMetaAttributeBox();
			initExtendsBox();
			initStructMark();
			
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			
			IResProvider rp = ResourcesAccess.ResManager.CallerResourceProvider();
            // Each compartment gets an element-kind name, a localized header and a create action
            // that uses the shared add-to-compartment image.
            CompartmentShape atts = new CompartmentShape(this, "Attribute");
            atts.Header.Text = rp.GetString("ClassShape.Fields");
            atts.setActionHandle("$create_attribute", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(atts);

            CompartmentShape ops = new CompartmentShape(this, "Operation");
            ops.Header.Text = rp.GetString("ClassShape.Methods");
            ops.setActionHandle("$create_operation", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(ops);

            CompartmentShape prop = new CompartmentShape(this, "Property");
            prop.Header.Text = rp.GetString("ClassShape.Properties");
            prop.setActionHandle("$create_property", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(prop);

            CompartmentShape cls = new CompartmentShape(this, "Class");
            cls.Header.Text = rp.GetString("ClassShape.Classes");
			// Nested-type compartments start hidden, with AutoVisible set; the first four
			// compartments stay visible.
			cls.Visible = false;
			cls.AutoVisible = true;
            cls.setActionHandle("$create_class", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(cls);

            CompartmentShape itf = new CompartmentShape(this, "Interface");
            itf.Header.Text = rp.GetString("ClassShape.Interfaces");
			itf.Visible = false;
			itf.AutoVisible = true;
            itf.setActionHandle("$create_interface", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(itf);

            CompartmentShape enm = new CompartmentShape(this, "Enum");
            enm.Header.Text = rp.GetString("ClassShape.Enumerations");
			enm.Visible = false;
			enm.AutoVisible = true;
            enm.setActionHandle("$create_enum", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(enm);

            CompartmentShape evt = new CompartmentShape(this, "Event");
            evt.Header.Text = rp.GetString("ClassShape.Events");
			evt.Visible = false;
			evt.AutoVisible = true;
            evt.setActionHandle("$create_event", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(evt);

            CompartmentShape del = new CompartmentShape(this, "Delagate");
            del.Header.Text = rp.GetString("ClassShape.Delegates");
			del.Visible = false;
			del.AutoVisible = true;
            del.setActionHandle("$create_delegate", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(del);

			// Several element kinds share one compartment: operations, operators, constructors and
			// destructors all go to ops, properties and indexers to prop, and classes, association
			// classes and structs to cls.
			this.registerCompartment(atts, "rc:Attribute");
			this.registerCompartment(ops, "rc:Operation");
			this.registerCompartment(ops, "rc:Operator");
			this.registerCompartment(ops, "rc:Constructor");
			this.registerCompartment(ops, "rc:Destructor");
			this.registerCompartment(prop, "rc:Property");
			this.registerCompartment(prop, "rc:Indexer");

			this.registerCompartment(cls, "rc:Class");
			this.registerCompartment(cls, "rc:AssociationClass");
			this.registerCompartment(cls, "rc:Struct");
			this.registerCompartment(itf, "rc:Interface");
			this.registerCompartment(enm, "rc:Enum");
			this.registerCompartment(evt, "rc:Event");
			this.registerCompartment(del, "rc:Delegate");
		}

		/// <summary>
		/// With non-empty "$generic_parameters_text" the label is built on first use and its text
		/// is refreshed after that. Null or empty text removes the container and clears both
		/// fields. For example, "T" creates the label and shows the blank shape, and a later ""
		/// removes it and hides the blank shape again.
		/// </summary>
		protected void updateTParamShape()
		{
			string text = ((PropertyMap)ElementEntity).getPropertyValue("$generic_parameters_text");
			if (text != null && text.Length > 0)
			{
				if (myTParamShape == null)
				{
					myTParamShape = new TextShape();
					myTParamShape.Style = new TemplateParameterStyle();
					myTParamInplace = new PropertyShapeInplace(this, myTParamShape, "TextField", "$generic_parameters_text");
					// The blank placeholder in the default container points at the label and is
					// shown only while the label exists.
					blankShape.RefShape = myTParamShape;
					// The label lives in its own perimeter-laid-out container, which can be
					// resized, dragged and multi-selected apart from the class body.
					myTParamShapeContainer = new SimpleLayoutableShapeContainer(this, new FixedPerimeterLayout(), (Elrevia.Together.DrawingSurface.LCFlags.RESIZABLE
						| Elrevia.Together.DrawingSurface.LCFlags.DRAGGABLE | Elrevia.Together.DrawingSurface.LCFlags.MULTISELECTABLE));
					
					addShapeContainer(myTParamShapeContainer);
					// The label is pinned to the class's top-left action point, with inner-node
					// horizontal margin offsets.
					myTParamShapeContainer.add(myTParamShape, new PerimeterConstraints(ActionPoints.TOP_LEFT, new Offset(UMLDiagramGeometry.INNER_NODE_HORIZONTAL_MARGIN), new Offset(UMLDiagramGeometry.INNER_NODE_HORIZONTAL_MARGIN, false), null, null, null, null));
				}
				myTParamShape.Text = text;
			}
			else
			{
				removeShapeContainer(myTParamShapeContainer);
				myTParamShapeContainer = null;
				myTParamShape = null;
			}
			blankShape.Visible = (myTParamShape != null);
		}

		protected void initBlankShape()
		{
			blankShape = new BlankShape(null);
			blankShape.Style = StyleFactory.Instance.createInnerNodeStyle();
			DefaultContainer.add(blankShape);
		}
		
		public override IShapeInplace getShapeInplace(Point p)
		{
			// The base shape's inplace editor takes priority; the template-parameter editor is
			// used only when the base finds none and the point falls inside the label.
			IShapeInplace result = base.getShapeInplace(p);
			if ((result == null) && (myTParamShape != null) && (myTParamShape.containsPoint(p.X, p.Y, VisibleRequest.FLAT)))
			{
				result = myTParamInplace;
			}
			return result;
		}

		public override StringCollection getLabelCollection()
		{
			// Adds the struct mark text and, if present, the template-parameter text to the base
			// labels.
			StringCollection result = base.getLabelCollection();
			if (structMark != null)
			{
				result.Add(structMark.Text);
			}
			if (myTParamShape != null)
			{
				result.Add(myTParamShape.Text);
			}
			return result;
		}

		protected override void doSpecificUpdate()
		{
			// The base update runs first, then the template-parameter label, then the
			// meta-attribute text.
			base.doSpecificUpdate();
			updateTParamShape();
			bool isShowMetaAttribute = ViewmapUtil.getPropertyAsBool(Diagram.getOption("UML.ShowMetaAttributes"));
			if (metaAttributeBox != null)
			{
				// When "UML.ShowMetaAttributes" is off, the box is emptied instead of hidden.
				metaAttributeBox.Text = isShowMetaAttribute ? ShapeUtils.getMetaAttributeList(this) : "";
			}
		}
        
		protected override IComparer getCompartmentComparer(CompartmentShape shape)
		{
			try
			{
				// A missing option counts as false. A non-bool value makes the cast throw; the
				// empty catch swallows that, and the base comparer is used.
				object posSort = Diagram.getOption("Diagram.PositionSort");
				bool isPosSort = posSort == null ? false : (bool)posSort;

				if (isPosSort)
				{
					// With position sort on, every compartment uses the shared PositionComparer,
					// whatever shape is passed.
					return PositionComparer.Instance;
				}
			}
			catch (Exception)
			{
			}
			return base.getCompartmentComparer(shape);
		}

		protected virtual void initMetaAttributeBox()
		{
			// Overrides of this virtual method may leave metaAttributeBox null; doSpecificUpdate
			// checks for that before writing text.
			metaAttributeBox = new MultiTextShape();
			metaAttributeBox.UsePreferredHeightAsMinimum = true;
			metaAttributeBox.Alignment = StringAlignment.Near;
			metaAttributeBox.UseWholeWidth = true;
			metaAttributeBox.LeftTextMargin = (3);
			metaAttributeBox.RightTextMargin= (3); 
			DefaultContainer.add(metaAttributeBox);
		}
		
		protected virtual void initStructMark()
		{
			structMark = new TextShape();
			structMark.UsePreferredHeightAsMinimum = true;
			// The mark is centred with 3-unit side margins, and its height grows to at least its
			// preferred height.
			structMark.Style = new Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes.SpecificMarkStyle();
			structMark.Alignment = StringAlignment.Center;
			structMark.LeftTextMargin = 3;
			structMark.RightTextMargin = 3; 
			DefaultContainer.add(structMark);
		}
	}
	
	public class ConstructorShape : InnerMemberWithInplaceAsNameShape
	{
		public ConstructorShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
		
		protected override void doSpecificUpdate()
		{
			// Same static handling as AttributeShape: "@Static" sets the underline and the STATIC
			// style state.
			bool isStatic = ViewmapUtil.convertFromString(((PropertyMap)ElementEntity).getPropertyValue("@Static"));
			Style.FontStyleUnderline = isStatic;
			if (isStatic)
			{
				Style.fixState(StyleStates.STATIC);
			}
			else
			{
				Style.cancelState(StyleStates.STATIC);
			}
		}
	}
}
