/*
 * Builds the diagram node for a Delphi module: a centred mark text taken from resources, the
 * stereotype and name labels, then seven member compartments, all stacked in DefaultContainer.
 * Each compartment gets its header text from the caller's resource provider and a "$create_..."
 * action handle with the shared add-to-compartment image. The constructor then maps model
 * metaclass keys to compartments, so several kinds of element can share one compartment. Every
 * compartment sorts its entries with the same name-and-visibility comparer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.Diagram.Basics.Diagram;
using System.Collections;
using Elrevia.Together.Diagram.Shapes;
using CompartmentShape = Elrevia.Together.Diagram.Basics.Diagram.Shapes.CompartmentShape;
using CompartmentContainerTopShape = Elrevia.Together.Diagram.Basics.Diagram.Shapes.CompartmentContainerTopShape;

namespace Elrevia.Together.LanguageSupport.Delphi.Diagram
{
	internal class DelphiModuleShape : CompartmentContainerTopShape
	{
		/// <summary>
		/// Runs after the base constructor and reads StereotypeShape and NameLabelShape from it.
		/// Those parts and the mark go into DefaultContainer ahead of every compartment.
		/// </summary>
		public DelphiModuleShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
			// One provider serves every resource string below, and all of the keys start with
			// "ModuleShape.".
			Elrevia.Together.OpenAPI3.Resources.IResProvider lfResProvider = ResourcesAccess.ResManager.CallerResourceProvider();

			TextShape markShape = new TextShape();
			markShape.Alignment =StringAlignment.Center;
			markShape.Style = (Elrevia.Together.DrawingSurface.ShapeStyle)new SpecificMarkStyle();
			markShape.Text = lfResProvider.GetString("ModuleShape.ModuleMark");
          
			// The add order is the order of children in DefaultContainer: mark, stereotype, name,
			// then the compartments in the order they are created.
			DefaultContainer.add(markShape);
			DefaultContainer.add(this.StereotypeShape);
            DefaultContainer.add(this.NameLabelShape);

			//Attribute
			CompartmentShape fieldsCompartment = new CompartmentShape(this, "Attribute");
			fieldsCompartment.Header.Text = lfResProvider.GetString("ModuleShape.Fields");
			// Each compartment gets its own "$create_..." action handle, and all of them share the
			// image from GetAddToCompImage.
			fieldsCompartment.setActionHandle("$create_attribute", GetAddToCompImage());
			DefaultContainer.add(fieldsCompartment);

			//Routines
			CompartmentShape opearationsCompartment = new CompartmentShape(this, "Operation");
			opearationsCompartment.Header.Text = lfResProvider.GetString("ModuleShape.Methods");
			opearationsCompartment.setActionHandle("$create_operation", GetAddToCompImage());
			DefaultContainer.add(opearationsCompartment);

			//Properties
			CompartmentShape propertiesCompartment = new CompartmentShape(this, "Property");
			propertiesCompartment.Header.Text = lfResProvider.GetString("ModuleShape.Properties");
			propertiesCompartment.setActionHandle("$create_property", GetAddToCompImage());
			DefaultContainer.add(propertiesCompartment);

			//Classes
			CompartmentShape classCompartment = new CompartmentShape(this, "Class");
			classCompartment.Header.Text = lfResProvider.GetString("ModuleShape.Classes");
			// Fields, methods and properties keep their default visibility. Classes, interfaces,
			// enums, events and delegates start hidden with AutoVisible set, which leaves their
			// visibility to the compartment's automatic handling.
			classCompartment.Visible = false;
			classCompartment.AutoVisible = true;
			classCompartment.setActionHandle("$create_class", GetAddToCompImage());
			DefaultContainer.add(classCompartment);

			//Interfaces
			CompartmentShape interfaceCompartment = new CompartmentShape(this, "Interface");
			interfaceCompartment.Header.Text = lfResProvider.GetString("ModuleShape.Interfaces");
			interfaceCompartment.Visible = false;
			interfaceCompartment.AutoVisible = true;
			interfaceCompartment.setActionHandle("$create_interface", GetAddToCompImage());
			DefaultContainer.add(interfaceCompartment);

			//Enums
			CompartmentShape enumCompartment = new CompartmentShape(this, "Enum");
			enumCompartment.Header.Text = lfResProvider.GetString("ModuleShape.Enumerations");
			enumCompartment.Visible = false;
			enumCompartment.AutoVisible = true;
			enumCompartment.setActionHandle("$create_enum", GetAddToCompImage());
			DefaultContainer.add(enumCompartment);

			//Events
			CompartmentShape eventCompartment = new CompartmentShape(this, "Event");
			eventCompartment.Header.Text = lfResProvider.GetString("ModuleShape.Events");
			eventCompartment.Visible = false;
			eventCompartment.AutoVisible = true;
			eventCompartment.setActionHandle("$create_event", GetAddToCompImage());
			DefaultContainer.add(eventCompartment);

			//Delegates
			CompartmentShape delegateCompartment = new CompartmentShape(this, "Delagate");
			delegateCompartment.Header.Text = lfResProvider.GetString("ModuleShape.Delegates");
			delegateCompartment.Visible = false;
			delegateCompartment.AutoVisible = true;
			delegateCompartment.setActionHandle("$create_delegate", GetAddToCompImage());
			DefaultContainer.add(delegateCompartment);

            // The keys here are model metaclass names, not the content names given to the
            // compartments above. Fourteen keys map onto seven compartments. For example, the
            // operations compartment takes rc:Operation, rc:Constructor and rc:Destructor, and the
            // classes compartment takes rc:Class, rc:ClassHelper, rc:AssociationClass, rc:ClassOf
            // and rc:Struct.
            this.registerCompartment(fieldsCompartment,		"rc:Attribute");
            this.registerCompartment(opearationsCompartment,"rc:Operation");
            this.registerCompartment(opearationsCompartment,"rc:Constructor");
            this.registerCompartment(opearationsCompartment,"rc:Destructor");
            this.registerCompartment(propertiesCompartment,	"rc:Property");
            this.registerCompartment(eventCompartment,		"rc:Event");
            this.registerCompartment(classCompartment,		"rc:Class");
            this.registerCompartment(classCompartment,		"rc:ClassHelper");
            this.registerCompartment(classCompartment,		"rc:AssociationClass");
            this.registerCompartment(classCompartment,		"rc:ClassOf");
            this.registerCompartment(classCompartment,		"rc:Struct");
            this.registerCompartment(interfaceCompartment,	"rc:Interface");
            this.registerCompartment(delegateCompartment,	"rc:Delegate");
            this.registerCompartment(enumCompartment,		"rc:Enum");

         }

		 /// <summary>
		 /// The shape argument is not read, so every compartment, whatever it holds, is sorted by
		 /// the same name-and-visibility comparer.
		 /// </summary>
		 protected override IComparer getCompartmentComparer(CompartmentShape shape)
		 {
			 return this.getNameVisibilityComparer();
		 }
	}
}
