using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
	/// <summary>
	/// Defines a viewmap for UML2 provided interface links.
	/// </summary>
	public class ProvidedInterfaceLinkViewmap : LinkViewmap
	{
		#region Constructor(s)

        /// <summary>
        /// Constructs a link provided interface viewmap.
        /// </summary>
		public ProvidedInterfaceLinkViewmap(){}

		#endregion
		#region Member(s)

		/// <summary>
		/// Creates and returns a new provided interface link shape corresponding to the specified 
		/// <code>reference</code> instance.
		/// </summary>
		/// <param name="reference">The element corresponding to this shape.</param>
		/// <param name="parent">The parent of this shape.</param>
		/// <param name="source">The source edge element of this link shape.</param>
		/// <param name="dest">The destination edge element of this link shape.</param>
		/// <returns>A new <code>ProvidedInterfaceLinkShape20</code> instance.</returns>
		protected override IDiagramElement createShape (Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{
			return new ProvidedInterfaceLinkShape20 (reference, parent, source, dest);
		}
		
		#endregion

        #region Static Member(s)

        /// <summary>
        /// Built lazily on first call and shared by all provided interface links; the list is not
        /// locked, so first use from two threads can build it twice.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        /// <summary>
        /// Returns a list containing the nested property satellite viewmaps of a provided interface link.
        /// </summary>
        /// <returns>A non-null list containing property satellite viewmap objects.</returns>
		public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
		{
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                // The label satellite uses position code 3 here, unlike the 2 used by required
                // interface links.
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", null, 3));                
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));                
            }
			  return ourSatelliteViewmaps;
		}
        #endregion
	}
}
