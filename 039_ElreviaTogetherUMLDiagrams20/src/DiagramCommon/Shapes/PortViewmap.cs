using System.Drawing;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
	/// <summary>
	/// Defines the how a shape on a UML2 diagram corresponding to a model port should be created.
	/// </summary>
	public class PortViewmap : BaseViewmap
	{
		/// <summary>
		/// Creates a new port viewmap instance.
		/// </summary>
		public PortViewmap()
		{
		}

		/// <summary>
		/// Returns a new port shape corresponding to model port created with
		/// the specified <code>reference</code> instance.
		/// </summary>
		/// <param name="reference">The element defining the created island shape.</param>
		/// <param name="parent">The element defining the parent of this element.</param>
		/// <param name="view">This parameter is not taken into consideration and should
		/// always have the value 'default'.</param>
		/// <returns>A new port shape instance corresponding to the
		/// specified <code>reference</code>.</returns>
		public override IDiagramElement createDiagramElement (Reference reference, IDiagramElement parent, string view)
		{
			// The view argument is ignored; every port gets a single-section shape.
			return new PortShape20 (reference, parent, 1);
		}
	}
	
	public class PortShape20 : TopShape
	{
		/// <summary>
		/// Width scales with the section count at 10 pixels each, so 3 sections give a 30 by 10
		/// shape.
		/// </summary>
		private int myNumSections;
		
		public PortShape20 (Reference reference, IDiagramElement parent, int numSections)
			:base (reference, parent)
		{
			myNumSections = numSections;
			
			MinimumSize = new Size (10 * myNumSections, 10);
			PreferredSize = new Size(10 * myNumSections, 10);
		}
		
		/// <summary>
		/// Inplace editing of a port goes through this property rather than the element name.
		/// </summary>
		protected override string InplacePropertyName 
		{
			get {return "$inplace_string"; }
		}
		
		protected override ShapeStyle createStyle()
		{
			return new PortStyle();
		}
		
		private class PortStyle : DynamicShapeStyle
		{
			private static Hashtable table;
			static PortStyle()
			{
				// Capacity 2 is below the three entries added, so the table grows once; load
				// factor 1.0 allows it to fill completely first.
				table = new Hashtable (2, 1.0F);
				table[ShapeStyleProperties.DrawBorder] = true;
				table[ShapeStyleProperties.BackOpacity] = 1F;
				table[ShapeStyleProperties.DrawShadow] = false;		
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
	}
}
