/*
 * Defines a diagram link shape drawn with a custom dash style in red, plus a provider that reads a
 * supplier role for a satellite property. The constructor hands everything to the base link, and
 * the base gets its look by calling createStyle. The provider is reached only through its Instance
 * property, which creates it on first use.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DesignPatterns.Model.Utils;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Elrevia.Together.DesignPatterns.Model.Shapes
{
	// link that represents a pattern role
	internal class PatternLinkShape : DiagramLinkShape
	{

		public PatternLinkShape( Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest ) : base ( reference, parent, source, dest )
		{

		}

		protected override ShapeStyle createStyle()
		{
			return new TheLinkStyle();
		}

		// this is the style -- custom dashed line, red color
		private class TheLinkStyle : DynamicShapeStyle
		{
			static TheLinkStyle()
			{
				// Capacity 3 with load factor 1 holds the two entries set below.
				table = new Hashtable( 3, 1);
				table[ ShapeStyleProperties.LineStyle ] = DashStyle.Custom;
				table[ ShapeStyleProperties.ForeColor ] = Color.Red;
			}

			protected override Hashtable getInitialState()
			{
				// Returns the shared static table itself, so every style instance starts from the
				// same object.
				return table;
			}

			static private Hashtable table;
		}

		// provides a value for the supplierRole synthetic property: the value of the
		// "@supplierRole" property with its leading underscore removed
		public class SupplierRoleSatellitePropertyProvider : ISatellitePropertyProvider
		{
				private SupplierRoleSatellitePropertyProvider()
				{
				}
				public string GetValue( IDiagramElement diagel, string propertyName )
				{
					// The propertyName argument is ignored, and the cast throws if ElementEntity
					// is not a PropertyMap.
					return StringUtils.removeLeadingUnderscore( ( ( PropertyMap ) diagel.ElementEntity ).getPropertyValue( "@supplierRole" ) );
				}

				public static ISatellitePropertyProvider Instance
				{
					get
					{
						if ( ourInstance == null )
						{
							ourInstance = new SupplierRoleSatellitePropertyProvider();
						}
						return ourInstance;
					}
				}

				static ISatellitePropertyProvider ourInstance;
		}
	}

}
