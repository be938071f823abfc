/*
 * Builds and refreshes the diagram node for an interface. createRectangularShape stacks the body
 * parts into the default container: a blank anchor, the meta-attribute text, the extends box, the
 * interface mark, the stereotype, the name and the compartments. It also maps element kinds to the
 * methods, properties and events compartments. On each update, doSpecificUpdate rebuilds the
 * generic-parameter label and the meta-attribute text. The generic-parameter label sits on the
 * node's top edge in its own container, and the blank shape follows it. getShapeInplace and
 * getCompartmentComparer add the label's editor and optional position ordering to the base
 * behaviour.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DiagramClass.Diagram.Comparers;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	public class InterfaceShape : Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes.InterfaceShape
	{
		/// <summary>
		/// Holds the meta-attribute list. Its text is empty while the diagram option
		/// UML.ShowMetaAttributes is off.
		/// </summary>
		protected MultiTextShape metaAttributeBox;
		/// <summary>
		/// The generic-parameter label. It is null whenever the element has no generic-parameter
		/// text, and it is created together with myTParamShapeContainer and myTParamInplace.
		/// </summary>
		private TextShape myTParamShape;
		private SimpleLayoutableShapeContainer myTParamShapeContainer;
		private IShapeInplace myTParamInplace;
		/// <summary>
		/// Anchor shape whose RefShape points at the generic-parameter label. It is visible only
		/// while that label exists.
		/// </summary>
		private BlankShape blankShape;

		public InterfaceShape(Reference reference, IDiagramElement parent)
			:base(reference, parent, false)
		{
		}

		protected override void createRectangularShape()
		{
			this.NameLabelShape.Style = new IfaceNameLabelStyle();
			// Runs before any other add, so the blank shape is the first item in the default
			// container.
			initBlankShape();
			metaAttributeBox = new MultiTextShape();
			metaAttributeBox.UsePreferredHeightAsMinimum = true;
			metaAttributeBox.LeftTextMargin = 3;
			metaAttributeBox.RightTextMargin = 3;
			metaAttributeBox.Alignment = StringAlignment.Near;
			metaAttributeBox.UseWholeWidth = true;
			IResProvider ress = ResourcesAccess.ResManager.CallerResourceProvider();
			interfaceMark = new TextShape();
			interfaceMark.UsePreferredHeightAsMinimum = true;
			interfaceMark.Alignment = StringAlignment.Center;
			interfaceMark.LeftTextMargin = 3;
			interfaceMark.RightTextMargin = 3;
			interfaceMark.Style = new SpecificMarkStyle();
			// The mark text is the localized word wrapped in guillemet-style brackets, for example
			// "<<" + word + ">>".
			interfaceMark.Text = "<<" + ress.GetString("ClassShape.InterfaceMark") + ">>";

			CompartmentShape methodsCompartment = new CompartmentShape(this, "Operation");
			(methodsCompartment.Header as ExpandableHeader).Text = ress.GetString("ClassShape.Methods");
			methodsCompartment.setActionHandle("$create_operation", CompartmentContainerTopShape.GetAddToCompImage());

			CompartmentShape fieldsCompartment = new CompartmentShape(this, "Property");
			(fieldsCompartment.Header as ExpandableHeader).Text = ress.GetString("ClassShape.Properties");
			fieldsCompartment.setActionHandle("$create_property", CompartmentContainerTopShape.GetAddToCompImage());

			CompartmentShape eventCompartment = new CompartmentShape(this, "Event");
			(eventCompartment.Header as ExpandableHeader).Text = ress.GetString("ClassShape.Events");
			eventCompartment.setActionHandle("$create_event", CompartmentContainerTopShape.GetAddToCompImage());
			// The events compartment starts hidden with AutoVisible set, while the methods and
			// properties compartments keep their default visibility.
			eventCompartment.Visible = false;
			eventCompartment.AutoVisible = true;
			CompartmentsShape.DefaultContainer.add(methodsCompartment);
			CompartmentsShape.DefaultContainer.add(fieldsCompartment);
			CompartmentsShape.DefaultContainer.add(eventCompartment);

			// The add order here is the order of the parts inside the default container.
			this.DefaultContainer.add(metaAttributeBox);
			initExtendsBox();
			this.DefaultContainer.add(interfaceMark);
			this.DefaultContainer.add(this.StereotypeShape);
			this.DefaultContainer.add(this.NameLabelShape);
			this.DefaultContainer.add(this.CompartmentsShape);
			registerCompartment(methodsCompartment, "rc:Operation");
			registerCompartment(fieldsCompartment, "rc:Property");
			// Indexers share the properties compartment, so two element kinds land in one
			// compartment.
			registerCompartment(fieldsCompartment, "rc:Indexer");
			registerCompartment(eventCompartment, "rc:Event");
		}

		protected void initBlankShape()
		{
			blankShape = new BlankShape(null);
			blankShape.Style = StyleFactory.Instance.createInnerNodeStyle();
			this.DefaultContainer.add(blankShape);
		}

		/// <summary>
		/// Reads $generic_parameters_text. A non-empty value such as "T, U" creates the label,
		/// editor and container once and then only updates the text. A null or empty value removes
		/// the container and drops the label.
		/// </summary>
		protected void updateTParamShape()
		{
			string tparams = this.ElementEntity.getPropertyValue("$generic_parameters_text");

			if (tparams != null && tparams.Length > 0)
			{
				if (myTParamShape == null)
				{
					myTParamShape = new TextShape();
					myTParamShape.Style = new TemplateParameterStyle();
					myTParamInplace = new PropertyShapeInplace(this, myTParamShape, "TextField", "$generic_parameters_text");

					blankShape.RefShape = myTParamShape;

					// The label lives in a separate perimeter-layout container attached to the top
					// edge, not in the stacked default container.
					myTParamShapeContainer = new SimpleLayoutableShapeContainer(this, new FixedPerimeterLayout(), LCFlags.LC_COMPACT_ITEMS | LCFlags.LC_ADJUST_SHIFT_MOVE);
					addShapeContainer(myTParamShapeContainer);
					myTParamShapeContainer.add(myTParamShape, new PerimeterConstraints(PerimeterLayout.TOP, 10, 10, -10));
				}
				myTParamShape.Text = tparams;
			}
			else
			{
				this.removeShapeContainer(myTParamShapeContainer);
				myTParamShapeContainer = null;
				myTParamShape = null;
			}
			// Keeps the blank shape in step with the label: shown when the label exists, hidden
			// after it is dropped.
			blankShape.Visible= myTParamShape != null;
		}

		/// <summary>
		/// The base editor wins. The generic-parameter editor is returned only when the base finds
		/// none and the point falls on the visible label.
		/// </summary>
		public override IShapeInplace getShapeInplace(Point p)
		{
			IShapeInplace result = base.getShapeInplace(p);

			// Template parameters inplace editor
			if (result == null && myTParamShape != null && myTParamShape.containsPoint(p.X, p.Y, VisibleRequest.ONLY_VISIBLE))
			{
				result = myTParamInplace;
			}
			return result;
		}

        protected override void doSpecificUpdate()
        {
            base.doSpecificUpdate();
			updateTParamShape();
			// The option is read on every update, so toggling it takes effect at the next update.
			bool showMeta = ViewmapUtil.getPropertyAsBool(this.Diagram.getOption("UML.ShowMetaAttributes"));
			if(metaAttributeBox != null)
            {
				metaAttributeBox.Text = showMeta ? ShapeUtils.getMetaAttributeList(this) : "";
            }
        }

		/// <summary>
		/// Returns PositionComparer when the option Diagram.PositionSort is true. A null option
		/// counts as false. A non-bool value throws on the cast, the catch swallows it, and the
		/// base comparer is returned.
		/// </summary>
		protected override IComparer getCompartmentComparer(CompartmentShape shape)
		{
			try
			{
				object posSort = this.Diagram.getOption("Diagram.PositionSort");
				bool doPosSort = posSort != null ? (bool)posSort : false;

				if (doPosSort)
					return PositionComparer.Instance;
			}
			catch (System.Exception)
			{
			}
			return base.getCompartmentComparer(shape);
		}

		/// <summary>
		/// Exposes the anchor shape to subclasses.
		/// </summary>
		protected BlankShape BlankShape
		{
			get
			{
				return blankShape;
			}
		}
	}
}
