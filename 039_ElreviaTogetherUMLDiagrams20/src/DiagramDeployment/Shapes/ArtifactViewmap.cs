/*
 * Defines how artifacts, deployment specifications and deployment links are drawn on the UML 2.0
 * deployment diagram. Each node viewmap builds its top shape, picks a shape view for child
 * elements, and forwards adding and removing children to that shape. The shape keeps attribute and
 * operation children in one compartment that it registered for both registration classes.
 * DeploymentLinkViewmap builds an arrow-ended link shape and hands out one shared list of
 * satellite viewmaps. The specification shape also gives its name label a bold, underlined style.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Shapes
{  
	using IResProvider = Elrevia.Together.OpenAPI3.Resources.IResProvider;
	using ResourcesAccess = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

	using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
	using IDiagramElement = Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement;
	using MutableNodeViewmap = Elrevia.Together.Diagram.Basics.Diagram.Viewmap.MutableNodeViewmap;
	using LinkViewmap = Elrevia.Together.Diagram.Basics.Diagram.Viewmap.LinkViewmap;
	using CombinedContainerTopShape = Elrevia.Together.Diagram.Basics.Diagram.Shapes.CombinedContainerTopShape;
	using DiagramLinkShape = Elrevia.Together.Diagram.Basics.Diagram.Shapes.DiagramLinkShape;
	using PropertySatelliteViewmap = Elrevia.Together.Diagram.Basics.Diagram.Shapes.PropertySatelliteViewmap;
	using LinkPropertySatelliteViewmap = Elrevia.Together.Diagram.Basics.Diagram.Shapes.LinkPropertySatelliteViewmap;

	public class ArtifactViewmap : MutableNodeViewmap
	{
		public ArtifactViewmap(){}
  
		/// <summary>
		/// A child view other than "Nothing" is returned only when the parent is in "Top" view.
		/// Attribute and operation references become "Inner", and any other registration class
		/// stays "Top". For example, an rc:design:Operation20 child of an artifact in Top view
		/// yields "Inner", which matches the compartment the shape registers for that class.
		/// </summary>
		public override string getChildShapeView(IDiagramElement parent,Reference reference)
		{
			if("Top"==parent.ShapeView)
			{
				string str = "Top";
				switch(reference.getMetaInfo().TheRegistrationClass)
				{
					case "rc:design:Attribute20":
					case "rc:design:Operation20":
						str = "Inner";
						break;
				}
				return str;
			}
			return "Nothing";

		}

		/// <summary>
		/// This shape is the type that addChildElement and removeChildElement cast the parent to.
		/// </summary>
		protected override IDiagramElement createTopShape(Reference reference,IDiagramElement parent)
		{
			return new ArtifactShape20(reference,parent);
		}

		/// <summary>
		/// parent must be an ArtifactShape20, since the cast throws InvalidCastException for any
		/// other type. The shape's boolean result is returned unchanged.
		/// </summary>
		public override bool addChildElement(IDiagramElement parent,IDiagramElement child)
		{
			return ((ArtifactShape20)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent,IDiagramElement child)
		{
			return ((ArtifactShape20)parent).removeDiagramElement(child);
		}
	}

	public class ArtifactShape20 : CombinedContainerTopShape
	{
		/// <summary>
		/// Adds the parts to DefaultContainer in this order: a centred, localized
		/// "&lt;&lt;...&gt;&gt;" stereotype text, then the inherited stereotype and name label
		/// shapes, the member compartment, a separator line, and finally the content shape. The
		/// content shape is the only part with the USEEXTRASPACE constraint. Only this shape makes
		/// the stereotype text use its preferred height as a minimum.
		/// </summary>
		public ArtifactShape20(Reference reference,IDiagramElement parent):base(reference,parent)
		{
			IResProvider res = ResourcesAccess.ResManager.CallerResourceProvider();

			Elrevia.Together.DrawingSurface.Shapes.Node.TextShape stereotypeText = new Elrevia.Together.DrawingSurface.Shapes.Node.TextShape();
			stereotypeText.UsePreferredHeightAsMinimum = true;
			stereotypeText.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createStereotypeStyle();
			stereotypeText.Alignment = System.Drawing.StringAlignment.Center;
			stereotypeText.Text = "<<"+res.GetString("ArtifactShape20.Stereotype")+">>";

			// A single compartment keyed "Attribute" receives both attributes and operations
			// through the two registerCompartment calls below. It starts hidden with AutoVisible
			// on, and its header is cast to TextShape so the localized "Members" title can be set.
			Elrevia.Together.Diagram.Basics.Diagram.Shapes.CompartmentShape attributes = new Elrevia.Together.Diagram.Basics.Diagram.Shapes.CompartmentShape(this,"Attribute");

			((Elrevia.Together.DrawingSurface.Shapes.Node.TextShape)attributes.Header).Text = res.GetString("ArtifactShape20.Members");
			attributes.Visible = false;
			attributes.AutoVisible = true;

			DefaultContainer.add(stereotypeText);
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			DefaultContainer.add(attributes);
			DefaultContainer.add(new Elrevia.Together.DrawingSurface.Shapes.Node.LineSeparatorShape());
			DefaultContainer.add(ContentShape,new Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));
			
			registerCompartment(attributes,"rc:design:Attribute20");
			registerCompartment(attributes,"rc:design:Operation20");

		}
		
		protected override bool AllowRoundCorners
		{
			get
			{
				return true;
			}
		}
	}

	public class DeploymentLinkViewmap : LinkViewmap
	{
		/// <summary>
		/// Built on the first call to getSatelliteViewmaps and then shared by every caller, so any
		/// change made through the returned list is seen by all later callers.
		/// </summary>
		private static System.Collections.Generic.IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

		protected override IDiagramElement createShape(Reference reference ,IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{
			return new DeploymentLinkShape20(reference, parent, source, dest);
		}

		/// <summary>
		/// Adds five entries: label, stereotype (with the base link shape's stereotype satellite
		/// provider), client role, supplier role, and a "deploy" entry that has no '@' prefix and
		/// passes true.
		/// </summary>
		public static System.Collections.Generic.IList<PropertySatelliteViewmap> getSatelliteViewmaps()
		{
			if (ourSatelliteViewmaps == null)
			{
				ourSatelliteViewmaps = new System.Collections.Generic.List<PropertySatelliteViewmap>();
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", 3));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype",
					DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance,
					2));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientRole", 1));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", 5));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("deploy", 2, true));
			}

			return ourSatelliteViewmaps;
		}
	}

	public class DeploymentLinkShape20 : DiagramLinkShape
	{
		private const string DEPLOY = "DEPLOY";
		
		/// <summary>
		/// The link ends in a "pointer_arrow" decoration, and createStyle supplies the
		/// custom-border style from the shared StyleFactory.
		/// </summary>
		public DeploymentLinkShape20(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest):base(reference, parent, source, dest)
		{
			setEndDecoration("pointer_arrow");
		}

		protected override Elrevia.Together.DrawingSurface.ShapeStyle createStyle()
		{
			return Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createCustomBorderStyle();
		}
	}

	public class DeploymentSpecificationViewmap : MutableNodeViewmap
	{
		public DeploymentSpecificationViewmap(){}
  
		/// <summary>
		/// Uses the same view choice as ArtifactViewmap: "Inner" for attribute and operation
		/// children of a Top-view parent, "Top" for its other children, and "Nothing" otherwise.
		/// </summary>
		public override string getChildShapeView(IDiagramElement parent,Reference reference)
		{
			if("Top"==parent.ShapeView)
			{
				string str = "Top";
				switch(reference.getMetaInfo().TheRegistrationClass)
				{
					case "rc:design:Attribute20":
					case "rc:design:Operation20":
						str = "Inner";
						break;
				}
				return str;
			}
			return "Nothing";

		}

		protected override IDiagramElement createTopShape(Reference reference,IDiagramElement parent)
		{
			return new DeploymentSpecificationShape20(reference,parent);
		}

		/// <summary>
		/// parent must be a DeploymentSpecificationShape20, the type createTopShape builds; any
		/// other type makes the cast throw InvalidCastException.
		/// </summary>
		public override bool addChildElement(IDiagramElement parent,IDiagramElement child)
		{
			return ((DeploymentSpecificationShape20)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent,IDiagramElement child)
		{
			return ((DeploymentSpecificationShape20)parent).removeDiagramElement(child);
		}
	}

	public class DeploymentSpecificationShape20 : CombinedContainerTopShape
	{
		/// <summary>
		/// Has the same parts in the same order as the artifact shape. The difference is that the
		/// name label is given DSNameLabelStyle, which sets it to bold, underlined and transparent
		/// with no shadow or border.
		/// </summary>
		public DeploymentSpecificationShape20(Reference reference,IDiagramElement parent):base(reference,parent)
		{
			IResProvider res = ResourcesAccess.ResManager.CallerResourceProvider();

			Elrevia.Together.DrawingSurface.Shapes.Node.TextShape stereotypeText = new Elrevia.Together.DrawingSurface.Shapes.Node.TextShape();
			stereotypeText.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createStereotypeStyle();
			stereotypeText.Alignment = System.Drawing.StringAlignment.Center;
			stereotypeText.Text = "<<"+res.GetString("DeploymentSpecificationShape20.Stereotype")+">>";

			DefaultContainer.add(stereotypeText);
			
			NameLabelShape.Style = new DSNameLabelStyle();

			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			
			Elrevia.Together.Diagram.Basics.Diagram.Shapes.CompartmentShape attributes = new Elrevia.Together.Diagram.Basics.Diagram.Shapes.CompartmentShape(this,"Attribute");

			((Elrevia.Together.DrawingSurface.Shapes.Node.TextShape)attributes.Header).Text = res.GetString("DeploymentSpecificationShape20.Members");
			attributes.Visible = false;
			attributes.AutoVisible = true;

			DefaultContainer.add(attributes);
			DefaultContainer.add(new Elrevia.Together.DrawingSurface.Shapes.Node.LineSeparatorShape());
			DefaultContainer.add(ContentShape,new Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));
			
			registerCompartment(attributes,"rc:design:Attribute20");
			registerCompartment(attributes,"rc:design:Operation20");

		}

		protected override bool AllowRoundCorners
		{
			get
			{
				return true;
			}
		}
		private class DSNameLabelStyle : Elrevia.Together.DrawingSurface.DynamicShapeStyle
		{
			private static System.Collections.Hashtable table;

			static DSNameLabelStyle()
			{
				table = new System.Collections.Hashtable(6, 1);
				table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.BackColor] = System.Drawing.Color.Transparent;
				table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.FontStyleBold] = true;
				table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.FontStyleUnderline] = true;
				table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.DrawShadow] = false;
				table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.DrawBorder] = false;
			}

			/// <summary>
			/// Returns the one static table, not a copy, so every instance starts from the same
			/// five settings.
			/// </summary>
			protected override System.Collections.Hashtable getInitialState()
			{
				return table;
			}
		}
	}
}
