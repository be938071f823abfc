/*
 * Draws a class or association class as a node that allows round corners. It holds an inheritance
 * box, a stereotype, a name and four compartments for attributes, operations (constructors
 * included), nested classes and nested interfaces. Each update sets italics from "$abstract" and
 * shows the inheritance box only while the diagram option "UML.ShowReferencedClassNames" is on.
 * DiagramProvider registers a refresh handler for that option. Compartment members are ordered by
 * name and visibility, and the inheritance labels are added to the shape's label collection.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
  public class ClassShape : CompartmentContainerTopShape
  {

    public ClassShape(Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, IDiagramElement parent):base(reference, parent, "$property.common.class_stereotype_editor")
    {
      constructShape();
    }

    /// <summary>
    /// Called from the constructor, so an override runs inside ClassShape's constructor, before any
    /// derived constructor body.
    /// </summary>
    protected virtual void constructShape()
    {
	    // The inheritance box is added to DefaultContainer first, ahead of the stereotype and
	    // name.
	    initExtendsBox();
	    DefaultContainer.add(StereotypeShape);
	    DefaultContainer.add(NameLabelShape);

	    IResProvider resProv = ResourcesAccess.ResManager.CallerResourceProvider();
            
      // The second argument names the element kind the compartment holds. The header text comes
      // from the caller's resources, and the "$create_design_attribute" action is attached
      // together with the add image.
      CompartmentShape attributes = new CompartmentShape(this, "Attribute");
      attributes.Header.Text = resProv.GetString("ClassShape.Attributes");
      attributes.setActionHandle("$create_design_attribute", GetAddToCompImage());
      DefaultContainer.add(attributes);
            
      CompartmentShape operations = new CompartmentShape(this, "Operation");
      operations.Header.Text = resProv.GetString("ClassShape.Operations");
      operations.setActionHandle("$create_design_operation", GetAddToCompImage());
      DefaultContainer.add(operations);
            
      CompartmentShape classes = new CompartmentShape(this, "Class");
      classes.Header.Text = resProv.GetString("ClassShape.Classes");
      classes.setActionHandle("$create_design_class", GetAddToCompImage());
      DefaultContainer.add(classes);
            
      CompartmentShape interfaces = new CompartmentShape(this, "Interface");
      interfaces.Header.Text = resProv.GetString("ClassShape.Interfaces");
      interfaces.setActionHandle("$create_design_interface", GetAddToCompImage());
      DefaultContainer.add(interfaces);

      // Constructors share the operations compartment and association classes share the classes
      // compartment. This matches DiagramProvider, which gives each of these pairs the same
      // viewmap.
      registerCompartment(attributes, "rc:design:Attribute");
      registerCompartment(operations, "rc:design:Operation");
      registerCompartment(operations, "rc:design:Constructor");
      registerCompartment(classes, "rc:design:Class");
      registerCompartment(classes, "rc:design:AssociationClass");
      registerCompartment(interfaces, "rc:design:Interface");
    }

    protected override bool AllowRoundCorners {
      get {
        return true;
      }
    }

    /// <summary>
    /// Both the italic flag and the ABSTRACT state follow "$abstract", so clearing it removes both
    /// on the next update.
    /// </summary>
    protected override void doSpecificUpdate() {
      bool isAbstract = ViewmapUtil.convertFromString(((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)ElementEntity).getPropertyValue("$abstract"));
      NameLabelShape.Style.FontStyleItalic = isAbstract;
      if (isAbstract) {
        NameLabelShape.Style.fixState(StyleStates.ABSTRACT);  
      }
      else {
        NameLabelShape.Style.cancelState(StyleStates.ABSTRACT);
      }

      bool isVisible = ViewmapUtil.getPropertyAsBool(Diagram.getOption("UML.ShowReferencedClassNames"));
      // extendsBox stays null if an override of initExtendsBox creates none, and then the box is
      // skipped. Its labels are rebuilt only while it is visible.
      if (extendsBox != null) {
        extendsBox.Visible = isVisible;
        if (extendsBox.Visible) {
          extendsBox.update();
        }
      }
    }
        
    protected override string resolveNameLabelText()
    {
      return InplaceUtils.getAliasOrFQNameText(this);
    }

    protected override IComparer getCompartmentComparer(CompartmentShape shape)
    {
      return getNameVisibilityComparer();
    }

    /// <summary>
    /// Adds the text of every label now in the inheritance box to the base collection.
    /// </summary>
    public override StringCollection getLabelCollection()
    {
      StringCollection collection = base.getLabelCollection();
      if (extendsBox != null) {
        extendsBox.addLabels(collection);
      }
      return collection;
    }

    protected virtual void initExtendsBox()
    {
      extendsBox = new InheritanceShapeContainer(this, new String[] { "$Extends", "$Implements" });
      extendsBox.Style = StyleFactory.Instance.createInnerNodeStyle();
      DefaultContainer.add(extendsBox);
    }
    
    private InheritanceShapeContainer extendsBox;   
  }
}
