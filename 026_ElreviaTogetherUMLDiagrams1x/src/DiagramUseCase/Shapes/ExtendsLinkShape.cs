/*
 * Draws the extend link between use cases with a pointer arrow at its end and the dashed
 * TheUCLinkStyle. The nested provider supplies the text for the condition satellite that
 * ExtendsLinkViewmap attaches to this link.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
	
	public class ExtendsLinkShape : DiagramLinkShape {
		
		public ExtendsLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source,  IDiagramElement dest): base(reference, parent, source, dest) {
			setEndDecoration("pointer_arrow");
		}
		
		private const string EXTEND	= "EXTEND";	
		protected override ShapeStyle createStyle() {
			return new TheUCLinkStyle();
		}

		public class ConditionSatellitePropertyProvider : ISatellitePropertyProvider {
			
			static private ISatellitePropertyProvider ourInstance;
						
			private ConditionSatellitePropertyProvider() {}
	
			#region ISatellitePropertyProvider Members
			
			/// <summary>
			/// Ignores propertyName and always reads "$condition" from the model element behind the
			/// link, passing it to InplaceUtils.addBrackets with "[]" as the bracket pair.
			/// </summary>
			public String GetValue(IDiagramElement diagel, String propertyName) {
				
				//display always:
				return Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.InplaceUtils.addBrackets(diagel.ElementEntity.getPropertyValue("$condition"), "[]");
			}

			/// <summary>
			/// Created on first access; the private constructor makes this property the only way to
			/// obtain an instance.
			/// </summary>
			static public ISatellitePropertyProvider Instance {
				get {
					if (ourInstance == null) {
						ourInstance = new ConditionSatellitePropertyProvider();
					}
					return ourInstance;
				}
			}
			
			#endregion
		}	
	} // ExtendsLinkShape
}
