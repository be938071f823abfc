/*
 * Shows a UML interface in one of two forms, chosen by the "$circleView" property: a rectangle or
 * a fixed 30x30 circle. The rectangle holds an interface mark, a stereotype, a name, an extends
 * list and attribute and operation compartments. The constructor builds the parts, then
 * updateFigure swaps the geometry whenever the property changes. It also toggles the visibility of
 * the rectangle's parts and saves or restores the rectangle size. In circle mode, inplace editing
 * is taken from the element referenced by "$name", and the preferred size is fixed. Added members
 * are made italic and given the "InterfaceMember" state.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;

using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.UMLDiagrams1x.Common.Resources;


namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {


	public class InterfaceShape:CompartmentContainerTopShape{
	  	Elrevia.Together.DrawingSurface.Shapes.Node.ContainerNodeShape myCompartments;
	  	AbstractFigure myCircleFigure;
	  	AbstractFigure myRectFigure;
	  	protected TextShape interfaceMark;
		InheritanceShapeContainer extendsBox;

	  	public InterfaceShape(Reference reference, IDiagramElement parent):this( reference, parent, false ){

	  	}
		protected InterfaceShape(Reference reference, IDiagramElement parent,bool onlyCircle):base( reference, parent, "$property.common.class_stereotype_editor",false ) {
			// Holds the rectangle size while the circle is shown. It starts empty, so a first
			// update into rectangle mode assigns Size.Empty.
			myRectSize = Size.Empty;
			CIRCLE_SIZE = new Size( 30, 30 );
			if ( !onlyCircle ) {
				myRectFigure = createFigure();
				createRectangularShape();
			}
			createCircleShape();
			NameInplace = new Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.NameShapeInplace( this, NameLabelShape );
			// Setting this to the opposite of IsCircle forces a mismatch, so the updateFigure call
			// below runs its full switch.
			myIsCircular = !IsCircle;

			updateFigure();
		}

		public override void Dispose() {
			base.Dispose();
			// myRectFigure stays null when the shape was built with onlyCircle; the circle figure
			// is always created.
			if(myRectFigure!=null){
				myRectFigure.Dispose();
			}
			myCircleFigure.Dispose();
		}


		protected virtual bool IsCircle {
			get{
			return ViewmapUtil.getPropertyAsBool(((PropertyMap)ElementReference).getPropertyValue("$circleView"));
			}
		}

		protected override void updateFigure() {
			bool isCircle = IsCircle;
			// Acts only when the view mode changed, so repeated calls with the same property value
			// do nothing.
			if ( myIsCircular != isCircle ) {
				if ( isCircle ) {
					GeomFigure = myCircleFigure;
				} else {
					// Rectangle mode gets a new figure from createFigure on each switch rather
					// than reusing myRectFigure.
					GeomFigure = createFigure();
				}
				myIsCircular = isCircle;
				NameLabelShape.Visible = !myIsCircular;
				interfaceMark.Visible = !myIsCircular;
				if(extendsBox!=null){
					extendsBox.Visible=!myIsCircular;
				}
				if ( StereotypeShape != null )
					StereotypeShape.Visible = !myIsCircular;
				if(CompartmentsShape!=null){
					CompartmentsShape.Visible=!myIsCircular;
				}
				Resizable = !myIsCircular;
				// Example: a 120x80 rectangle switched to a circle saves 120x80, the circle
				// reports 30x30, and switching back restores 120x80.
				if ( myIsCircular ) {
					myRectSize = Size;
				} else {
					Size = myRectSize;
				}
				changed(3);
			}
		}



		protected override bool AllowRoundCorners {
			get {
				return true;
			}
		}

		protected override void doSpecificUpdate() {
			bool showParents=ViewmapUtil.getPropertyAsBool(Diagram.getOption("UML.ShowReferencedClassNames"));
			// The extends list is refreshed only while the "UML.ShowReferencedClassNames" option
			// keeps it visible.
			if(extendsBox!=null){
				extendsBox.Visible=showParents;
				if(extendsBox.Visible){
					extendsBox.update();
				}
			}
		}
		protected override System.Collections.IComparer getCompartmentComparer(CompartmentShape shape) {
			// Every compartment is sorted with the same name and visibility comparer, whatever
			// shape is passed.
			return getNameVisibilityComparer();
		}

		readonly Size CIRCLE_SIZE;
		bool myIsCircular;
		Size myRectSize;
		protected virtual void createCircleShape() {
			myCircleFigure = new CircleFigure(false);
		}
		/// <summary>
		/// Uses NameLabelShape and StereotypeShape, which the base constructor supplies, so this
		/// runs after base construction.
		/// </summary>
		protected virtual void createRectangularShape() {
			NameLabelShape.Style = new IfaceNameLabelStyle();
			IResProvider rp=ResourcesAccess.ResManager.CallerResourceProvider();
			interfaceMark = new TextShape();
			interfaceMark.UsePreferredHeightAsMinimum=true;
			interfaceMark.Alignment=StringAlignment.Center;
			interfaceMark.LeftTextMargin=3;
			interfaceMark.RightTextMargin=3;
			interfaceMark.Style=new Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes.SpecificMarkStyle();
			interfaceMark.Text = "<<"+rp.GetString("ClassShape.InterfaceMark")+">>";

			CompartmentShape operationCompartment = new CompartmentShape( this, "Operation" );
			operationCompartment.Header.Text = rp.GetString("ClassShape.Operations");
			operationCompartment.setActionHandle( "$create_design_operation", GetAddToCompImage() );

			CompartmentShape attribCompartment = new CompartmentShape( this, "Attribute" );
			attribCompartment.Header.Text = rp.GetString("ClassShape.Attributes");
			attribCompartment.setActionHandle( "$create_design_attribute", GetAddToCompImage() );

			// add the compartment shapes in the container shape
			CompartmentsShape.DefaultContainer.add( attribCompartment );
			CompartmentsShape.DefaultContainer.add( operationCompartment );
			// initExtendsBox adds the extends list to DefaultContainer, so it enters before the
			// mark, stereotype, name and compartments added next.
			initExtendsBox();

			    DefaultContainer.add( interfaceMark );
				DefaultContainer.add( StereotypeShape );
				DefaultContainer.add( NameLabelShape );
				DefaultContainer.add( CompartmentsShape );

			
			// add compartments
			registerCompartment( operationCompartment, "rc:design:Operation" );
			// Constructors and operations are both routed into the single operation compartment.
			registerCompartment( operationCompartment, "rc:design:Constructor" );
			registerCompartment( attribCompartment, "rc:design:Attribute" );
		}

		protected virtual Elrevia.Together.DrawingSurface.Shapes.Node.ContainerNodeShape CompartmentsShape{
			get{
				// Created lazily on first access; later calls return the same container.
				if ( myCompartments == null ) {
					myCompartments = new ContainerNodeShape();
					myCompartments.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createInnerNodeStyle();
				}
				return myCompartments;
			}
		}

		public override IShapeInplace BaseShapeInplace {
			get {
				IShapeInplace res = null;
				if ( myIsCircular ) {
					// Returns null when no element is referenced by "$name".
					IDiagramElement pe = DEUtil.GetReferencedPropertyElement( this, "$name" );
					if ( pe != null ) {
						res = pe.BaseShapeInplace;
					}
				} else {
					res=NameInplace;
				}
				return res;
			}
		}

		public override IShapeInplace getShapeInplace( Point p ) {
			// In circle mode no inplace editor is offered at any point.
			if ( !myIsCircular ) {
				return base.getShapeInplace( p );
			}
			return null;
		}

		public override bool addDiagramElement( IDiagramElement diagElem ) {
			// The style is changed before the base call, so it is applied even if the base does
			// not add the element.
			diagElem.Style.FontStyleItalic=true;
			diagElem.Style.fixState("InterfaceMember");
			return base.addDiagramElement( diagElem );
		}
		public override Size getPreferredSize(Size size) {
			if ( !myIsCircular ) {
				return base.getPreferredSize( size );
			}
			return CIRCLE_SIZE;
		}

		protected virtual void initExtendsBox(){
			// The extends list is built from the element's "$Extends" property.
			extendsBox=new InheritanceShapeContainer(this,new string[]{"$Extends"});
			extendsBox.Style=Together.DrawingSurface.Shapes.StyleFactory.Instance.createInnerNodeStyle();
			DefaultContainer.add(extendsBox);
		}

		 protected override string resolveNameLabelText() {
			return InplaceUtils.getAliasOrFQNameText( this );
		}

		public override StringCollection getLabelCollection() {
			StringCollection result=base.getLabelCollection();
			// Labels from the extends list are appended after the base labels.
			extendsBox.addLabels(result);
			return result;
		}

	}
}
