/*
 * Maps a model reference to a PropertySatelliteShape bound to one named property, passing along an
 * optional property provider and a read-only flag. Each shape is parented to the diagram itself.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Layout;

using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	public class PropertySatelliteViewmap : MutableNodeViewmap
	{
		/// <summary>
		/// Omitting the flag makes the shape editable, since false is passed as read-only.
		/// </summary>
		public PropertySatelliteViewmap (String propName, ISatellitePropertyProvider provider) : this(propName, provider, false)
		{
		}

		public PropertySatelliteViewmap (String propName, ISatellitePropertyProvider provider, Boolean readOnly)
		{
			this.myPropName = propName;
			myPropertyProvider = provider;
			myReadOnly = readOnly;
		}

		public PropertySatelliteViewmap (String propName) : this(propName, false)
		{
		}

		/// <summary>
		/// Constructors without a provider pass null, so the shape then receives no provider.
		/// </summary>
		public PropertySatelliteViewmap (String propName, Boolean readOnly) : this(propName, null, readOnly)
		{
			this.myPropName = propName;
		}

		/// <summary>
		/// Each shape gets the same property name, provider and read-only setting held by this
		/// viewmap.
		/// </summary>
		protected override IDiagramElement createTopShape (Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, IDiagramElement parent)
		{
			return new PropertySatelliteShape(reference, parent, PropertyName, myPropertyProvider, myReadOnly);
		}

		/// <summary>
		/// Ignores the given reference and always returns the diagram's own reference as the
		/// container.
		/// </summary>
		public override Elrevia.Together.OpenAPI3.Model.Elements.Reference resolveContainer (Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, IDiagramDrawing diagram)
		{
			return diagram.DiagramReference;
		}

		public String PropertyName
		{
			get
			{
				return myPropName;
			}
		}

		protected ISatellitePropertyProvider myPropertyProvider;

		String myPropName;

		Boolean myReadOnly;
	}
}
