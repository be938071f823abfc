using System;
using System.Text;
using System.Drawing;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
	/// <summary>
	/// Represents a shape on the diagram corresponding to a UML 2.0 instance specification element.
	/// </summary>
	public class InstanceSpecificationShape20 : CompartmentContainerTopShape 
	{
		//TextShape for presenting the namespace the object instantiates
		private TextShape myNamespaceLabelShape;

		/// <summary>
		/// Creates the shape with a certain <code>reference</code> designated to display a
		/// certain instance of a UML 2.0 instance specification element.
		/// </summary>
		/// <param name="reference">The entity which this shape represents.</param>
		/// <param name="parent">The parent element of this shape.</param>
		public InstanceSpecificationShape20 (Reference reference, IDiagramElement parent) 
			: base (reference, parent, "$editor.object.stereotype")
		{
			// Replaces the base name style so the name label draws bold and underlined, with no
			// border or shadow.
			NameLabelShape.Style = new ISNameLabelStyle();
			
			myNamespaceLabelShape = new TextShape();
			myNamespaceLabelShape.Alignment = StringAlignment.Center;
			myNamespaceLabelShape.LeftTextMargin = 3;
			myNamespaceLabelShape.RightTextMargin = 3;
			myNamespaceLabelShape.Style = new ObjectNamespaceStyle();

			// The slot compartment starts hidden and relies on AutoVisible to appear once it holds
			// slots.
			CompartmentShape slotCompartment = new CompartmentShape (this, "Slot20");
			slotCompartment.Header.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString ("InstanceSpecificationShape20.Slots");
			slotCompartment.setActionHandle ("$create_slot_20", CompartmentContainerTopShape.GetAddToCompImage());
			slotCompartment.Visible = false;
			slotCompartment.AutoVisible = true; 
			
			// Order of adding sets the stacking order inside the shape: stereotype, name, package
			// line, then slots.
			DefaultContainer.add (StereotypeShape);
			DefaultContainer.add (NameLabelShape);
			DefaultContainer.add (myNamespaceLabelShape);
			DefaultContainer.add (slotCompartment);

			// setup inner fields editors
			NameInplace = new InstanceSpecShapeInplace (this, NameLabelShape, myNamespaceLabelShape);
			// Registered under the same "Slot20" key passed to the compartment constructor; the
			// two must match.
			registerCompartment(slotCompartment, "Slot20");
		}
		
		/// <summary>
		/// Always returns <code>true</code>.
		/// </summary>
		protected override bool AllowRoundCorners
		{
			get { return true; }
		}

		/// <summary>
		/// Appends the name of this UML 2.0 instance specification element and its namespace to its name label shape.
		/// </summary>
		protected override void setNameLabelText ()
		{
			StringBuilder textBuilder = new StringBuilder();

			// append element Alias or name (if there is no Alias)
			string alias = ElementEntity.getPropertyValue ("Alias");
			// An alias that is only whitespace counts as absent, so the element name is shown
			// instead.
			if (alias == null || alias.Trim().Length == 0)
			{
				alias = ElementEntity.getPropertyValue ("$name");
			}
			textBuilder.Append (alias);
			
			//specifies the instantiated class, if any
			string instantiates = ElementEntity.getPropertyValue ("$Instantiates");
			string packageName = ""; // by default, the package name is "empty" (empty = without package)
			if (instantiates != null && instantiates.Trim().Length != 0)
			{
				// Only the text after the last dot is shown as the class, e.g. "a.b.Car" gives
				// ":Car" with package "a.b".
				int packageEnd = instantiates.LastIndexOf ('.');
				string className = (packageEnd != -1)? instantiates.Substring (packageEnd + 1) : instantiates;			
				textBuilder.Append (":");
				textBuilder.Append (className);
				
				// get package name, if this should be displayed on the diagram or not
				bool showPackageName = ViewmapUtil.getPropertyAsBool (Diagram.getOption ("UML.ShowReferencedClassesWithFQN"));
				// The package line stays empty when the diagram option is off or the instantiated
				// name has no dot.
				if (showPackageName && packageEnd != -1)
				{
					packageName = instantiates.Substring (0, packageEnd);
				}
			}
			
			// append specification
			string specification = ElementEntity.getPropertyValue ("@specification");
			if (specification != null && specification.Trim().Length != 0)
			{
				textBuilder.Append(" = ");
				textBuilder.Append(specification);
			}
			
			NameLabelShape.Text = textBuilder.ToString();
			
			// Set on every call, so a stale package name is cleared when the instantiated class
			// goes away.
			myNamespaceLabelShape.Text = packageName;
		}

		#region SavedStyle
		
		/// <summary>
		/// Represents the visual properties of the name text shape of this shape.
		/// </summary>
		private class ISNameLabelStyle : DynamicShapeStyle
		{
			private static Hashtable table;
			static ISNameLabelStyle()
			{
				table = new Hashtable (6, 1.0F);
				table[ShapeStyleProperties.FontStyleBold] = true;
				table[ShapeStyleProperties.FontStyleUnderline] = true;
				table[ShapeStyleProperties.DrawShadow] = false;
				table[ShapeStyleProperties.DrawBorder] = false;
			}

			/// <summary>
			/// Returns a table containing the visual properties of this object.
			/// </summary>
			/// <returns>A <code>Hashtable</code> containing the properties of this object.</returns>
			protected override Hashtable getInitialState()
			{
				return table;
			}
		}
		
		#endregion
	}
	
	class InstanceSpecShapeInplace : ObjectShapeInplace
	{
		public InstanceSpecShapeInplace (IDiagramElement diagel, TextShape nameShape, TextShape nsShape) 
			:base (diagel, nameShape, nsShape)
		{
			
		}
		
		public override void OnEditFinished (string newValue)
		{
			string currentValue = Text;
			// Edits that leave a non-empty text unchanged are ignored and write nothing back.
			if (currentValue == null || currentValue.Length == 0 || !(currentValue.Equals (newValue)))
			{
				// Only text with exactly one '=' is split; "x:C = 5" stores " 5" as the
				// specification and passes "x:C " on as the name, while text with two or more '='
				// goes through whole.
				string[] parts = newValue.Split (new char [] {'='});
				if (parts.Length == 2)
				{
					InplaceUtils.setPropertyValue (Reference, "@specification", parts[1]);
					newValue = parts[0];
				}
				base.OnEditFinished (newValue);
			}
		}
	}
}
