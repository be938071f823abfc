/*
 * Turns transition model elements into link shapes and supplies the pieces used to show and edit
 * their trigger text. The viewmap builds a TransitionLinkShape20 from the reference, parent,
 * source and destination shapes. It also lazily builds one shared list holding a single satellite
 * viewmap for the "@__trigger" property. TriggerSatellitePropertyProvider reads a transition value
 * from an element's entity through TransitionInplaceUtil, and TransitionInplace writes edited text
 * back through the same utility.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes {
	using System;
	using System.Collections.Generic;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
	using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>
	/// Viewmap for TransitionLinkShape20 shapes
	/// </summary>
	public class TransitionLinkViewmap : LinkViewmap {

		#region Static fields

		private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

		#endregion
		
		public TransitionLinkViewmap() {}

		#region LinkViewmap

		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) {
			return new TransitionLinkShape20(reference, parent, source, dest);
		}

		#endregion

		#region StaticMethods

		public static IList<PropertySatelliteViewmap> getSatelliteViewmaps() {
			// Built on the first call and kept in a static field, so every later call, from any
			// instance, returns the same list object.
			if (ourSatelliteViewmaps == null){
				ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
				ourSatelliteViewmaps.Add(
						new LinkPropertySatelliteViewmap(
								"@__trigger",
								3));
			}
			return ourSatelliteViewmaps;
		}

		#endregion

	}

	public class TransitionLinkShape20 : DiagramLinkShape {

		private const string TRANSITION = "TRANSITION";

		public TransitionLinkShape20(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) : base(reference, parent, source, dest) {
		}

		
		/// <summary>
		/// Replaces the base style update entirely and sets only the pointer-arrow end decoration.
		/// </summary>
		protected override void updateStyle() {
			setEndDecoration("pointer_arrow");
		}

		#region SatellitePropertyProvider

		public class TriggerSatellitePropertyProvider : ISatellitePropertyProvider {
			private static ISatellitePropertyProvider ourInstance;

			private TriggerSatellitePropertyProvider() {
			}

			/// <summary>
			/// The requested property name is ignored, so the value depends only on the element's
			/// entity.
			/// </summary>
			public string GetValue(IDiagramElement diagel, string propertyName) {
				return TransitionInplaceUtil.getTransitionValue(diagel.ElementEntity);
			}

			/// <summary>
			/// The constructor is private, so this lazily created instance is the only one.
			/// </summary>
			public static ISatellitePropertyProvider Instance {
				get {
					if (ourInstance == null) {
						ourInstance = new TriggerSatellitePropertyProvider();
					}
					return ourInstance;
				}
			}
		}

		#endregion //SatellitePropertyProvider
	}

	internal class TransitionInplace : PropertyShapeInplace {

		public TransitionInplace(IDiagramElement diagel) : base(diagel, null, null){}

		#region DescriptorProvider

		/// <summary>
		/// Assigns a new value to the element
		/// </summary>
		/// <param name="newValue">the new value </param>
		public override void OnEditFinished(string newValue) {
			String oldValue = Text;
			// An empty shown text always triggers a write, even when the new value is also empty;
			// otherwise an unchanged value, such as "go" edited to "go", writes nothing.
			if (oldValue == null || oldValue.Length == 0 || !oldValue.Equals(newValue)) {
				TransitionInplaceUtil.setTransitionValue(newValue, Reference);
			}
		}
		#endregion
		
		public override string Text {
			get {
				return ((TextShape)Shape).Text;
			}
		}
	}
}
