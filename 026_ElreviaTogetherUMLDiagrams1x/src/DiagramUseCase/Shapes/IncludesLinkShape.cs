/*
 * Draws the include link with a pointer arrow at its end and the shared TheUCLinkStyle, the same
 * setup as the extend link. The nested singleton provider returns one localized string whatever
 * element and property name it is given.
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
	
	public class IncludesLinkShape : DiagramLinkShape {
		private const string INCLUDE	= "INCLUDE";    
		
		public IncludesLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest): base(reference, parent, source, dest) {
			setEndDecoration("pointer_arrow");
		}

		protected override ShapeStyle createStyle() {
			return new TheUCLinkStyle();
		}

		#region public class IncludeSatellitePropertyProvider : ISatellitePropertyProvider
		public class IncludeSatellitePropertyProvider : ISatellitePropertyProvider {
			
			static private IncludeSatellitePropertyProvider ourInstance;

			private IncludeSatellitePropertyProvider() {}

			#region ISatellitePropertyProvider Members
			/// <summary>
			/// Both arguments are unused. The text is looked up on every call under the resource
			/// key "IncludesLinkViewmap", so every include link gets the same value.
			/// </summary>
			public String GetValue(IDiagramElement diagel, String propertyName) {
				return ResourcesAccess.ResManager.CallerResourceProvider().GetString("IncludesLinkViewmap");
			}

			/// <summary>
			/// Created on first access, with the private constructor leaving this property as the
			/// only source. It returns the concrete type rather than the interface.
			/// </summary>
			static public IncludeSatellitePropertyProvider Instance {
				get {
					if (ourInstance == null) {
						ourInstance = new IncludeSatellitePropertyProvider();
					}
					return ourInstance;
				}
			}
			#endregion
		}
		#endregion
	} // IncludesLinkShape
}
